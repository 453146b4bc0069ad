/*
 * Downloads a wallpaper image for the selected enemy, stores it in persistent storage, reloads it
 * as a texture and saves it to the Android gallery. DownLoadTextureForBackStart builds the URL,
 * then starts the download coroutine, a busy indicator and a downloading dialog. Update acts as a
 * watchdog over downLoading and CheckOutTime. Each outcome ends in a success or failure dialog,
 * whose opener first stops the indicator and removes the downloading dialog.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class BackGroundTextureDownLoad : MonoBehaviour {

	[SerializeField]
	private GameObject enemy;

	[SerializeField]
	private GameObject dialog;

	[SerializeField]
	private GameObject FailedDialog;

	private GameObject DownloadingDialog;

	private string deviceName;
	
	private bool downLoading = false;

	/// <summary>
	/// Seconds since the current download began; the count grows only while downLoading is true.
	/// </summary>
	private float CheckOutTime = 0.0f;

	private string url = "https://s3-ap-northeast-1.amazonaws.com/miveno-school/test1/Touch.png";
	
	private string urlFront = "https://s3-ap-northeast-1.amazonaws.com/miveno-school/BackGround/";
	
	private string urlMid = "wallpaper";

	private string saveName = "Touch";
	
	void Update () 
	{
		if(downLoading)
		{
			CheckOutTime += Time.deltaTime;
		}
		
		// Ten seconds after the latest download started, the failure dialog appears; the error branch
		// below shows none itself.
		if(CheckOutTime>=10.0f)
		{
			//attation this is not error!!!
			//if your setupoffline or our side can not detected that you was offline
			downLoading = false;
			
			OpenFailedDialog();
			
			// Reset so the dialog opens only once, since downLoading is now false and the timer
			// has stopped growing.
			CheckOutTime = 0.0f;
		}
	}
	
	public void DownLoadTextureForBackStart()
	{
		// Ignored until the side story is unlocked, and also while a download is in flight, so
		// only one runs at a time.
		if(!Linker.Get<Story.SideStoryDialogControl>().isUnlock || downLoading)
		{
			return;
		}

		// For an English name "Name" the result is urlFront + "Name_wallpaper_1242x2208.jpg".
		url = urlFront + enemy.GetComponent<CollectionDetailFrameEnemy>()._metadata.grilName_English + "_" + urlMid + "_" + DeviceCheck()+ ".jpg";

		downLoading = true;
		// Restarts the watchdog for this attempt.
		CheckOutTime = 0.0f;
		
		StartCoroutine("Show");
		
		StartCoroutine(DownLoadTextureForBack());
	}
	
	
	IEnumerator DownLoadTextureForBack()
	{
		OpenDownloadingDialog();
		
		WWW www = new WWW(url);
		
		yield return www;

		Debug.LogWarning(url);

		// The watchdog has already shown the failure.
		if(!downLoading) { yield break; }
		
		if( ! string.IsNullOrEmpty( www.error ) ) {
			
			//icase your setup you are offline
			 yield break;
		}
		

		
		// The local file name matches the file part of the URL, so a later download for the same
		// enemy overwrites it.
		saveName = enemy.GetComponent<CollectionDetailFrameEnemy>()._metadata.grilName_English + "_" + urlMid + "_" + DeviceCheck() + ".jpg";
		
		string localPath = Application.persistentDataPath  + "/" + saveName;
		
		File.WriteAllBytes ( localPath, www.bytes );
		
		// Reading the saved file back through WWW yields a Texture for the gallery call.
		WWW www_load = new WWW( "file://" + localPath );
		
		yield return www_load;
		
		Debug.Log("localpath_ " + localPath);
		
		
		if( ! string.IsNullOrEmpty( www_load.error ) ) {
			Debug.LogError( "DownLoaderror__ " + www_load.error );
			downLoading = false;
			OpenFailedDialog();
		}
		else
		{	
			// Cleared before the gallery save so the watchdog cannot fire while that save is
			// pending.
			downLoading = false;
			
			// Subscribed before saving so the result is not missed; the handler removes itself.
			SA_Singleton<AndroidCamera>.instance.OnImageSaved += OnImagesaved;
			
			SA_Singleton<AndroidCamera>.instance.SaveImageToGalalry(www_load.texture, "Screenshot");
		}
	}
	
	
	void OnImagesaved(GallerySaveResult res)
	{

		// Unsubscribing here keeps handlers from piling up over repeated downloads.
		SA_Singleton<AndroidCamera>.instance.OnImageSaved -= OnImagesaved;
		
		if(res.IsSucceeded)
		{
			OpenSucceededDialog();
		}
		else
		{
			//画面オフだと失敗
			OpenFailedDialog();
		}
		
	}
	
	void OpenDownloadingDialog()
	{
		GameObject _dialog = Resources.Load("Dialogs/DownLoadingDialogForBG") as GameObject;
		
		DownloadingDialog = Instantiate(_dialog) as GameObject;
		
		// Every dialog is placed under the object tagged AppDialog at unit scale, centred, with
		// panel depth 50.
		DownloadingDialog.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
		
		DownloadingDialog.transform.localScale = Vector3.one;
		
		DownloadingDialog.transform.localPosition = Vector3.zero;

		DownloadingDialog.GetComponent<UIPanel>().depth = 50;
	}

	void CloseDownloadingDialog()
	{
		if (DownloadingDialog == null){ return; }
		
		Destroy(DownloadingDialog);
	}
	
	void OpenSucceededDialog()
	{		
		Stop();
		
		CloseDownloadingDialog();

		GameObject _dialog = Instantiate(dialog) as GameObject;
		
		_dialog.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
		
		_dialog.transform.localScale = Vector3.one;
		
		_dialog.transform.localPosition = Vector3.zero;
		
		_dialog.GetComponent<UIPanel>().depth = 50;
	}
	
	void OpenFailedDialog()
	{
		Stop();
		
		CloseDownloadingDialog();
		
		GameObject _dialog = Instantiate(FailedDialog) as GameObject;
		
		_dialog.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
		
		_dialog.transform.localScale = Vector3.one;
		
		_dialog.transform.localPosition = Vector3.zero;
		
		_dialog.GetComponent<UIPanel>().depth = 50;
	}

	/// <summary>
	/// Returns the same resolution whatever the device.
	/// </summary>
	string DeviceCheck()
	{
		return "1242x2208";
	}
	
	/// <summary>
	/// Starts the small indicator, which keeps spinning until a dialog opener or OnDisable calls
	/// Stop.
	/// </summary>
	IEnumerator Show()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		
		Handheld.StartActivityIndicator();
		
		yield return null;
	}
	
	void Stop()
	{
		Handheld.StopActivityIndicator();
	}
	
	void OnDisable()
	{
		Stop();
	}
}
