// Stand-in for the i-mobile ad plug-in components: record and log what was shown or hidden; show nothing.
using UnityEngine;

public class ImobleBannerSwitchControl : MonoBehaviour
{
    public bool visible;
    public string lastShown;
    public void Show(string bannerName) { visible = true; lastShown = bannerName; Debug.Log("i-mobile banner: show " + bannerName); }
    public void Hide() { visible = false; Debug.Log("i-mobile banner: hide"); }
}

public class imobleBannerControl : MonoBehaviour
{
    public bool visible;
    public void Hide() { visible = false; Debug.Log("i-mobile banner control: hide"); }
}

public class imobileTextControl : MonoBehaviour
{
    public bool visible;
    public void Show() { visible = true; Debug.Log("i-mobile text ad: show"); }
}

public class imobelInterstitialControl : MonoBehaviour
{
    public bool visible;
    public void Show() { visible = true; Debug.Log("i-mobile interstitial: show"); }
}
