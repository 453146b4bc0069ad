using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 8: the TopBar's exp counter on Home over a save, with the menu and the level-up popup. Scene of Job09 too.</summary>
public class Job08ExpTests : EngineTest
{
    readonly ExpControlCenter exp;
    readonly int ads = AdvertisementControl.AdCounter;

    public Job08ExpTests() { exp = Scene(); }

    internal static ExpControlCenter Scene()
    {
        Job01BootTests.ClearModelEvents();
        foreach (var f in new[] { "versionDirectories", "fileVersions" }) Fx.Set(null, f, null, typeof(DownLoadCenter));
        var models = Make<DataStorage>("Models");
        models.fileName = "save";
        foreach (var t in new[] { typeof(Models), typeof(HeroModel), typeof(CountModel), typeof(Inventory) }) models.gameObject.AddComponent(t);
        Models.Load();
        Make<ScreenMenu>();
        PlayerPrefs.SetInt("StageNumber", 1); // as leaving Home after the tutorial sets it
        var app = Make<AppDialogs>();
        app.gameObject.tag = "AppDialog";
        app.root = Make<DialogRoot>("Dialogs", app.transform);
        Job01BootTests.Inactive("Ads").AddComponent<AdvertisementControl>();
        var screens = Make<ScreenRoot>("UIRoot").gameObject.AddComponent<StateManager>();
        var home = Make<HomeScreen>("Home", screens.transform);
        home.toucher = home.gameObject.AddComponent<LaurelButton>();
        Job01BootTests.Inactive("Story", screens.transform);
        var exp = Make<ExpControlCenter>("TopBar", home.transform);
        exp.expBar = exp.gameObject.AddComponent<UIProgressBar>();
        exp.expValueLabel = exp.gameObject.AddComponent<UILabel>();
        exp.levelControl = exp.gameObject.AddComponent<LevelControlCenter>();
        Make<UISprite>("Front").gameObject.tag = "Front";
        Make<UISprite>("Back").gameObject.tag = "Back";
        foreach (var tag in new[] { "DownLoadObj", "BgmDownLoad" })
        {
            var c = Make<DownLoadCenter>(tag);
            c.gameObject.tag = tag;
            c.enabled = false;
            c.isBgmDownLoadObj = tag[0] == 'B';
            Fx.Set(c, "DowningDialog", Fx.Dialog("Downing"));
        }
        // The popup prefab: the "LevelUp" sprite fades in, then out, then its fade deletes it.
        var fx = Make<LevelUpEffectControl>("LevelUp", new GameObject("Levelup Popup").transform);
        fx.gameObject.tag = "LevelUp";
        fx.LevelSE = new GameObject("SE");
        EventDelegate.Add((fx.levelUpAlpha = fx.gameObject.AddComponent<TweenAlpha>()).onFinished, fx.LevelUpSpriteClear);
        var fade = Make<TweenAlpha>("Fade", fx.transform);
        fade.enabled = false;
        fx.FadeObj = fade.gameObject;
        EventDelegate.Add(fade.onFinished, fx.DeleteLevelObj);
        EngineHost.RegisterAsset("Home/Levelup Popup", fx.transform.parent.gameObject);
        EngineHost.Step();
        return exp;
    }

    public override void Dispose()
    {
        AdvertisementControl.AdCounter = ads;
        new BoardStory.BoardStoryControl().startFlag = false;
        new Story.StoryManager().HomeReturnFlag = false;
        base.Dispose();
    }

    internal static void Gain(int times) { for (int i = 0; i < times; i++) Linker.Get<ExpControlCenter>().expBarAnimation(); }

    string Save() { return File.ReadAllText(saveFolder + "/save.json"); }

    [Fact]
    public void FifteenthGainLevelsUpShowsPopupDownloadsAndPlaysStory2()
    {
        using var host = new FileHost();
        foreach (var n in new[] { "BGM", "SE", "main_2" }) Fx.Write(host.root + "/miveno-school-development/VoiceData/Main/Android/" + n + ".unity3d", Fx.Png(1, 1), "a.png");
        Gain(14);
        Assert.Equal(("14/15", 14f / 15, ads + 14), (exp.expValueLabel.text, exp.expBar.value, AdvertisementControl.AdCounter));
        EngineHost.Run(0.9f);
        Assert.False(File.Exists(saveFolder + "/save.json"));
        EngineHost.Run(0.2f); // a second after the last gain
        Assert.Contains("\"totalExp\":14", Save());
        Gain(1);
        Assert.Contains("\"level\":2", Save());
        Assert.Equal(2, PlayerPrefs.GetInt("StageNumber"));
        Assert.False(Linker.Get<ScreenMenu>().gameObject.activeSelf);
        EngineHost.Run(2.1f);
        var popup = GameObject.Find("Levelup Popup(Clone)");
        Assert.Equal("UIRoot", popup.transform.parent.name);
        Assert.False(Linker.Get<LaurelButton>().enabled);
        Assert.Equal(("label_lv_2", "0/30"), (GameObject.Find("Back").GetComponent<UISprite>().spriteName, exp.expValueLabel.text));
        EngineHost.Run(3.1f);
        Assert.False(popup);
        Fx.StepUntil(() => Linker.Get<StateManager>().currentStateName == "Story");
        Assert.Equal("true", PlayerPrefs.GetString("BGMDownLoadComplete"));
        Assert.True(File.Exists(saveFolder + "/Story2.unity.3d"));
        Assert.Equal("Story2", new Story.StoryManager().LevelUpStoryBox._Name);
    }

    [Fact]
    public void TicketDoublesGainsPopupWaitsForDialogsAndOneLevelUpPerEnable()
    {
        Linker.Get<Inventory>().gainExpTicket.count = 1;
        Models.Get<HeroModel>().level = 2;
        Models.Get<HeroModel>().totalExp = 40;
        Gain(3);
        Assert.Equal(3, Models.Get<HeroModel>().level);
        var dialog = Make<UILabel>("Dialog", Linker.Get<DialogRoot>().transform);
        EngineHost.Run(3);
        Assert.Null(GameObject.Find("Levelup Popup(Clone)"));
        Object.Destroy(dialog.gameObject);
        EngineHost.Run(0.1f);
        Assert.NotNull(GameObject.Find("Levelup Popup(Clone)"));
        Gain(20);
        Assert.Equal(("0/40", 3), (exp.expValueLabel.text, Models.Get<HeroModel>().level));
    }
}
