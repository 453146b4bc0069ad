/*
 * Picks which ad to show by a weighted random draw across several ad networks. Devices set to
 * Japanese split traffic among more networks, and remote boost flags change that split. On resume
 * the app shows a text ad unless a purchase is in progress, the block flag is set, or a one-shot
 * skip preference is stored. Purchase state comes from events on the purchase transaction object.
 */
using UnityEngine;
using System;

public class AdvertisementControl : MonoBehaviour
{
    [SerializeField]
    RemoteAdVisibleChecker imobileBoostRemoteAd, imobileBoostInterstitialRemoteAd
                         , nendBoostRemoteAd, nendBoostInterstitialRemoteAd;

    /// <summary>
    /// Static, so every instance shares it; it is reset to 20 on each resume that passes the
    /// skip-preference check and does not return early.
    /// </summary>
    public static int AdCounter = 20;

    /// <summary>
    /// Starts true so the first resume after launch shows no text ad; it is cleared at the end of
    /// that resume.
    /// </summary>
    bool WaitStart = true;
    bool isPurchasing;

    [HideInInspector]
    public bool forceBlockTextAd;

    public int getCount
    {
        get
        {
            return AdCounter;
        }
        set
        {
            AdCounter = value;
        }
    }

    void Awake()
    {
        // Paired with the unsubscriptions in OnDestroy so the handlers do not stay attached after
        // this object is destroyed.
        Linker.Get<IAPTransaction>().onPurchasing += Purchasing;
        Linker.Get<IAPTransaction>().onPurchasingEnd += PurchasingEnd;
    }

    void OnDestroy()
    {
        Linker.Get<IAPTransaction>().onPurchasing -= Purchasing;
        Linker.Get<IAPTransaction>().onPurchasingEnd -= PurchasingEnd;
    }

    void Purchasing(object sender, IAPTransactionEventArgs e)
    {
        isPurchasing = true;
    }

    void PurchasingEnd(object sender, EventArgs e)
    {
        isPurchasing = false;
    }

    public void ShowBanner()
    {
        // Hides every network's banner first, so only the one picked below stays visible.
        HideBanner();

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            // The draw is 0 to 99; with the defaults, 0–44 goes to the first network (45%), 45–89
            // to Nend (45%) and 90–99 to AdMob (10%).
            int random = UnityEngine.Random.Range(0, 100);
            int threshold1 = 45;
            int threshold2 = 90;

            if (imobileBoostRemoteAd.Status)
            {
                threshold1 = 80;
                threshold2 = 95;
            }

            // Checked after the other boost so it wins when both are on: thresholds of 0 and 100
            // send every draw to Nend.
            if (nendBoostRemoteAd.Status)
            {
                threshold1 = 0;
                threshold2 = 100;
            }
            
            if (random < threshold1)
            {
                Linker.Get<ImobleBannerSwitchControl>().Show("Common Bottom");
            }
            else if (random < threshold2)
            {
                Linker.Get<NendUnityPlugin.AD.NendAdBanner>().Show();
            }
            else
            {
                Linker.Get<AdMobBanners>().Show("Common Bottom");
            }
        }
        else
        {
            Linker.Get<AdMobBanners>().Show("Common Bottom");
        }
    }

    public void HideBanner()
    {
        Linker.Get<AdMobBanners>().Hide();
        Linker.Get<ImobleBannerSwitchControl>().Hide();
        Linker.Get<NendUnityPlugin.AD.NendAdBanner>().Hide();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            // A stored value of "true" skips one resume, and the else branch resets it so the next
            // resume is handled normally.
            if (PlayerPrefs.GetString("AidCanntOn") != "true")
            {
                if ((PlayerPrefs.GetInt("StageNumber") >= 3) && !WaitStart)
                {
                    // Returning here also skips the resets of WaitStart and AdCounter below.
                    if (isPurchasing || forceBlockTextAd)
                    {
                        Debug.Log("Block Text Ap " + isPurchasing + " " + forceBlockTextAd);
                        return;
                    }else
                    Linker.Get<imobileTextControl>().Show();
                }
                WaitStart = false;
                AdCounter = 20;
            }
            else
            {
                PlayerPrefs.SetString("AidCanntOn", "false");
            }
        }
    }

    public void ShowInterstitial()
    {
        // No interstitial is shown while ExpValue is zero.
        if (Linker.Get<ExpControlCenter>().ExpValue == 0) return;

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            // Same scheme as ShowBanner with defaults of 40/80: a draw of 85 passes both
            // thresholds and goes to Chartboost, while with the Nend boost on every draw is below
            // 100 and goes to Nend.
            int random = UnityEngine.Random.Range(0, 100);
            int threshold1 = 40;
            int threshold2 = 80;

            if (imobileBoostInterstitialRemoteAd.Status)
            {
                threshold1 = 80;
                threshold2 = 95;
            }

            if (nendBoostInterstitialRemoteAd.Status)
            {
                threshold1 = 0;
                threshold2 = 100;
            }
            
            if (random < threshold1)
            {
                Linker.Get<imobelInterstitialControl>().Show();
            }
            else if (random < threshold2)
            {
                Linker.Get<NendAdInterstitialControl>().Show();
            }
            else
            {
                Linker.Get<ChartboostInterstitial>().Show();
            }
        }
        else
        {
            int random = UnityEngine.Random.Range(0, 100);
            // For other languages the split is 60% Chartboost and 40% AdMob.
            if (random < 60)
            {
                Linker.Get<ChartboostInterstitial>().Show();
            }
            else
            {
                Linker.Get<AdMobInterstitials>().Show("Common Interstitial");
            }

        }
    }
}
