/*
 * Wires this button's click to HomeDialogControl.SelectPlay on the HomeTop object each time it is
 * enabled; DontPlay clears the pending side-story name so nothing is played.
 */
using UnityEngine;

public class PlayStart : MonoBehaviour {

    public GameObject HomeStoryPlayDialog;  //驅動SelectPlay函數

	void OnEnable () {
        HomeStoryPlayDialog = GameObject.FindGameObjectWithTag("HomeTop");

        EventDelegate.Add(this.GetComponent<UIEventTrigger>().onClick, HomeStoryPlayDialog.GetComponent<HomeDialogControl>().SelectPlay);

	}

    public void DontPlay()  //return鈕
    {
        HomeStoryPlayDialog.GetComponent<HomeDialogControl>().SideStoryName = null;
    }
}
