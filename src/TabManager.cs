/*
 * Lets a StateManager drive tabs. When a state's object carries a Tab, switching swaps that tab
 * between its default and selected objects instead of using the base handling.
 */
using UnityEngine;

public class Tab : MonoBehaviour
{
	[SerializeField]
	private GameObject _default;

	[SerializeField]
	private GameObject _selected;

	public void Select(bool yes)
	{
		_default.SetActive (!yes);
		_selected.SetActive (yes);
	}
}

/// <summary>
/// タブ
/// </summary>
public class TabManager : StateManager {

	protected override void OnSetActiveState(GameObject state, bool yes)
	{
		var tab = state.GetComponent<Tab> ();
		if (tab)
			tab.Select (yes);
		else
			base.OnSetActiveState (state, yes);
	}
}
