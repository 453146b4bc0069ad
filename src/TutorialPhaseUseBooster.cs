/*
 * Phase 50: locks all reporters and sets the enemy booster count to 1. After one second it shows a
 * dialog, and closing it unlocks only Consume Enemy Booster Button and points the chasing arrow at
 * it. When the count reaches 0, a completion dialog appears one second later, and closing it calls
 * GoNext.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// ブースターを使おう
/// </summary>
public class TutorialPhaseUseBooster : MonoBehaviour, IState, ITutorialPhase
{
	private CountModel.Item _enemyBooster;

	private bool _completed;
	
	public int id { get { return 50; } }
	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }
	
	public void OnEnter(Hashtable parameters)
	{
		Linker.Get<ScreenRoot>().TryChangeScreen("Home", null);
		this.SetLockButtons(true);

		_enemyBooster = Linker.Get<Inventory>().enemyBooster;
		_enemyBooster.Set(1);
		
		StartCoroutine("ShowUseBoosterDialog");
	}
	
	IEnumerator ShowUseBoosterDialog()
	{
		yield return new WaitForSeconds(1.0f);
		
		var dialog = Linker.Get<AppDialogs>().root.Show<MessageDialog>("Message Dialog");
		dialog.title = Localization.Get("Tutorial");
		dialog.body = Localization.Get("TUTORIAL_USE_BOOSTER");
		dialog.onClose += this.StartUseBooster;
	}
	
	private void StartUseBooster()
	{
		var button = TouchReporter.list.First (r => r.name == "Consume Enemy Booster Button");
		button.locker.Unlock (this);

		Linker.Get<TutorialArrow> ().Show ();
		Linker.Get<TutorialArrow> ().chaser.Chase (button.transform.position);
	}
	
	private void OnOpened()
	{
		Linker.Get<TutorialArrow>().Hide();
		Linker.Get<TutorialArrow>().chaser.chasable = null;
	}
	
	private void Update()
	{
		// _completed keeps the coroutine from starting again on later frames while the count stays
		// 0.
		if (!_completed && _enemyBooster.count == 0)
		{
			_completed = true;
			StartCoroutine("ShowCompleteDialog");
		}
	}
	
	IEnumerator ShowCompleteDialog()
	{
		yield return new WaitForSeconds(1.0f);

		var dialog = Linker.Get<AppDialogs>().root.Show<MessageDialog>("Message Dialog");
		dialog.title = Localization.Get("Tutorial");
		dialog.body = Localization.Get("TUTORIAL_COMPLETED_BODY");
		dialog.onClose += this.OnNext;
	}

	public void OnExit()
	{
		this.SetLockButtons(false);
	}

	private void OnNext()
	{
		// From 50, GoNext asks for 51, so the next phase is 10000, the completed phase, unless the
		// model marks it done.
		this.tutorialManager.GoNext();
	}

	private void SetLockButtons(bool yes)
	{
		foreach (var button in TouchReporter.list) {
			if (yes)
				button.locker.Lock (this);
			else
				button.locker.Unlock (this);
		}
	}
}
