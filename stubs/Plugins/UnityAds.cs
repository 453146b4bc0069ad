// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): shows nothing, logs, reports each ad as skipped.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static bool isSupported { get { return true; } }
        public static bool allowPrecache;

        public static void Initialize(string appId, bool testMode = false)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialize " + appId + (testMode ? " (test)" : ""));
        }

        public static bool isReady(string zoneId = null) { return initialized; }

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            Debug.Log("Unity Ads: show " + (zoneId ?? "(default zone)") + " -> Skipped");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Skipped);
        }
    }
}
