/*
 * Switches which of two buttons is active, Collection or Return. ScreenBack changes the ScreenRoot
 * fetched through Linker.Get to the "Collection" screen, passing null.
 */
using UnityEngine;
public class CollectionButtonControl : MonoBehaviour {

	[SerializeField]
	private GameObject CollectionButton;

	[SerializeField]
	private GameObject ReturnButton;
	
	private GameObject CollectionSwitch;

	
	public void ReturnSetUp()
	{
		CollectionButton.SetActive(false);
		ReturnButton.SetActive(true);
	}
	
	public void CollectionSetup()
	{
		CollectionButton.SetActive(true);
		ReturnButton.SetActive(false);
	}

	public void ScreenBack()
	{
		var Root = Linker.Get<ScreenRoot>();
		Root.ChangeScreen("Collection",null);
	}
}
