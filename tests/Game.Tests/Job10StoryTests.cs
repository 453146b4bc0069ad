using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Story;
using UnityEngine;
using Xunit;

public class Job10StoryTests : EngineTest
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    readonly ScreenRoot root;
    readonly StoryPlayer player;
    readonly AudiosControlCenter audios;

    static object Get(object o, string f) { return o.GetType().GetField(f, All).GetValue(o); }
    static void Set(object o, string f, object v) { o.GetType().GetField(f, All).SetValue(o, v); }
    T Part<T>(string field) { return (T)Get(player, field); }
    string Clip(object source) { return ((GameObject)source).GetComponent<AudioSource>().clip?.name; }

    static GameObject Prefab(string path, System.Type type = null)
    {
        var go = new GameObject(Path.GetFileName(path));
        if (type != null) go.AddComponent(type);
        EngineHost.RegisterAsset(path, go);
        return go;
    }

    /// <summary>A voice bundle in the save folder, as the downloads leave it.</summary>
    void Bundle(string name, params string[] clips)
    {
        using var zip = ZipFile.Open(Path.Combine(saveFolder, name + ".unity.3d"), ZipArchiveMode.Create);
        foreach (var c in clips) zip.CreateEntryFromFile(Path.Combine(Application.dataPath, "Resources/Audio Files/bgm_main_01.wav"), c + ".wav");
    }

    /// <summary>The Story screen of the scene, with its player, and what the player finds through Linker.</summary>
    public Job10StoryTests()
    {
        foreach (var f in typeof(StoryManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
        Make<IAPTransaction>();
        var ads = Make<AdvertisementControl>().gameObject;
        ads.AddComponent<ImobleBannerSwitchControl>();
        ads.AddComponent<NendUnityPlugin.AD.NendAdBanner>();
        Set(ads.AddComponent<AdMobBanners>(), "_stateManager", ads.AddComponent<StateManager>());
        var loader = new GameObject("Loader");
        loader.SetActive(false);
        Set(loader.AddComponent<TextureStreamingAssetsLoader>(), "preloads", new string[0]);
        loader.SetActive(true);
        audios = Make<AudiosControlCenter>();
        Set(audios, "audioObj", Prefab("BGM", typeof(AudioSource)));
        Prefab("Audio/Voice/VoicePlayer", typeof(AudioSource));

        root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Home").transform.parent = root.transform;
        var story = new GameObject("Story") { tag = "Story" };
        story.transform.parent = root.transform;
        story.SetActive(false);
        story.AddComponent<StoryManager>();
        player = Make<StoryPlayer>(null, story.transform);
        foreach (var f in typeof(StoryPlayer).GetFields(All).Where(f => f.FieldType.IsSubclassOf(typeof(MonoBehaviour)) && f.FieldType != typeof(TweenPosition)))
            f.SetValue(player, Make<Transform>(f.Name, player.transform).gameObject.AddComponent(f.FieldType));
        var fade = Part<TweenAlpha>("fadeOut");
        fade.enabled = false;
        fade.gameObject.AddComponent<UISprite>();
        EventDelegate.Add(fade.onFinished, player.OnFadeOutFinished);
        Part<TweenAlpha>("fadeIn_Story").gameObject.SetActive(false);
        Part<TweenAlpha>("fadeOut_Story").gameObject.SetActive(false);
        EventDelegate.Add(Part<TweenAlpha>("fadeOut_Story").onFinished, player.FadeInCheckOut);
        EventDelegate.Add(Part<TweenAlpha>("fadeIn_Story").onFinished, player.FadeEnd);
        var words = Part<StoryWordManager>("wordManager");
        Set(words, "widget", words.gameObject.AddComponent<UIWidget>());
        Set(words, "labelPrefab", Prefab("Letter", typeof(UILabel)).GetComponent<UILabel>());
        Set(player, "showWordUnits", true);
    }

    UILabel[] Letters { get { return Part<StoryWordManager>("wordManager").GetComponentsInChildren<UILabel>(true); } }

    void Click() { player.OnClick(); EngineHost.Step(); EngineHost.Step(); }

    [Fact]
    public void TutorialStory1TypesItsLinesThenReturnsHome()
    {
        new StoryManager().TutorialFristStory = true;
        root.ChangeScreen("Story");
        EngineHost.Run(1.2f);
        Assert.Equal("ある人", Part<UILabel>("Name").text);
        Assert.False(Part<StoryWordManager>("wordManager").IsAllVisible);
        Assert.Equal(("S", new Color(1f, 128 / 255f, 0f), 25), (Letters[23].text, Letters[23].color, Letters[23].fontSize));
        Assert.Equal(16, Part<UITexture>("background").width);
        Assert.Equal("main_01_01", Clip(player.audioObj));
        Assert.Equal("bgm_main_pro", Clip(Get(audios, "AudioBox")));
        Click();
        Assert.True(Part<StoryWordManager>("wordManager").IsAllVisible);
        Assert.Equal("ある人", Part<UILabel>("Name").text);
        Click();
        EngineHost.Run(0.2f);
        Assert.Equal(("Hero", 40, 25), (Part<UILabel>("Name").text, Letters[0].fontSize, Letters[4].fontSize));
        Assert.Null(Part<UITexture>("leftChar").mainTexture);
        Assert.NotNull(Part<UITexture>("centerChar").mainTexture);
        Assert.Equal("main_01_02", Clip(player.audioObj));
        EngineHost.Run(1.2f);
        Click();
        Assert.Equal("", Part<UILabel>("Name").text);
        EngineHost.Run(1.1f);
        Assert.Equal("Home", root.stateManager.currentStateName);
        Assert.False(new StoryManager().TutorialFristStory);
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void LevelUpStory2FadesToItsNewBackgroundWithBundleVoicesMusicAndEffects()
    {
        Bundle("Story2", "main_02_01", "main_02_02");
        Bundle("BGM", "bgm_main_02");
        audios.BgmAssetLoadStart();
        Prefab("Effects/JK Effect/effect");
        var manager = new StoryManager();
        manager.HomeReturnFlag = true;
        manager.LevelUpStoryBox = new Stories().list[1];
        root.ChangeScreen("Story");
        EngineHost.Run(1.2f);
        Assert.Equal(("main_02_01", "bgm_main_02"), (Clip(player.audioObj), Clip(Get(audios, "AudioBox"))));
        EngineHost.Run(2f);
        Click();
        EngineHost.Run(0.2f);
        Assert.True(Part<TweenAlpha>("fadeOut_Story").gameObject.activeSelf);
        Assert.Equal(16, Part<UITexture>("background").width);
        EngineHost.Run(1.2f);
        Assert.True(Part<TweenAlpha>("fadeIn_Story").gameObject.activeSelf);
        Assert.Equal(8, Part<UITexture>("background").width);
        Assert.Equal("Hero", Part<UILabel>("Name").text);
        EngineHost.Run(1f);
        Assert.False(Part<TweenAlpha>("fadeIn_Story").gameObject.activeSelf);
        Assert.Equal(("Lisa", "main_02_02"), (Part<UILabel>("Name").text, Clip(player.audioObj)));
        Assert.NotNull(GameObject.Find("effect(Clone)"));
        Assert.NotNull(Part<UITexture>("centerChar").GetComponent<TweenPosition>());
        EngineHost.Run(2f);
        Click();
        EngineHost.Run(1.1f);
        Assert.Null(GameObject.Find("effect(Clone)"));
        Assert.True(player.bundle == null);
        Assert.Equal("Home", root.stateManager.currentStateName);
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void EndingFlagWinsAndStory10ReadsStory9BundleWarningOnAMissingVoice()
    {
        Bundle("Story9", "main_ed_10_01");
        var manager = new StoryManager();
        manager.TutorialFristStory = true;
        manager.isEnddingFlag = true;
        manager.enddingStory = new Stories().list[9];
        root.ChangeScreen("Story");
        EngineHost.Run(1.2f);
        Assert.Equal("Hero", Part<UILabel>("Name").text);
        Assert.Equal("main_ed_10_01", Clip(player.audioObj));
        EngineHost.Run(2f);
        Click();
        EngineHost.Run(0.2f);
        Assert.Null(Clip(player.audioObj));
        Assert.Contains("voice is null", EngineHost.log);
        EngineHost.Run(2f);
        Click();
        EngineHost.Run(1.1f);
        Assert.Equal("Home", root.stateManager.currentStateName);
        Assert.False(manager.TutorialFristStory || manager.isEnddingFlag);
    }
}
