/*
 * Draws one immediate-mode "Open" button at (100,100), sized 200×100, that calls Show on the
 * assigned AppList.
 */
using UnityEngine;

public class AppListTestGUI : MonoBehaviour {

	[SerializeField]
	private AppList appList;

	void OnGUI ()
	{
		if( GUI.Button( new Rect( 100, 100, 200, 100 ), "Open" ) ) {
			appList.Show ();
		}
	}
	
}
