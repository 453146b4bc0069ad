/*
 * Tests the game's ad components in the simulated engine. The constructor writes save data with a
 * level-3 hero and builds the ad controllers. It hands one RemoteAdVisibleChecker to four boost
 * fields of AdvertisementControl and steps the engine once. xUnit builds a new instance of the
 * class for each fact, so every test starts from that same scene. The tests then drive it through
 * PlayerPrefs, application-pause resumes, screen state changes, a local HTTP server or engine
 * time, and assert which banner, interstitial, text ad or dialog shows.
 */
using System;
using System.Linq;
using NendUnityPlugin.AD;
using UnityEngine;
using Xunit;

public class AdsTests : EngineTest
{
    /// <summary>
    /// These are handles to objects the constructor builds, so each test can drive and inspect
    /// them; remote sits under remoteRoot, which starts switched off.
    /// </summary>
    AdvertisementControl ads; StateManager banners, inters; GameObject remoteRoot; RemoteAdVisibleChecker remote;
    NendAdBanner nend; imobileTextControl text; ChartboostInterstitial chartboost;

    /// <summary>Save data for the ads and review tests.</summary>
    internal static void AdsSaveData(int level, long exp)
    {
        // SaveData builds the listed models, and only the HeroModel among them is kept, to set its
        // level and total experience.
        var hero = SaveData(typeof(HeroModel), typeof(CountModel), typeof(FieldWaveModel), typeof(CacheModel), typeof(UnityAdsDialogControl)).GetComponent<HeroModel>();
        hero.level = level; hero.totalExp = exp;
    }

    static StateManager States(params string[] states)
    {
        // The manager starts in the first name given; for example, States("None", "Common Bottom")
        // starts in "None", and each name also gets an object made through Off under it.
        var sm = new GameObject().AddComponent<StateManager>();
        sm.defaultState = states[0];
        foreach (var s in states) Off(s, sm.transform);
        return sm;
    }

    // The scene's ad objects, hero at level 3 with 5 exp into it; the remote checkers are off until a test starts them.
    public AdsTests()
    {
        AdsSaveData(3, 50);
        Make<IAPTransaction>();
        Make<ExpControlCenter>(null, Off("Hidden").transform);
        remoteRoot = Off("Remote");
        // The checker asks about type "wall", the one query the first test's server answers with
        // "1".
        Set(remote = Make<RemoteAdVisibleChecker>(null, remoteRoot.transform), "type", "wall");
        ads = Make<AdvertisementControl>();
        // All four remote-ad fields share the one checker, so a single answer turns every boost on
        // at once.
        foreach (var f in new[] { "imobileBoostRemoteAd", "imobileBoostInterstitialRemoteAd", "nendBoostRemoteAd", "nendBoostInterstitialRemoteAd" })
            Set(ads, f, remote);
        Set(Make<AdMobBanners>(), "_stateManager", banners = States("None", "Common Bottom"));
        Set(Make<AdMobInterstitials>(), "_stateManager", inters = States("None", "Common Interstitial"));
        nend = Make<NendAdBanner>(); text = Make<imobileTextControl>(); chartboost = Make<ChartboostInterstitial>();
        Make<ImobleBannerSwitchControl>(); Make<imobelInterstitialControl>(); Make<NendAdInterstitialControl>();
        // Instance is reached statically and can outlive a test's scene, so it is cleared here;
        // otherwise an earlier test's spot could satisfy a later assertion.
        NendAdInterstitial.Instance.lastShown = null;
        EngineHost.Step();
    }

    /// <summary>
    /// An application pause with false counts as a return to the game in the text-ad tests.
    /// </summary>
    static void Resume() { EngineHost.SendApplicationPause(false); }

    [Fact]
    public void NetworksFollowLanguageAndRemoteFlagsAndAResumeShowsTheTextAd()
    {
        // A query ending in type=wall gets "1" and any other query gets "0", so only the wall
        // checker reports true.
        using var server = new LocalServer("http://mivenoadcontroller.example/", url => url.Query.EndsWith("type=wall") ? "1" : "0");
        remoteRoot.SetActive(true);
        // Activating the root starts the checker; the engine then steps until its Status turns
        // true.
        LocalServer.StepUntil(() => remote.Status);
        ads.ShowBanner(); // both boosts on: nend wins
        Assert.True(nend.visible);
        ads.ShowInterstitial();
        Assert.Equal("YOUR_NEND_SPOT_ID", NendAdInterstitial.Instance.lastShown);
        // With English as the system language, the banner goes through the AdMob state manager
        // instead of nend.
        Application.systemLanguage = SystemLanguage.English;
        ads.ShowBanner();
        Assert.False(nend.visible); Assert.Equal("Common Bottom", banners.currentStateName);
        ads.HideBanner();
        Assert.Equal("None", banners.currentStateName);
        PlayerPrefs.SetInt("StageNumber", 3);
        // At stage 3 the text ad appears on the second resume, not the first.
        Resume(); Assert.False(text.visible);
        Resume(); Assert.True(text.visible);
    }

    [Fact]
    public void TextAdSkipsLowStagesAFlaggedResumeABlockAndAPurchase()
    {
        // Stage 2 is below the text ad's threshold, so these two resumes show nothing.
        PlayerPrefs.SetInt("StageNumber", 2);
        Resume(); Resume();
        PlayerPrefs.SetInt("StageNumber", 3);
        // The stored flag suppresses one resume and is set back to "false", and forceBlockTextAd
        // blocks the other.
        PlayerPrefs.SetString("AidCanntOn", "true");
        ads.forceBlockTextAd = true;
        Resume(); Resume();
        Assert.False(text.visible);
        Assert.Equal("false", PlayerPrefs.GetString("AidCanntOn"));
        ads.forceBlockTextAd = false;
        AndroidInAppPurchaseManager.ActionProductPurchased += r => Resume(); // back before billing answers
        var store = Make<AndroidStore>();
        store.productIds = new[] { Constants.Purchase.enemyBooster1 };
        EngineHost.Step();
        // The purchase raises ActionProductPurchased, whose handler resumes at once; that resume
        // must not show the ad, and the next plain one does.
        store.GetProduct(store.productIds[0]).Buy();
        Assert.False(text.visible);
        Resume(); Assert.True(text.visible);
    }

    [Fact]
    public void EveryFifthCountedHomeEntryShowsAnInterstitial()
    {
        Application.systemLanguage = SystemLanguage.English;
        PlayerPrefs.SetString("LevelUpStoryEnd", "true"); // skips one entry besides the first
        Make<PlayerTracker>();
        var screens = States("Collection", "Home");
        screens.gameObject.AddComponent<ChangeScreenEventRegister>();
        EngineHost.Step();
        // Where is lazy, so the screen switches inside it run only when ToArray enumerates it on
        // the assertion line; each entry notes whether Chartboost or an AdMob interstitial showed,
        // then hides both and goes back to Collection.
        var shownAt = Enumerable.Range(1, 8).Where(i =>
        {
            screens.ChangeState("Home");
            var shown = chartboost.visible || inters.currentStateName != "None";
            chartboost.visible = false; inters.ChangeState("None"); screens.ChangeState("Collection");
            return shown;
        });
        // Entries 3 and 8 are five apart, since one interstitial shows per five counted entries.
        Assert.Equal(new[] { 3, 8 }, shownAt.ToArray());
    }

    [Fact]
    public void UnityAdsInitialiseAndTheRequestReportsItsClose()
    {
        // The object starts inactive, so the settings are in place before SetActive turns the
        // network on.
        var go = Off("Unity Ads");
        go.AddComponent<UnityAdsNetwork>().androidSettings = new UnityAdsNetwork.Settings { gameId = "1" };
        go.SetActive(true);
        UnityAdsRequest.CloseEventArgs closed = null;
        var request = UnityAdsRequest.Create();
        request.onClose += (s, e) => closed = e;
        EngineHost.Step();
        Assert.True(closed.isSkipped && closed.error == null && request == null);
    }

    [Fact]
    public void VideoDialogOpensAnHourOnOnceNoDialogIsOpen()
    {
        Make<Enemies>();
        var root = Dialogs();
        new GameObject().tag = "Home";
        var prefab = new GameObject("Ad");
        EngineHost.RegisterAsset("Ad", prefab);
        var dialogOn = Make<UnityAdsDialogOn>();
        Set(dialogOn, "_UnityAdsDialog", prefab);
        var timer = Models.Get<UnityAdsDialogControl>();
        // Just after a previous end time is set, less than an hour has passed, so the two seconds
        // below open no dialog.
        timer.SetPreviousEndTime();
        dialogOn.CheckStart(); EngineHost.Run(2);
        Assert.Equal(0, root.dialogCount);
        timer.StartTimePoint = DateTime.UtcNow.AddHours(-1);
        // An object already under the dialog root stands for an open dialog, so the ad dialog must
        // wait for it.
        var open = new GameObject(); open.transform.parent = root.transform;
        dialogOn.CheckStart(); EngineHost.Run(2);
        Assert.Equal(1, root.dialogCount); // waits for the open one
        // Destroy takes effect at the current time, so a tenth of a second is enough; the clone is
        // named "Ad(Clone)" because Instantiate appends "(Clone)" to the prefab name.
        UnityEngine.Object.Destroy(open); EngineHost.Run(0.1f);
        Assert.Equal("Ad(Clone)", root.transform.GetChild(0).name);
    }

    [Fact]
    public void AdWallButtonShowsWhenTheAdSettingAnswers()
    {
        Make<WebSetting>();
        var wall = Off("Wall");
        var button = Make<UISprite>(null, wall.transform).gameObject;
        wall.AddComponent<AdWallStateController>();
        wall.SetActive(true);
        // Right after activation the button is hidden; two engine steps let the ad setting answer
        // and show it.
        Assert.False(button.activeSelf);
        EngineHost.Step(); EngineHost.Step();
        Assert.True(button.activeSelf);
    }
}
