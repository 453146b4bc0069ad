/*
 * On a click message, finds the object named "Home(Clone)" and makes its Window visible.
 */
using UnityEngine;

namespace DebugGUI
{
	public class DebugSwitch : MonoBehaviour 
	{	
		void OnClick()
		{
			var HomeSwitch = GameObject.Find("Home(Clone)");

			HomeSwitch.GetComponent<Window>().visible=true;

		}
	}
}
