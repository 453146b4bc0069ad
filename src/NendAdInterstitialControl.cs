/*
 * Preloads an interstitial ad through the plugin in Awake using the key and spot id, and Show
 * displays the ad loaded for that spot.
 */
using UnityEngine;

public class NendAdInterstitialControl : MonoBehaviour {



    string apiKey = "YOUR_NEND_API_KEY";
    string spotId = "YOUR_NEND_SPOT_ID";

    void Awake()
    {
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(apiKey, spotId);

    }

    public void Show()
    {
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Show(spotId);
    }

}
