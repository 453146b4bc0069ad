using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NendUnityPlugin.AD;
using UnityEngine;
using Xunit;

static class Issue16
{
    public static void Set(object o, params object[] nameValues)
    {
        for (int i = 0; i < nameValues.Length; i += 2)
            o.GetType().GetField((string)nameValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, nameValues[i + 1]);
    }

    // Network answers come on other threads: step until done, at most 5 real seconds.
    public static void StepUntil(Func<bool> done)
    {
        for (var end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; Thread.Sleep(5)) EngineHost.Step();
    }

    public static HeroModel SaveData(int level, long exp)
    {
        var go = new GameObject();
        foreach (var t in new[] { typeof(DataStorage), typeof(HeroModel), typeof(CountModel), typeof(FieldWaveModel), typeof(CacheModel), typeof(UnityAdsDialogControl), typeof(Models) })
            go.AddComponent(t);
        Models.Load();
        var hero = go.GetComponent<HeroModel>();
        hero.level = level; hero.totalExp = exp;
        return hero;
    }

    public static StateManager States(params string[] states)
    {
        var sm = new GameObject().AddComponent<StateManager>();
        sm.defaultState = states[0];
        foreach (var s in states) { var g = new GameObject(s); g.transform.parent = sm.transform; g.SetActive(false); }
        return sm;
    }
}

/// <summary>Serves a fixed host on 127.0.0.1 (through WWW_REWRITE); reply(query) is the body, null a 404.</summary>
sealed class Issue16Server : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string saved = Environment.GetEnvironmentVariable("WWW_REWRITE");

    public Issue16Server(string host, Func<string, string> reply)
    {
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); probe.Start();
        var url = "http://" + probe.LocalEndpoint + "/"; probe.Stop();
        listener.Prefixes.Add(url); listener.Start();
        Environment.SetEnvironmentVariable("WWW_REWRITE", host + "=" + url);
        Task.Run(async () =>
        {
            while (true)
            {
                var c = await listener.GetContextAsync();
                var body = reply(c.Request.Url.Query);
                c.Response.StatusCode = body == null ? 404 : 200;
                c.Response.Close(System.Text.Encoding.UTF8.GetBytes(body ?? ""), false);
            }
        });
    }

    public void Dispose() { listener.Close(); Environment.SetEnvironmentVariable("WWW_REWRITE", saved); }
}

public class Job18AdsTests : EngineTest
{
    AdvertisementControl ads; StateManager banners, inters; GameObject remoteRoot; RemoteAdVisibleChecker remote;
    NendAdBanner nend; imobileTextControl text; ChartboostInterstitial chartboost;

    // The scene's ad objects, hero at level 3 with 5 exp into it; the remote checkers are off until a test starts them.
    public Job18AdsTests()
    {
        Issue16.SaveData(3, 50);
        Make<IAPTransaction>();
        var hidden = new GameObject(); hidden.SetActive(false);
        Make<ExpControlCenter>(null, hidden.transform);
        remoteRoot = new GameObject(); remoteRoot.SetActive(false);
        Issue16.Set(remote = Make<RemoteAdVisibleChecker>(null, remoteRoot.transform), "type", "wall");
        ads = Make<AdvertisementControl>();
        foreach (var f in new[] { "imobileBoostRemoteAd", "imobileBoostInterstitialRemoteAd", "nendBoostRemoteAd", "nendBoostInterstitialRemoteAd" })
            Issue16.Set(ads, f, remote);
        Issue16.Set(Make<AdMobBanners>(), "_stateManager", banners = Issue16.States("None", "Common Bottom"));
        Issue16.Set(Make<AdMobInterstitials>(), "_stateManager", inters = Issue16.States("None", "Common Interstitial"));
        nend = Make<NendAdBanner>(); text = Make<imobileTextControl>(); chartboost = Make<ChartboostInterstitial>();
        Make<ImobleBannerSwitchControl>(); Make<imobelInterstitialControl>(); Make<NendAdInterstitialControl>();
        NendAdInterstitial.Instance.lastShown = null; AdvertisementControl.AdCounter = 20;
        EngineHost.Step();
    }

    static void Resume() { EngineHost.SendApplicationPause(false); }

    [Fact]
    public void Networks_follow_language_and_remote_flags_and_a_resume_shows_the_text_ad()
    {
        using var server = new Issue16Server("http://mivenoadcontroller.example/", q => q.EndsWith("type=wall") ? "1" : "0");
        remoteRoot.SetActive(true);
        Issue16.StepUntil(() => remote.Status);
        ads.ShowBanner(); // both boosts on: nend wins
        Assert.True(nend.visible);
        ads.ShowInterstitial();
        Assert.Equal("YOUR_NEND_SPOT_ID", NendAdInterstitial.Instance.lastShown);
        Application.systemLanguage = SystemLanguage.English;
        ads.ShowBanner();
        Assert.False(nend.visible); Assert.Equal("Common Bottom", banners.currentStateName);
        ads.HideBanner();
        Assert.Equal("None", banners.currentStateName);
        PlayerPrefs.SetInt("StageNumber", 3);
        Resume(); Assert.False(text.visible);
        Resume(); Assert.True(text.visible);
    }

    [Fact]
    public void Text_ad_skips_low_stages_a_flagged_resume_and_a_block()
    {
        PlayerPrefs.SetInt("StageNumber", 2);
        Resume(); Resume();
        PlayerPrefs.SetInt("StageNumber", 3);
        PlayerPrefs.SetString("AidCanntOn", "true");
        ads.forceBlockTextAd = true;
        Resume(); Resume();
        Assert.False(text.visible);
        Assert.Equal("false", PlayerPrefs.GetString("AidCanntOn"));
        ads.forceBlockTextAd = false;
        Resume(); Assert.True(text.visible);
    }

    [Fact]
    public void Every_fifth_counted_Home_entry_shows_an_interstitial()
    {
        Application.systemLanguage = SystemLanguage.English;
        PlayerPrefs.SetString("LevelUpStoryEnd", "true"); // skips one entry besides the first
        Make<PlayerTracker>();
        var screens = Issue16.States("Collection", "Home");
        screens.gameObject.AddComponent<ChangeScreenEventRegister>();
        EngineHost.Step();
        var shownAt = Enumerable.Range(1, 8).Where(i =>
        {
            screens.ChangeState("Home");
            var shown = chartboost.visible || inters.currentStateName != "None";
            chartboost.visible = false; inters.ChangeState("None"); screens.ChangeState("Collection");
            return shown;
        });
        Assert.Equal(new[] { 3, 8 }, shownAt.ToArray());
    }

    [Fact]
    public void Unity_ads_initialise_and_the_request_reports_its_close()
    {
        var go = new GameObject(); go.SetActive(false);
        go.AddComponent<UnityAdsNetwork>().androidSettings = new UnityAdsNetwork.Settings { gameId = "1" };
        go.SetActive(true);
        UnityAdsRequest.CloseEventArgs closed = null;
        var request = UnityAdsRequest.Create();
        request.onClose += (s, e) => closed = e;
        EngineHost.Step();
        Assert.True(closed.isSkipped && closed.error == null && request == null);
    }

    [Fact]
    public void Video_dialog_opens_an_hour_on_once_no_dialog_is_open()
    {
        ExpControlCenter.cantTouch = false;
        Make<Enemies>();
        var root = Make<DialogRoot>(); root.gameObject.tag = "AppDialog";
        Make<AppDialogs>().root = root;
        new GameObject().tag = "Home";
        var prefab = new GameObject("Ad");
        EngineHost.RegisterAsset("Ad", prefab);
        var dialogOn = Make<UnityAdsDialogOn>();
        Issue16.Set(dialogOn, "_UnityAdsDialog", prefab);
        var timer = Models.Get<UnityAdsDialogControl>();
        timer.SetPreviousEndTime();
        dialogOn.CheckStart(); EngineHost.Run(2);
        Assert.Equal(0, root.dialogCount);
        timer.StartTimePoint = DateTime.UtcNow.AddHours(-1);
        var open = new GameObject(); open.transform.parent = root.transform;
        dialogOn.CheckStart(); EngineHost.Run(2);
        Assert.Equal(1, root.dialogCount); // waits for the open one
        UnityEngine.Object.Destroy(open); EngineHost.Run(0.1f);
        Assert.Equal("Ad(Clone)", root.transform.GetChild(0).name);
    }

    [Fact]
    public void Ad_wall_button_shows_when_the_ad_setting_answers()
    {
        Make<WebSetting>();
        var wall = new GameObject(); wall.SetActive(false);
        var button = Make<UISprite>(null, wall.transform).gameObject;
        wall.AddComponent<AdWallStateController>();
        wall.SetActive(true);
        Assert.False(button.activeSelf);
        EngineHost.Step(); EngineHost.Step();
        Assert.True(button.activeSelf);
    }
}
