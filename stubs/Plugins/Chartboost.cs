// Stand-in for the Chartboost interstitial component: records and logs the show; shows nothing.
using UnityEngine;

public class ChartboostInterstitial : MonoBehaviour
{
    public bool visible;
    public void Show() { visible = true; Debug.Log("Chartboost interstitial: show"); }
}
