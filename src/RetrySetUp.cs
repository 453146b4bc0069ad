using UnityEngine;

public class RetrySetUp : MonoBehaviour
{
	void Start()
	{
		GameObject down = GameObject.FindGameObjectWithTag ("DownLoadObj");

        // Falls back to the BGM downloader when the main one is disabled, so the retry button
        // reruns whichever one is active.
        if (!down.GetComponent<DownLoadCenter> ().enabled)
            down = GameObject.FindGameObjectWithTag("BgmDownLoad");

		var obj = down.GetComponent<DownLoadCenter> ();
		var ob = GetComponent<UIEventTrigger> ();
		EventDelegate.Add(ob.onClick,new EventDelegate.Callback(obj.Run));
	}
}
