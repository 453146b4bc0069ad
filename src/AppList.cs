/*
 * Opens a web page for the serialized key in the device's language. URL fills urlformat with the
 * key and a two-letter language code, and Show logs that URL before opening it.
 */
using UnityEngine;
using System.Runtime.InteropServices;
public class AppList:MonoBehaviour {
	[SerializeField]
	private string key;
	[DllImport ("__Internal")]
	private static extern void OpenAppList (string url);
	private const string urlformat = "http://applist.example/ad/{0}?lang={1}";
	
	private string Language {
		// Lowercases the SystemLanguage enum name and keeps its first two letters, so Japanese
		// gives "ja" and English gives "en".
		get { return Application.systemLanguage.ToString ().ToLower ().Substring (0, 2); }
	}
	
	private string URL {
		get { return string.Format (urlformat, key, Language); }
	}
	
	public void Show ()
	{
		// iOSの場合はUnityのソースを修正しているので、動きません。
		Debug.Log ("@@@ AppList Show non iOS: " + URL);
		Application.OpenURL (URL);
	}
}
