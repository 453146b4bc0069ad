/*
 * Wires this object's click trigger to rerun a download. It uses the center on the "DownLoadObj"
 * object if that is enabled, otherwise the one on "BgmDownLoad".
 */
using UnityEngine;

public class RetrySetUp : MonoBehaviour
{
	void Start()
	{
		GameObject down = GameObject.FindGameObjectWithTag ("DownLoadObj");

        if (!down.GetComponent<DownLoadCenter> ().enabled)
            down = GameObject.FindGameObjectWithTag("BgmDownLoad");

		var downloader = down.GetComponent<DownLoadCenter> ();
		var trigger = GetComponent<UIEventTrigger> ();
		EventDelegate.Add(trigger.onClick,new EventDelegate.Callback(downloader.Run));
	}
}
