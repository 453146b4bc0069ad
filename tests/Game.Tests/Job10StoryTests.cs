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
    readonly AudiosControlCenter audios;
    readonly StoryPlayer player;

    static object Get(object o, string f) => o.GetType().GetField(f, All).GetValue(o);
    static void Set(object o, string f, object v) => o.GetType().GetField(f, All).SetValue(o, v);
    static string Clip(object go) => ((GameObject)go).GetComponent<AudioSource>().clip?.name;
    T P<T>(string f) => (T)Get(player, f);
    string Name => P<UILabel>("Name").text;
    UILabel[] Letters => P<StoryWordManager>("wordManager").GetComponentsInChildren<UILabel>(true);
    void Click() { player.OnClick(); EngineHost.Run(0.06f); }

    static GameObject Prefab(string path, System.Type type)
    {
        var go = new GameObject(Path.GetFileName(path));
        go.AddComponent(type);
        EngineHost.RegisterAsset(path, go);
        return go;
    }

    /// <summary>Gives each unset behaviour field (tweens of the jump aside) a child with that behaviour, filled alike.</summary>
    static T Fill<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields(All).Where(f => f.FieldType.IsSubclassOf(typeof(MonoBehaviour)) && f.FieldType != typeof(TweenPosition)))
        {
            var go = new GameObject(f.Name);
            go.transform.parent = c.transform;
            f.SetValue(c, Fill(go.AddComponent(f.FieldType)));
        }
        return c;
    }

    public Job10StoryTests()
    {
        foreach (var f in typeof(StoryManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
        Make<IAPTransaction>();
        var ads = Make<AdvertisementControl>().gameObject;
        ads.AddComponent<ImobleBannerSwitchControl>();
        ads.AddComponent<NendUnityPlugin.AD.NendAdBanner>();
        Set(ads.AddComponent<AdMobBanners>(), "_stateManager", ads.AddComponent<StateManager>());
        var loader = new GameObject();
        loader.SetActive(false);
        Set(loader.AddComponent<TextureStreamingAssetsLoader>(), "preloads", new string[0]);
        loader.SetActive(true);
        Set(audios = Make<AudiosControlCenter>(), "audioObj", Prefab("BGM", typeof(AudioSource)));
        Prefab("Audio/Voice/VoicePlayer", typeof(AudioSource));
        root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Home").transform.parent = root.transform;
        var story = Make<StoryManager>("Story", root.transform).gameObject;
        story.SetActive(false);
        player = Fill(Make<StoryPlayer>(null, story.transform));
        P<TweenAlpha>("fadeOut").enabled = false;
        P<TweenAlpha>("fadeOut").gameObject.AddComponent<UISprite>();
        EventDelegate.Add(P<TweenAlpha>("fadeOut").onFinished, player.OnFadeOutFinished);
        foreach (var (f, call) in new (string, EventDelegate.Callback)[] { ("fadeOut_Story", player.FadeInCheckOut), ("fadeIn_Story", player.FadeEnd) })
        {
            P<TweenAlpha>(f).gameObject.SetActive(false);
            EventDelegate.Add(P<TweenAlpha>(f).onFinished, call);
        }
        Set(player, "showWordUnits", true);
    }

    public override void Dispose()
    {
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
        base.Dispose();
    }

    [Fact]
    public void TutorialStory1TypesItsLinesThenReturnsHome()
    {
        new StoryManager().TutorialFristStory = true;
        root.ChangeScreen("Story");
        EngineHost.Run(1.2f);
        Assert.Equal(("ある人", false, 16), (Name, P<StoryWordManager>("wordManager").IsAllVisible, P<UITexture>("background").width));
        Assert.Equal(("S", new Color(1f, 128 / 255f, 0f)), (Letters[24].text, Letters[24].color));
        Assert.Equal(("main_01_01", "bgm_main_pro"), (Clip(player.audioObj), Clip(Get(audios, "AudioBox"))));
        Click();
        Assert.True(P<StoryWordManager>("wordManager").IsAllVisible);
        Click();
        EngineHost.Run(0.2f);
        Assert.Equal(("Hero", 40, 25, "main_01_02"), (Name, Letters[1].fontSize, Letters[5].fontSize, Clip(player.audioObj)));
        Assert.True(P<UITexture>("leftChar").mainTexture == null && P<UITexture>("centerChar").mainTexture != null);
        EngineHost.Run(1.2f);
        Click();
        EngineHost.Run(1.1f);
        Assert.Equal("Home", root.stateManager.currentStateName);
        Assert.False(new StoryManager().TutorialFristStory);
    }

    [Fact]
    public void LevelUpStory2FadesToANewBackgroundWithBundleVoiceMusicAndEffect()
    {
        using (var zip = ZipFile.Open(saveFolder + "/Story2.unity.3d", ZipArchiveMode.Create))
            zip.CreateEntryFromFile(Application.dataPath + "/Resources/Audio Files/bgm_main_01.wav", "main_02_01.wav");
        Prefab("Effects/JK Effect/effect", typeof(UIWidget));
        new StoryManager { HomeReturnFlag = true, LevelUpStoryBox = new Stories().list[1] };
        root.ChangeScreen("Story");
        EngineHost.Run(3.2f);
        Assert.Equal("main_02_01", Clip(player.audioObj));
        Click();
        EngineHost.Run(0.2f);
        Assert.Equal((true, 16), (P<TweenAlpha>("fadeOut_Story").gameObject.activeSelf, P<UITexture>("background").width));
        EngineHost.Run(1.2f);
        Assert.Equal((true, 8, "Hero"), (P<TweenAlpha>("fadeIn_Story").gameObject.activeSelf, P<UITexture>("background").width, Name));
        EngineHost.Run(1f);
        Assert.Equal(("Lisa", null), (Name, Clip(player.audioObj)));
        Assert.Contains("voice is null", EngineHost.log);
        Assert.True(GameObject.Find("effect(Clone)") && P<UITexture>("centerChar").GetComponent<TweenPosition>());
        EngineHost.Run(2f);
        Click();
        EngineHost.Run(1.1f);
        Assert.True(!GameObject.Find("effect(Clone)") && player.bundle == null);
        Assert.Equal("Home", root.stateManager.currentStateName);
    }
}
