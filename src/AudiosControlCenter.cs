/*
 * Plays one background track at a time through a fresh instance of the audioObj prefab, held in
 * AudioBox. The main and pro tracks come from Resources. Every other name waits for BGMAssetLoad
 * to load the BGM bundle from persistent storage and is then taken from that bundle. OnDisable
 * unloads the bundle and OnEnable reloads it, and LoadSuccess gates both steps.
 */
using UnityEngine;
using System.Collections;

public class AudiosControlCenter : MonoBehaviour {
	
	[SerializeField]
	private GameObject audioObj;
	
	private GameObject AudioBox;
	
	public static bool AssetLoaded = false;
	
	/// <summary>
	/// Static, so all instances share the bundle handle; it is set only after a load finishes
	/// without error.
	/// </summary>
	public static AssetBundle bgmAssetBundle = null;
	
	private bool LoadSuccess = false;
	
	IEnumerator BGMAssetLoad()
	{
		// A second start after a successful load returns at once instead of opening the bundle
		// again.
		if(LoadSuccess){yield break;}
		
		string _Path = "file://"+Application.persistentDataPath+"/BGM.unity.3d";
		
		WWW www = new WWW (_Path);
		
		yield return www;
		
		if( ! string.IsNullOrEmpty( www.error ) ) {
			LoadSuccess = false;
			
			Debug.LogWarning( www.error );
			yield break;
		}
		
		LoadSuccess = true;
		
		bgmAssetBundle = www.assetBundle;
		yield break;
	}
	
	public void BgmAssetLoadStart()
	{
		StartCoroutine(BGMAssetLoad());
	}
	
	public void playProBgm(string name)
	{
		if(AudioBox){Destroy(AudioBox);}
		
		AudioBox = Instantiate(audioObj) as GameObject;
		
		AudioBox.GetComponent<AudioSource>().clip =  Resources.Load("Audio Files/bgm_main_pro") as AudioClip;
		
		AudioBox.GetComponent<AudioSource>().Play();
	}
	
	public void playHomeBgm(int number)
	{
		// Appends the number with no padding: 1 gives "bgm_main_01" and 3 gives "bgm_main_03", but
		// 12 gives "bgm_main_012".
		string _bgmName = "bgm_main_0"+ number.ToString();
		playBgm(_bgmName);
	}
	
	public void playBgm(string bgmName)
	{	
		// This track ships in Resources, so it plays at once without waiting for the bundle.
		if(bgmName == "bgm_main_01")
		{
			if(AudioBox != null)
			{
				AudioClip _clip = AudioBox.GetComponent<AudioSource>().clip;
				
				// Asking for the track that is already assigned leaves its playback running
				// untouched.
				if(_clip != null && _clip.name == bgmName){return;}
				
				Destroy( AudioBox );
			}
			
			AudioBox = Instantiate(audioObj) as GameObject;
	
			AudioBox.GetComponent<AudioSource>().clip =  Resources.Load("Audio Files/bgm_main_01") as AudioClip;
			
			AudioBox.GetComponent<AudioSource>().Play();
		}
		else
		{
			StartCoroutine(SetPlayBgm(bgmName));
		}
	}
	//アセットバンドル開始時にロードが遅くここの立ち上げまで間に合わず再生できないため
	IEnumerator SetPlayBgm (string _nameBox) 
	{
		// Holds here until the bundle has loaded, which the comment above says can be late at
		// startup.
		yield return StartCoroutine(WaitStart ());
		
		if(AudioBox != null)
		{
			AudioClip _clip = AudioBox.GetComponent<AudioSource>().clip;
				
			// Checked after the wait, so a request for the same track made in the meantime does
			// not restart it.
			if(_clip != null && _clip.name == _nameBox){yield break;}
		
			Destroy( AudioBox );
		}
		
		AudioBox = Instantiate(audioObj) as GameObject;
	
		StartCoroutine(AudioClipLoad (_nameBox));
	}
	
	IEnumerator WaitStart ()
	{
		// Polls once a frame; only LoadSuccess turning true ends the wait.
		while (!LoadSuccess)
		{
			yield return null;
		}
	}
	
	IEnumerator AudioClipLoad (string _name) 
	{
		AudioBox.GetComponent<AudioSource>().clip =  bgmAssetBundle.Load(_name) as AudioClip;
	
		AudioBox.GetComponent<AudioSource>().Play();
		
		yield break;
	}
	
	void OnEnable()
	{
		// A bundle that OnDisable unloaded is loaded again.
		if(LoadSuccess)
		{
			// Clearing the flag first lets BGMAssetLoad pass its early exit and makes SetPlayBgm
			// wait for the fresh bundle.
			LoadSuccess = false;
			BgmAssetLoadStart();
		}
	}
	
	void OnDisable()
	{
		if(LoadSuccess)
		{
			// Unload(true) also frees the assets loaded from the bundle, including any clip on
			// AudioBox.
			bgmAssetBundle.Unload(true);
		}
	}
}
