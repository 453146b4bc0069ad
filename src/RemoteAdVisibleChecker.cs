/*
 * Asks a remote endpoint whether an ad should be visible, building the query from the app name,
 * version and type fields. Status stays false until the request finishes and becomes true only
 * when the response text is exactly 1. OpenFallBackURL opens the configured page when one is set,
 * and Reset fills the inspector defaults.
 */
using UnityEngine;
using System.Collections;


public class RemoteAdVisibleChecker : MonoBehaviour
{
    const string defaultFallBackUrl = "http://miveno.example/works.html";
    const string urlformat = "http://mivenoadcontroller.example/wadctrl.php?name={0}&version={1}&type={2}";// name,version,type

    [SerializeField]
    string appName;
    [SerializeField]
    string version;
    [SerializeField]
    string type;
    [SerializeField]
    string fallBackURL;

    public bool Status { get; private set; }

    IEnumerator Start(){
        // The placeholders {0}, {1} and {2} take appName, version and type, in that order.
        var accessurl = string.Format(urlformat, appName, version, type);
        var www = new WWW(accessurl);

        // Polls once per frame until the request completes.
        while (!www.isDone) {
            yield return null;
        }

        // Any other response text sets Status to false.
        Status = www.text == "1";
        www.Dispose();
    }

    public void OpenFallBackURL(){
        if (!string.IsNullOrEmpty(fallBackURL)) {
            Application.OpenURL(fallBackURL);
        }
    }

    void Reset()
    {
        appName = string.Empty;
        version = "1.0";
        type = "wall";
        fallBackURL = defaultFallBackUrl;
    }
}
