/*
 * Forwards the click, double-click and press messages it receives to another object.
 */
using UnityEngine;

public class ClickDetector : MonoBehaviour
{
		public GameObject target;

		private void OnClick ()
		{
				// Sending to its own object would call this handler again without end, so that
				// case is skipped.
				if (target == gameObject) {
						return;
				}
				target.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		private void OnDoubleClick ()
		{
				if (target == gameObject) {
						return;
				}
				target.SendMessage ("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
		}

		private void OnPress (bool pressed)
		{
				if (target == gameObject) {
						return;
				}
				target.SendMessage ("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		}
}
