/*
 * Switches the nearest ancestor StateManager to the state named after the target object when the
 * button gets OnClick, caching the manager on first use.
 */
using UnityEngine;

public class ChangeStateButton : MonoBehaviour
{
	/*****************************************
	 * Publics
	 */
	
	public GameObject to;
	
	/*****************************************
	 * Privates
	 */
	
	private StateManager _parentStateManager;
	
	
	/*****************************************
	 * Private functions
	 */
	
	private StateManager parentStateManager { get {
			if (_parentStateManager == null) {
				_parentStateManager = GetComponentInParent<StateManager>();
			}
			return _parentStateManager;
		}
	}
	
	
	/*****************************************
	 * Event functions
	 */
	
	void OnClick()
	{
		// Only the target's name is passed, so the state is matched by that string.
		parentStateManager.ChangeState(to.name);
	}
}
