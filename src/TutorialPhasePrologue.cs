/*
 * Phase 1: hides both ad banners and the screen menu, switches to the Prologue screen, and hooks
 * OnNext to its PrologueScreen finish event. OnExit shows the menu again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// プロローグ
/// </summary>
public class TutorialPhasePrologue : MonoBehaviour, IState, ITutorialPhase
{
	private CountDownTimer _timer;

	public int id { get { return 1; } }
	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }

	public void OnEnter(Hashtable parameters)
	{
		Linker.Get<AdMobBanners>().Hide();
		Linker.Get<imobleBannerControl>().Hide();
		Linker.Get<ScreenMenu>().Hide ();

		// The result is searched with GetComponentInChildren, so the PrologueScreen may sit on a
		// child of the returned object.
		var prologue = Linker.Get<ScreenRoot>().TryChangeScreen("Prologue");
		var prologueScreen = prologue.GetComponentInChildren<PrologueScreen>();
		prologueScreen.onFinish += this.OnNext;
	}

	public void OnExit()
	{
		Debug.LogError ("prologueEnd");
		Linker.Get<ScreenMenu> ().Show ();
	}

	private void OnNext()
	{
		this.tutorialManager.GoNext();
	}
}
