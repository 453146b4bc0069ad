/*
 * Keeps one hashtable of game data in memory and persists it as JSON under the persistent data
 * path, wrapped in an object with "data" and "version" keys. LoadData must run before SaveData.
 * SaveData also refuses while locker is locked, and each save stamps the current bundle version.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class DataStorage : MonoBehaviour
{
		public string fileName = "replace me";
		public Locker locker = new Locker ();

		private string _version;
		private System.Collections.Hashtable _data;

		public void LoadData ()
		{
				// Loading again does not reread the file, so in-memory changes survive.
				if (isLoaded) {
						return;
				}
		
				if (File.Exists (filePath)) {
						var dataJson = new System.Collections.Hashtable ((System.Collections.IDictionary)MiniJSON.Json.Deserialize (File.ReadAllText (filePath))); 
						_data = new System.Collections.Hashtable (dataJson ["data"] as System.Collections.IDictionary);
						_version = dataJson["version"].ToString();
				} else {
						// With no file, data starts empty and version stays null.
						_data = new Hashtable ();
				}
		
				if (Debug.isDebugBuild) {
						Debug.Log (fileName + " loaded.", this);
				}
		}

		public void SaveData ()
		{
				if (string.IsNullOrEmpty (fileName)) {
						if (Debug.isDebugBuild) {
								Debug.LogError ("FileName Undefined\uFF01", this);
						}
						return;
				}
				if (!isLoaded) {
						if (Debug.isDebugBuild) {
								Debug.LogError ("SaveData failed\uFF01 The data has not yet loaded.", this);
						}
						return;	
				}
				if (locker.isLocked) {
						if (Debug.isDebugBuild) {
								Debug.Log ("The data cannot be saved because GameStorage is currently locked.", this);
						}
						return;
				}
	
				var dataJson = new Hashtable ();
				dataJson.Add ("data", _data);
				dataJson.Add ("version", App.status.bundleVersion);
				File.WriteAllText (filePath, MiniJSON.Json.Serialize (dataJson));

				if (Debug.isDebugBuild) {
						Debug.Log (fileName + " saved.", this);
				}
		}

		public void Drop ()
		{
				// Deletes only the file; the in-memory data stays loaded, and a later SaveData
				// writes it back.
				var file = new FileInfo (filePath);
				if (file != null) {
						Debug.Log ("Delete: " + file);
						file.Delete ();
				}
		}

		public Hashtable data { get { return _data; } }

		public bool isLoaded { get { return _data != null; } }

		public string version { get { return _version; } }

		private string filePath { get { return Path.Combine (Application.persistentDataPath, fileName + ".json"); } }
}
