/*
 * Phase 15: shows Home and locks all reporters. On Start it subscribes to the hero's state changes
 * and makes the hero enter. The first change leaving the Enter state calls GoNext, and OnExit
 * undoes the locks and the subscription.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// 誘惑の女神、降臨
/// </summary>
public class TutorialPhaseEnterHero : MonoBehaviour, IState, ITutorialPhase
{
	public HeroManager _heroManager;
	
	public int id { get { return 15; } }
	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }
	
	public void OnEnter(Hashtable parameters)
	{
		Linker.Get<ScreenRoot>().TryChangeScreen("Home", null);
		this.SetLockButtons(true);
	}

	private void Start()
	{
		_heroManager = Linker.Get<HeroManager> ();


		//降臨させ、イベントリスナー追加。
		_heroManager.hero.stateManager.stateChanged += heroStateChanged;
		_heroManager.hero.Enter ();
	}
	
	private void heroStateChanged(object sender, StateChangedEventArgs args)
	{
		// Only the from side is checked, so any state that follows Enter ends the phase.
		if(args.from == "Enter")
			OnNext();
	}
	
	public void OnExit()
	{
		this.SetLockButtons(false);
		_heroManager.hero.stateManager.stateChanged -= this.heroStateChanged;
	}
	
	private void OnNext()
	{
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
