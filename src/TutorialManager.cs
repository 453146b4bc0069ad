/*
 * Steps through the tutorial phases that are states of stateManager and keeps progress in
 * TutorialModel. Each request names a phase id. The phase switched to is the lowest-id one at or
 * above that id that the model does not mark done. Its id becomes model.current, and then the
 * models are saved.
 */
using System.Linq;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public StateManager stateManager;

	private TutorialModel model { get { return Models.Get<TutorialModel>(); } }

	public void StartTutorial()
	{
		GoToPhase(model.current);
	}

	public void GoNext()
	{
		GoToPhase(model.current + 1);
	}

	public void Complete()
	{
		GoToPhase(TutorialPhaseCompleted.ID);
	}

	private ITutorialPhase FindNextPhase(int id)
	{
		var phases = stateManager.states.Select(s =>
		{
			var phase = s.GetComponent(typeof(ITutorialPhase)) as ITutorialPhase;
			if (phase == null)
			{
				Debug.LogError(string.Format("Phase `{0}' doesn't implement ITutorialPhase!", s.name),
				               this);
			}
			return phase;
		});

		// Example with ids 1, 10, 15, 20, 30, 40, 50 and 10000: from current 10, GoNext asks for
		// 11 and lands on 15. Complete asks for 10000. GoNext from 10000 asks for 10001, finds
		// nothing and releases the lock.
		var nextPhase = (from p in phases.OrderBy(p => p.id)
                             where p.id >= id
                             where !model.IsDone(p.id)
                             select p).FirstOrDefault();

		return nextPhase;
	}

	private void GoToPhase(int id)
	{
		var nextPhase = FindNextPhase(id);

		if (nextPhase != null)
		{
			Models.locker.Lock(this);

			var state = stateManager.ChangeState(((nextPhase as Component).name));

			if (state != null)
			{
				model.current = nextPhase.id;

				if (Debug.isDebugBuild)
					Debug.Log("Tutorial Started: id=" + nextPhase.id + " name=" + state.name);

				Models.locker.Unlock(this);
				Models.Save();
				Models.locker.Lock(this);
			}
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log("Tutorial Completed.");

			Models.locker.Unlock(this);
		}
	}
}
