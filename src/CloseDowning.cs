using UnityEngine;

public class CloseDowning : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{	
		GameObject _obj = GameObject.FindGameObjectWithTag("DownLoadObj");
		
		//if there is no bg data 
		if(!_obj.GetComponent<DownLoadCenter>().enabled)
		{
			_obj = GameObject.FindGameObjectWithTag("BgmDownLoad");
		}

		var _downloader = _obj.GetComponent<DownLoadCenter>();
		
		UIEventTrigger _trigger = this.GetComponent<UIEventTrigger>();
		
		EventDelegate.Add( _trigger.onClick , _downloader.CloseFailedDialog );
	}
}
