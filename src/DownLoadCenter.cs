/*
 * Downloads audio bundles (BGM, SE and the chosen story's file) into persistent storage, showing a
 * progress dialog and an activity indicator, with a failure dialog as the fallback. Run resets the
 * state and starts a 60-second timeout alongside either a BGM-only chain or a BGM, SE and story
 * chain. Each file goes through DownLoadCoroutine, which first asks the versioned listings for a
 * newer copy, then accepts any copy already recorded, and only then fetches the unversioned
 * bundle. The list of version directories and the file-version map are static, so all instances
 * share them for the life of the process. Setting Finished stops every coroutine on the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;
using UnityEngine;

public class DownLoadCenter : MonoBehaviour
{
    /// <summary>
    /// Static, so Versions.json is requested at most once per process across all instances. The
    /// flag is set even when that request fails, so a failed request is not retried until restart.
    /// </summary>
    private static bool triedVersionsJsonFileDownload = false;

    [SerializeField]
    GameObject FiledDialog;

    [SerializeField]
    GameObject DowningDialog;

    // true - BGM ダウンロード準備
    // false - 全ダウンロード準備
    public bool isBgmDownLoadObj = false;

    public GameObject story_obj;

    /// <summary>
    /// Directory names read from the top-level Versions.json, in listing order. They stay null when
    /// that file could not be fetched, and then every file skips the versioned lookup.
    /// </summary>
    private static List<string> versionDirectories;
    /// <summary>
    /// Maps each load file name to the version last saved for it. It is loaded once from
    /// fileVersions.json and rewritten after every successful download; the unversioned fallback
    /// records "1.0".
    /// </summary>
    private static Dictionary<string, string> fileVersions;

    private bool finished = false;

    /// <summary>
    /// The setter is the single switch between states, and both directions stop every coroutine
    /// here, which is what cancels the 60-second timeout. True closes the progress dialog, hides
    /// the indicator and shows the menu; false shows the indicator and opens the progress dialog,
    /// which hides the menu.
    /// </summary>
    public bool Finished
    {
        get
        {
            return this.finished;
        }
        set
        {
            this.finished = value;
            StopAllCoroutines();

            if (value)
            {
                this.CloseDowningDialog();
                this.HideIndicator();
                Linker.Get<ScreenMenu>().Show();
            }
            else
            {
                this.ShowIndicator();
                this.OpenDowningDialog();
            }
        }
    }

    /// <summary>
    /// Versions.json ファイルダウンロード先
    /// </summary>
    private string VersionsJsonURL
    {
        // The top-level listing sits at a fixed remote address, and its "Versions" array names the
        // directories searched by DownloadLatestVersionCoroutine.
        get
        {
            StringBuilder url = new StringBuilder();
            url.Append("https://");
            url.Append("s3-ap-northeast-1.amazonaws.com/");
            url.Append("miveno-school");
            url.Append("-development");
            url.Append("/");
            url.Append("VoiceData/Main/Versions.json");
            return url.ToString();
        }
    }
    /// <summary>
    /// 音声フォルダークラウドバス
    /// </summary>
    private string VoiceFolderURL
    {
        // Base folder for downloads. Unversioned bundles are fetched as this plus name plus
        // ".unity3d", and versioned ones as this plus directory plus the entry's path.
        get
        {
            StringBuilder url = new StringBuilder();
            url.Append("https://");
            url.Append("s3-ap-northeast-1.amazonaws.com/");
            url.Append("miveno-school");
            url.Append("-development");
            url.Append("/");
            url.Append("VoiceData/Main/Android/");
            return url.ToString();
        }
    }
    GameObject dialog;
    GameObject downingDialog;
    public Story.Story story;

    /// <summary>
    /// Runs when the component is first enabled, so an object enabled in the scene begins
    /// downloading on its own.
    /// </summary>
    void Start()
    {
        Debug.Log("Download from Start method " + GetInstanceID());
        this.Run();
    }

    public void Run()
    {
        // Run can be called again, for example from the button wired by RetrySetUp. Setting
        // Finished to false stops every coroutine first, so a repeat call abandons the previous
        // attempt and starts over.
        this.Finished = false;
        // The timeout runs alongside the downloads and is only cancelled by Finished or
        // DownLoadFailed stopping all coroutines.
        this.TimeOut();
        if (isBgmDownLoadObj)
        {
            this.BgmDownloadProc();
        }
        else
        {
            this.AllDownloadProc();
        }
    }

    Coroutine TimeOut()
    {
        return this.StartCoroutine(this.TimeOutCoroutine());
    }

    IEnumerator TimeOutCoroutine()
    {
        // Unless Finished or a failure stops it first, the whole download counts as failed after
        // 60 seconds.
        yield return new WaitForSeconds(60f);

        DownLoadFailed();
    }

    void DownLoadFailed()
    {
        // Stopping every coroutine ends the timeout and all download steps, so the chain never
        // sets Finished. The state leaves this point only when CloseFailedDialog or another Run
        // sets Finished.
        this.StopAllCoroutines();
        this.OpenFailedDialog();
    }

    Coroutine BgmDownloadProc()
    {
        return this.StartCoroutine(this.BgmDownloadProcCoroutine());
    }

    IEnumerator BgmDownloadProcCoroutine()
    {
        yield return this.DownLoadBGM();
        // Completion is stored only on this BGM-only path; ExpControlCenter reads
        // "BGMDownLoadComplete" to skip later BGM runs.
        this.Finished = true;
        Linker.Get<AppDialogs>().root.Clear();
        // DownloadComplete
        PlayerPrefs.SetString("BGMDownLoadComplete", "true");
    }

    Coroutine AllDownloadProc()
    {
        Debug.Log("DownLoadSetUp");
        return this.StartCoroutine(this.AllDownloadProcCoroutine());
    }

    IEnumerator AllDownloadProcCoroutine()
    {
        yield return this.AllDownload();
        this.Finished = true;
    }

    Coroutine AllDownload()
    {
        return this.StartCoroutine(this.AllDownloadCoroutine());
    }

    IEnumerator AllDownloadCoroutine()
    {
        // Each yield waits for the nested coroutine, so the steps run strictly in order. When a
        // file's last-resort fetch fails, DownLoadFailed stops the remaining steps.
        yield return this.DownLoadBGM();
        yield return this.DownLoadSE();
        yield return this.DownLoadStory();
    }

    void OnDisable()
    {
        Debug.Log("OnDisable " + GetInstanceID());
    }

    void OpenFailedDialog()
    {
        // Only one failure dialog exists at a time. It is parented under the object tagged
        // "AppDialog" at panel depth 1000, above the progress dialog's depth 10.
        if (dialog)
            return;

        dialog = Instantiate(this.FiledDialog) as GameObject;
        dialog.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
        dialog.transform.localScale = Vector3.one;
        dialog.transform.localPosition = Vector3.zero;
        dialog.GetComponent<UIPanel>().depth = 1000;
    }

    public void CloseFailedDialog()
    {
        // Dismissing the failure marks the attempt finished, which also shows the menu and
        // releases callers polling Finished; no file is recorded as downloaded.
        this.Finished = true;
        this.HideIndicator();
    }

    void OpenDowningDialog()
    {
        // Only one progress dialog exists at a time; opening it hides the main menu until Finished
        // becomes true.
        if (downingDialog)
            return;

        downingDialog = Instantiate(this.DowningDialog) as GameObject;
        downingDialog.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
        downingDialog.transform.localScale = Vector3.one;
        downingDialog.transform.localPosition = Vector3.zero;
        downingDialog.GetComponent<UIPanel>().depth = 10;
        Linker.Get<ScreenMenu>().Hide();
    }

    void CloseDowningDialog()
    {
        Destroy(this.downingDialog);
    }

    Coroutine DownLoadSE()
    {
        return this.StartCoroutine(this.DownLoadSECoroutine());
    }

    IEnumerator DownLoadSECoroutine()
    {
        // The result callback is empty, so the outcome matters only through side effects; failures
        // surface via DownLoadFailed.
        yield return DownLoad("SE", (result) =>
        {          
        });
    }

    Coroutine DownLoadBGM()
    {
        Debug.Log("DownloadBGM " + GetInstanceID());
        return this.StartCoroutine(this.DownLoadBGMCoroutine());
    }

    IEnumerator DownLoadBGMCoroutine()
    {
        yield return DownLoad("BGM", (result) =>
        {
        });
    }

    Coroutine DownLoadStory()
    {
        return this.StartCoroutine(this.DownLoadStoryCoroutine());
    }

    IEnumerator DownLoadStoryCoroutine()
    {
		// With no story chosen the story step ends quietly, so BGM and SE still count as complete.
		if (story == null) {
			Debug.Log ("Story is null");
			yield break;
		}
			
		// File
		string loadFileName = string.Empty;
		string saveFileName = string.Empty;

		// Story
		if (story._Name.StartsWith ("Story")) 
		{
			// Names beginning with "Story" must end in an integer for Int32.Parse. For example,
			// "Story3" loads "main_3" and saves as "Story3", while "Story9" or higher all load
			// "main_ed" and save as "Story9".
			string numberString = story._Name.Substring (5);
			int number = Int32.Parse (numberString);

			if (number >= 9) {
				loadFileName = "main_ed";
				saveFileName = "Story9";
			} else {
				loadFileName = "main_" + numberString;
				saveFileName = story._Name;
			}
		} 
		else 
		{
			// Any other name serves as both the remote file name and the local file name.
			loadFileName = saveFileName = story._Name;
		}

        // Load
        yield return DownLoad(loadFileName, saveFileName, (result) =>
        {
        });
    }

    void LoadFileVersions()
    {
        // The map loads once per process and is reused after that. A missing file leaves it empty,
        // so every name counts as never downloaded; values are cast to string, so the file must be
        // a flat object of strings.
        if (fileVersions != null)
            return;

        fileVersions = new Dictionary<string, string>();

        string filePath = Application.persistentDataPath + "/fileVersions.json";
        if (System.IO.File.Exists(filePath))
        {
            string loadText = System.IO.File.ReadAllText(filePath);
            Dictionary<string, object> jsonObject = (Dictionary<string, object>)Json.Deserialize(loadText);

            foreach (var data in jsonObject)
            {
                fileVersions.Add(data.Key, (string)data.Value);
            }
        }
    }

    void SaveFileVersions()
    {
        if (fileVersions == null)
            return;

        // The whole map is serialized as one JSON object, replacing the previous file.
        string json = MiniJSON.Json.Serialize(fileVersions);

        string filePath = Application.persistentDataPath + "/fileVersions.json";
        System.IO.File.WriteAllText(filePath, json);
    }

    bool IsMatchFileVersion(string fileName, string version)
    {
        // Exact string comparison: recorded "2" against listed "2" matches, while against "3" it
        // does not. A name with no record never matches.
        if (fileVersions.ContainsKey(fileName))
            return fileVersions[fileName] == version;

        return false;
    }

    bool IsAnyDownloaded(string fileName)
    {
        // Any recorded version counts, so DownLoadCoroutine keeps an older local copy rather than
        // fetching the unversioned bundle.
        return fileVersions.ContainsKey(fileName);
    }

    Coroutine DownLoad(string loadFileName, Action<bool> result)
    {
        // This overload uses the same name for the remote file and the saved file.
        return this.StartCoroutine(DownLoadCoroutine(loadFileName, loadFileName, result));
    }

    Coroutine DownLoad(string loadFileName, string saveFileName, Action<bool> result)
    {
        return this.StartCoroutine(DownLoadCoroutine(loadFileName, saveFileName, result));
    }

    IEnumerator DownLoadCoroutine(string loadFileName, string saveFileName, Action<bool> result)
    {
        // This must run before the lookups below, which read the static map.
        LoadFileVersions();

        bool found = false;
        // found becomes true only if the versioned lookup calls back with true. When no directory
        // lists the name the lookup never calls back, which leaves found false just as a failed
        // fetch does.
        yield return DownloadLatestVersion(loadFileName, saveFileName, (foundLatest) =>
        {
            found = foundLatest;
            if (found)
            {
                result(true);
            }
        });
        if (found)
        {
            yield break;
        }

        // A recorded version of any age beats the network here, so a file saved once is not
        // fetched unversioned again.
        if (IsAnyDownloaded(loadFileName))
        {
            Debug.Log("Already latest downloaded " + loadFileName + "(" + fileVersions[loadFileName] + ")");
            result(true);
            yield break;
        }

        // Last resort is the unversioned bundle from the base folder. On success it replaces the
        // local file and records version "1.0"; on failure the whole run fails through
        // DownLoadFailed before result(false) is called.
        yield return this.RunWWW(VoiceFolderURL + loadFileName + ".unity3d", (www_result, www) =>
        {
            if (www_result)
            {
                // The local file uses saveFileName with ".unity.3d", while the record is keyed by
                // loadFileName; for example, a story saved as "Story9" is recorded under
                // "main_ed".
                string savePath = Application.persistentDataPath + "/" + saveFileName + ".unity.3d";
                
                if (System.IO.File.Exists(savePath))
                {
                    Debug.Log("Delete File " + savePath);
                    System.IO.File.Delete(savePath);
                }
                
                System.IO.File.WriteAllBytes(savePath, www.bytes);

                fileVersions[loadFileName] = "1.0";
                SaveFileVersions();
                
                result(true);
            }
            else
            {
                // Load Failed
                this.HideIndicator();
                this.DownLoadFailed();
                result(false);
            }
        });
    }

    private Coroutine DownloadLatestVersion(string loadFileName, string saveFileName, Action<bool> result)
    {
        return this.StartCoroutine(this.DownloadLatestVersionCoroutine(loadFileName, saveFileName, result));
    }

    private IEnumerator DownloadLatestVersionCoroutine(string loadFileName, string saveFileName, Action<bool> result)
    {
        // After the first call in the process this yields at once, so later files reuse the cached
        // directory list.
        yield return this.DownloadVersionsFile();
        if (versionDirectories == null)
        {
            result(false);
            yield break;
        }

        // Directories are tried in listing order, and one whose Versions.json fails to load is
        // skipped. If none lists the name, the coroutine ends without calling result.
        foreach (string directory in versionDirectories)
        {
            var url = this.VoiceFolderURL + directory + "/Versions.json";
            Debug.Log("DownloadUrl: " + url);
            WWW versionsJson = new WWW(url);
            yield return versionsJson;
            if (!string.IsNullOrEmpty(versionsJson.error))
            {
                Debug.Log("Failed " + url);
                continue;
            }

            // Each listing must hold a "Voices" array of objects with string "Version", "Path" and
            // "SHA1" fields; a missing key or a different type throws.
            var jsonObject = (Dictionary<string, object>)Json.Deserialize(versionsJson.text);
            List<object> voices = (List<object>)jsonObject["Voices"];
            foreach (object voice in voices)
            {
                // Entries match by file name alone, because the path's folders and extension are
                // dropped; "sub/BGM.unity3d" matches the load name "BGM".
                Dictionary<string, object> aVoice = (Dictionary<string, object>)voice;

                string version = (string)aVoice["Version"];
                string path = (string)aVoice["Path"];
                string sha1 = (string)aVoice["SHA1"];

                // The first directory listing the file decides: the recorded version is current,
                // any other is fetched from that directory.
                if (Path.GetFileNameWithoutExtension(path) != loadFileName)
                    continue;
                // A matching recorded version means the local file is current, so nothing is
                // fetched.
                if (IsMatchFileVersion(loadFileName, version))
                {
                    result(true);
                    yield break;
                }

                // The entry's path is relative to the directory whose Versions.json listed it.
                yield return this.RunWWW(this.VoiceFolderURL + directory + "/" + path, (wwwResult, www) =>
                {
                    // A failed fetch reports false without calling DownLoadFailed, which lets
                    // DownLoadCoroutine fall back to a recorded or unversioned copy.
                    if (wwwResult == false)
                    {
                        result(false);
                        return;
                    }

                    string savePath = Application.persistentDataPath + "/" + saveFileName + ".unity.3d";

                    if (File.Exists(savePath))
                    {
                        Debug.Log("Delete File " + savePath);
                        File.Delete(savePath);
                    }

                    File.WriteAllBytes(savePath, www.bytes);
                    // The listed version is recorded only after the bytes are written, so a
                    // throwing write leaves the old record in place.
                    fileVersions[loadFileName] = version;
                    SaveFileVersions();
                    result(true);
                });
                // The search ends at the first matching entry whether or not its download
                // succeeded.
                yield break;
            }
        }
    }

    private Coroutine DownloadVersionsFile()
    {
        return this.StartCoroutine(this.DownloadVersionsFileCoroutine());
    }

    private IEnumerator DownloadVersionsFileCoroutine()
    {
        if (triedVersionsJsonFileDownload == true)
        {
            yield break;
        }

        yield return this.RunWWW(this.VersionsJsonURL, (result, www) =>
        {
            if (result == false)
            {
                return;
            }

            // The list is created only on success; after a failed request it stays null for the
            // rest of the process.
            versionDirectories = new List<string>();
            var jsonObject = (Dictionary<string, object>)Json.Deserialize(www.text);
            // Expects a "Versions" array of objects whose "Version" string names a directory under
            // the base folder.
            List<object> versions = (List<object>)jsonObject["Versions"];

            foreach (object version in versions)
            {
                Dictionary<string, object> ver = (Dictionary<string, object>)version;
                versionDirectories.Add((string)ver["Version"]);
            }

            foreach (string version in versionDirectories)
            {
                Debug.Log("Versions " + version);
            }
        });
        triedVersionsJsonFileDownload = true;
    }

    Coroutine RunWWW(string url, Action<bool, WWW> result)
    {
        return this.StartCoroutine(this.RunWWWCoroutine(url, result));
    }

    IEnumerator RunWWWCoroutine(string url, Action<bool, WWW> result)
    {
        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("RunWWW Success " + GetInstanceID() + " " + url);
            result(true, www);
        }
        else
        {
            Debug.Log("RunWWW Failed " + GetInstanceID() + " " + url);
            result(false, www);
        }
        www.Dispose();
    }

    void ShowIndicator()
    {
        // Starts the platform activity indicator in the small Android style. StopAllCoroutines
        // does not stop the indicator itself, which is why Finished and the failure path call
        // HideIndicator.
        StartCoroutine("ShowIndicatorCoroutine");
    }

    IEnumerator ShowIndicatorCoroutine()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        yield return null;
    }

    void HideIndicator()
    {
        Handheld.StopActivityIndicator();
    }
}
