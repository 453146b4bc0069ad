/*
 * Phase 10: listens to screen changes, sets TutorialFirstStory on a new StoryManager, and switches
 * to the Story screen. The first change from Story to Home calls GoNext.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// ストーリー一話を表示後
/// </summary>
public class TutorialPhaseFirstStory : MonoBehaviour, IState, ITutorialPhase
{
	
	public int id { get { return 10; } }
	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }
	
	public void OnEnter(Hashtable parameters)
   	{
		ScreenRoot screenRoot = Linker.Get<ScreenRoot> ();
		screenRoot.stateManager.stateChanged += OnStateChanged;
		Story.StoryManager storyManager = new Story.StoryManager ();

		storyManager.TutorialFirstStory = true;
		Linker.Get<ScreenRoot>().ChangeScreen("Story");
	}
	private void OnStateChanged(object sender, StateChangedEventArgs a)
	{
		// Both ends must match, so entering Story, or reaching Home from any other screen, does
		// nothing.
		if (a.from == "Story" && a.to == "Home")
			this.OnNext();
	}
	
	public void OnExit()
   
	{
		// Unsubscribed here so later returns to Home do not advance the tutorial.
		Linker.Get<ScreenRoot>().stateManager.stateChanged -= OnStateChanged;
	}
	
	private void OnNext()
	{
		this.tutorialManager.GoNext();
	}
}
