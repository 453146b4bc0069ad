/*
 * State for the collection screen that drives the tab bar. Each tab change rebuilds the grid for
 * the tab's type, switches the content frame to match and stores the tab in a static field. The
 * handler is subscribed on enter and removed on exit.
 */
using System;
using UnityEngine;
using System.Collections;

public class CollectionScreen : MonoBehaviour, IState
{
	/*****************************************
	 * consts
	 */
	
	private const string INITIAL_TAB = "Enemy Tab";
	
	
	/*****************************************
	 * Publics
	 */
	
	public TabManager tabManager;
	public StateManager contentFrameManager;
	public CollectionGrid collectionGrid;

	/*****************************************
	 * Private
	 */
	
	private ScreenRoot _screenRoot;
	
	/*****************************************
	 * Statics
	 */
	
	private static string initialTab = INITIAL_TAB;
	
	
	/*****************************************
	 * Private functions
	 */
	
	private ScreenRoot screenRoot { get {
			if (_screenRoot == null) {
				_screenRoot = GetComponentInParent<ScreenRoot>();
			}
			return _screenRoot;
		}
	}
	
	
	/*****************************************
	 * IState functions
	 */
	
	public void OnEnter(Hashtable parameters)
	{
		// Subscribed on each enter and removed on exit.
		tabManager.stateChanged += OnStateChanged;
		
		// The stored tab is kept only when returning from the detail screen; any other entry
		// resets to the Enemy tab.
		initialTab = screenRoot.stateManager.lastStateName == "Collection Detail" ? initialTab : INITIAL_TAB;
		tabManager.ChangeState(initialTab);
	}
	
	public void OnExit()
	{
		tabManager.stateChanged -= OnStateChanged;
	}
	
	private void OnStateChanged(object sender, StateChangedEventArgs a)
	{
		initialTab = a.to;
		// Tab names map to types by dropping the " Tab" suffix, e.g. "Staff Tab" gives grid type
		// "Staff" and frame "Staff Content Frame".
		string elementType = a.to.Replace(" Tab", String.Empty);
		
		collectionGrid.Initialize(elementType);
		contentFrameManager.ChangeState(elementType + " Content Frame");
	}

	
	public void ScreenBack() {
		var screenRoot = Linker.Get<ScreenRoot>();
		screenRoot.ChangeScreen("Home");
	}
}
