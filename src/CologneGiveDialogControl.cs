/*
 * On start, connects this object's UIEventTrigger click to Close on the DiscoverNewEnemyDialog
 * fetched through Linker.Get.
 */
using UnityEngine;

public class CologneGiveDialogControl : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{	
		UIEventTrigger _trigger = gameObject.GetComponent<UIEventTrigger>();
		
		EventDelegate.Add( _trigger.onClick , Linker.Get<DiscoverNewEnemyDialog>().Close );
	}
}
