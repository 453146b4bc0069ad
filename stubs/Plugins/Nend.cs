// Stand-in for the nend ad plug-in (NendUnityPlugin.AD): records and logs what was shown or hidden; shows nothing.
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdBanner : MonoBehaviour
    {
        public bool visible;
        public void Show() { visible = true; Debug.Log("nend banner: show"); }
        public void Hide() { visible = false; Debug.Log("nend banner: hide"); }
    }

    public class NendAdInterstitial
    {
        static readonly NendAdInterstitial instance = new NendAdInterstitial();
        public static NendAdInterstitial Instance { get { return instance; } }
        public string lastShown;

        public void Load(string apiKey, string spotId) { Debug.Log("nend interstitial: load " + spotId); }
        public void Show(string spotId) { lastShown = spotId; Debug.Log("nend interstitial: show " + spotId); }
    }
}
