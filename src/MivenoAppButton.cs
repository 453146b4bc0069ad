/*
 * Caches the required WebLinkButton component on Awake.
 */
using UnityEngine;

[RequireComponent(typeof(WebLinkButton))]
public class MivenoAppButton : MonoBehaviour
{
	#region public
	
	void Awake()
	{
		webLinkButton = GetComponent<WebLinkButton>();
	}
	private WebLinkButton webLinkButton;
	#endregion
}
