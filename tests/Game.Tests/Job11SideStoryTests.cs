using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Story;
using UnityEngine;
using Xunit;

public class Job11SideStoryTests : EngineTest
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    readonly HttpListener http = new HttpListener();
    readonly string rewrite = Environment.GetEnvironmentVariable("WWW_REWRITE");
    readonly ScreenRoot root;
    readonly StoryPlayer player;
    readonly EnemyMetadata student;

    public class Recorder : MonoBehaviour, IState
    {
        public Hashtable got;
        public void OnEnter(Hashtable p) { got = p; }
        public void OnExit() { }
    }

    static object Get(object o, string f) { return o.GetType().GetField(f, All).GetValue(o); }
    static void Set(object o, string f, object v) { o.GetType().GetField(f, All).SetValue(o, v); }

    /// <summary>Gives every unset behaviour field a child object with that behaviour, filled the same way.</summary>
    static T Fill<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields(All).Where(f => f.FieldType.IsSubclassOf(typeof(MonoBehaviour)) && f.GetValue(c) == null))
            f.SetValue(c, Fill(Make<Transform>(f.Name, c.transform).gameObject.AddComponent(f.FieldType)));
        return c;
    }

    /// <summary>An inactive object made into a prefab, then switched on as prefabs are.</summary>
    static GameObject Prefab(string path, GameObject go)
    {
        EngineHost.RegisterAsset(path, go);
        go.SetActive(true);
        return go;
    }

    static byte[] Zip(string entry)
    {
        var m = new MemoryStream();
        using (var z = new ZipArchive(m, ZipArchiveMode.Create, true))
        using (var s = z.CreateEntry(entry + ".wav").Open())
            s.Write(File.ReadAllBytes(Application.dataPath + "/Resources/Audio Files/bgm_main_01.wav"));
        return m.ToArray();
    }

    public Job11SideStoryTests()
    {
        foreach (var f in typeof(StoryManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Concat(typeof(DownLoadCenter).GetFields(BindingFlags.Static | BindingFlags.NonPublic)))
            f.SetValue(null, null);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        http.Prefixes.Add(url);
        http.Start();
        Environment.SetEnvironmentVariable("WWW_REWRITE", "https://s3-ap-northeast-1.amazonaws.com/miveno-school-development/VoiceData/Main/Android/=" + url);
        var files = new[] { "BGM", "SE", "SideStoryStudent1" }.ToDictionary(n => "/" + n + ".unity3d", n => Zip(n + "_01"));
        Task.Run(async () =>
        {
            for (HttpListenerContext c; (c = await http.GetContextAsync()) != null;)
                if (files.TryGetValue(c.Request.Url.AbsolutePath, out var b)) c.Response.Close(b, false);
                else { c.Response.StatusCode = 404; c.Response.Close(); }
        });

        var models = Make<DataStorage>().gameObject;
        foreach (var t in new[] { typeof(LockedModel), typeof(CountModel), typeof(Models), typeof(Enemies) }) models.AddComponent(t);
        Models.Load();
        Metadatas.Load(true);
        student = Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == "Enemy Student");
        Linker.Get<Enemies>().AddDefeatCount(student);
        Make<ScreenMenu>();
        var app = Make<AppDialogs>();
        app.gameObject.tag = "AppDialog";
        app.root = app.gameObject.AddComponent<DialogRoot>();
        Make<IAPTransaction>();
        var ads = Make<AdvertisementControl>().gameObject;
        ads.AddComponent<ImobleBannerSwitchControl>();
        ads.AddComponent<NendUnityPlugin.AD.NendAdBanner>();
        Set(ads.AddComponent<AdMobBanners>(), "_stateManager", ads.AddComponent<StateManager>());
        var loader = new GameObject("Loader");
        loader.SetActive(false);
        Set(loader.AddComponent<TextureStreamingAssetsLoader>(), "preloads", new string[0]);
        loader.SetActive(true);
        Prefab("Audio/Voice/VoicePlayer", new GameObject("Voice")).AddComponent<AudioSource>();
        Prefab("Downing", new GameObject("Downing")).AddComponent<UIPanel>();

        root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        foreach (var n in new[] { "Home", "Story", "Collection Detail" })
        {
            var screen = Make<Recorder>(n, root.transform).gameObject;
            screen.tag = n;
            screen.SetActive(false);
        }
        var story = root.transform.Find("Story").gameObject;
        story.AddComponent<StoryManager>();
        player = Fill(Make<StoryPlayer>(null, story.transform));
        ((TweenAlpha)Get(player, "fadeOut")).gameObject.AddComponent<UISprite>();
        ((TweenAlpha)Get(player, "fadeIn_Story")).gameObject.SetActive(false);
    }

    public override void Dispose()
    {
        http.Close();
        Environment.SetEnvironmentVariable("WWW_REWRITE", rewrite);
        base.Dispose();
    }

    /// <summary>An inactive downloader that shows the "Downing" dialog while it works.</summary>
    static DownLoadCenter Downloader(Transform parent)
    {
        var down = Make<DownLoadCenter>("Down", parent);
        down.gameObject.SetActive(false);
        Set(down, "DowningDialog", Resources.Load("Downing"));
        return down;
    }

    /// <summary>Steps frames while the server answers, until the Story screen shows its first line.</summary>
    void PlaysFirstLine(string voice)
    {
        for (int i = 0; i < 500 && root.stateManager.currentStateName != "Story"; i++) { EngineHost.Step(); Thread.Sleep(10); }
        EngineHost.Run(1.2f);
        Assert.True(File.Exists(saveFolder + "/" + voice.Substring(0, voice.Length - 3) + ".unity.3d"));
        Assert.Equal("Student", ((UILabel)Get(player, "Name")).text);
        Assert.Equal(voice, player.audioObj.GetComponent<AudioSource>().clip.name);
        player.OnFadeOutFinished();
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void CollectionChapterUnlocksByDefeatsDownloadsPlaysAndReturnsToItsEnemy()
    {
        var detail = root.TryChangeScreen("Collection Detail");
        var frame = Make<CollectionDetailFrameEnemy>(null, detail.transform);
        frame.gameObject.tag = "Detail Frame Enemy";
        frame._metadata = student;
        var control = Fill(Make<SideStoryDialogControl>(null, detail.transform));
        var chapter = Make<SideStoryPlayer>("Chapter");
        Set(chapter, "downLoad", Downloader(chapter.transform));
        Fill(chapter).gameObject.AddComponent<UIEventTrigger>();
        Set(chapter, "_enemies", new[] { student });
        EngineHost.RegisterAsset("Chapter", chapter.gameObject);
        var menu = Make<StoryMenuItem>();
        menu.chapterItem = chapter;
        menu.selectDialog = Make<UIGrid>(null, new GameObject("Select").transform).transform.parent.gameObject;
        EngineHost.RegisterAsset("Story/SideStoryMenuItem", menu.gameObject);
        EngineHost.RegisterAsset("Select", menu.selectDialog);
        EngineHost.Step();
        control.CreateSideStoryMenuItem();
        var items = detail.GetComponentsInChildren<SideStoryPlayer>();
        Assert.Equal(new[] { false, true }, items.Select(i => i.Lock));
        Assert.Equal("5回", ((UILabel)Get(items[1], "unlockLabel")).text);
        Assert.False(((UISprite)Get(items[0], "LockTexture")).gameObject.activeSelf);
        items[1].SendMessage("OnClick");
        EngineHost.Step();
        Assert.Equal("Collection Detail", root.stateManager.currentStateName);
        items[0].SendMessage("OnClick");
        PlaysFirstLine("SideStoryStudent1_01");
        Assert.Equal(student, detail.GetComponent<Recorder>().got["metadata"]);
        Assert.False(new StoryManager().ReturnToSideStory);
    }

    [Fact]
    public void HomeOffersANewlyUnlockedSideStoryAndPlaysIt()
    {
        PlayerPrefs.SetInt("StageNumber", 1);
        var dialog = new GameObject("SideStory Confirm Dialog");
        dialog.SetActive(false);
        dialog.AddComponent<UIPanel>();
        Make<UILabel>(null, dialog.transform).gameObject.tag = "sideStroyGrilName";
        Make<PlayStart>(null, dialog.transform).gameObject.AddComponent<UIEventTrigger>();
        var buttons = dialog.AddComponent<SideStoryConfirmButton>();
        foreach (var b in new[] { "_NormalButton", "_SpecialButton" })
        {
            Set(buttons, b, new GameObject(b));
            ((GameObject)Get(buttons, b)).transform.parent = dialog.transform;
            ((GameObject)Get(buttons, b)).SetActive(false);
        }
        Prefab("Dialogs/SideStory Confirm Dialog", dialog);
        var home = root.TryChangeScreen("Home");
        var top = Make<HomeDialogControl>(null, home.transform);
        top.gameObject.tag = "HomeTop";
        Set(top, "downLoad", Downloader(top.transform).gameObject);
        top.shareMeta = new[] { student };
        EngineHost.Step();
        var unlock = new GameObject().AddComponent<ExpValueInput>();
        unlock.gameObject.SetActive(false);
        unlock.CheckUnlockCount(student);
        top.CheckSideStoryName();
        EngineHost.Step();
        var shown = GameObject.Find("SideStory Confirm Dialog(Clone)");
        Assert.Equal("女子生徒(1年生)", shown.GetComponentInChildren<UILabel>().text);
        Assert.True(shown.transform.Find("_NormalButton").gameObject.activeSelf);
        shown.GetComponentInChildren<PlayStart>().SendMessage("OnClick");
        PlaysFirstLine("SideStoryStudent1_01");
        Assert.False(shown);
        Assert.Equal("Home", root.stateManager.currentStateName);
    }
}
