/*
 * Tests the hero's exp counter and level-ups. ExpScene builds the home screen under a "UIRoot"
 * that holds a StateManager and ScreenRoot, a "TopBar" ExpControlCenter, and the Front and Back
 * sprites. It also adds two disabled downloaders, "DownLoadObj" and "BgmDownLoad", and registers a
 * level-up popup prefab. Gain calls expBarAnimation once per point. The tests check the label and
 * bar, the delayed save, the popup and its effect on the menu, StageNumber and the home button,
 * the story download after a level-up, the exp ticket, and a popup waiting while a dialog is open.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Home, its exp counter, a save (exp and board tests).</summary>
public abstract class ExpScene : EngineTest
{
    protected readonly ExpControlCenter exp;
    protected readonly DialogRoot dialogs;

    protected ExpScene()
    {
        SaveData(typeof(HeroModel), typeof(CountModel), typeof(Inventory));
        dialogs = Dialogs();
        PlayerPrefs.SetInt("StageNumber", 1);
        Make<ScreenMenu>();
        Off("Ads").AddComponent<AdvertisementControl>();
        // The root is named "UIRoot"; the level-up popup is expected to appear as its child.
        var root = Make<StateManager>("UIRoot");
        root.gameObject.AddComponent<ScreenRoot>();
        // The inactive Story screen is the state the level-up story later switches to.
        Off("Story", root.transform);
        var home = Make<HomeScreen>("Home", root.transform);
        home.toucher = home.gameObject.AddComponent<LaurelButton>();
        exp = Make<ExpControlCenter>("TopBar", home.transform);
        exp.expBar = Make<UIProgressBar>();
        exp.expValueLabel = Make<UILabel>();
        exp.levelControl = Make<LevelControlCenter>();
        foreach (var tag in new[] { "Front", "Back" }) Make<UISprite>(tag).gameObject.tag = tag;
        foreach (var tag in new[] { "DownLoadObj", "BgmDownLoad" })
        {
            var c = new GameObject(tag) { tag = tag }.AddComponent<DownLoadCenter>();
            c.enabled = false;
            // Only "BgmDownLoad" starts with 'B', so it is the BGM downloader.
            c.isBgmDownLoadObj = tag[0] == 'B';
            Set(c, "DowningDialog", TestAssets.Dialog("Downing"));
        }
        // The effect sits under a "Levelup Popup" parent, and that parent is registered, so copies
        // appear as "Levelup Popup(Clone)".
        var fx = Make<LevelUpEffectControl>("LevelUp", new GameObject("Levelup Popup").transform);
        fx.gameObject.tag = "LevelUp";
        fx.LevelSE = new GameObject("SE");
        EngineHost.RegisterAsset("Home/Levelup Popup", fx.transform.parent.gameObject);
        EngineHost.Step();
    }

    /// <summary>
    /// Each call grants one point through the bar's animation.
    /// </summary>
    protected void Gain(int times) { for (int i = 0; i < times; i++) exp.expBarAnimation(); }
}

public class ExpTests : ExpScene
{
    string Save() { return File.ReadAllText(saveFolder + "/save.json"); }

    static GameObject Popup() { return GameObject.Find("Levelup Popup(Clone)"); }

    [Fact]
    public void LevelUpShowsPopupDownloadsAndPlaysStory2()
    {
        using var server = new LocalServer();
        server.Bundles("BGM", "SE", "main_2");
        Gain(14);
        // Fourteen points at level 1 read "14/15", with the bar at 14/15.
        Assert.Equal(("14/15", 14f / 15), (exp.expValueLabel.text, exp.expBar.value));
        EngineHost.Run(0.9f);
        // The save is written only after a delay: no file at 0.9 s, the exp is saved by 1.1 s.
        Assert.False(File.Exists(saveFolder + "/save.json"));
        EngineHost.Run(0.2f);
        Assert.Contains("\"totalExp\":14", Save());
        // The fifteenth point reaches level 2, and the level is saved at once.
        Gain(1);
        Assert.Contains("\"level\":2", Save());
        EngineHost.Run(2.1f);
        var popup = Popup();
        // The popup sits under UIRoot, the menu is hidden, the LaurelButton is disabled and
        // StageNumber follows the level.
        Assert.Equal(("UIRoot", false, false, 2), (popup.transform.parent.name, Linker.Get<ScreenMenu>().gameObject.activeSelf, Linker.Get<LaurelButton>().enabled, PlayerPrefs.GetInt("StageNumber")));
        // Level 2 shows its label sprite, and the counter restarts at "0/30".
        Assert.Equal(("label_lv_2", "0/30"), (GameObject.Find("Back").GetComponent<UISprite>().spriteName, exp.expValueLabel.text));
        Linker.Get<LevelUpEffectControl>().DeleteLevelObj(); // its fade's end
        EngineHost.Run(0.1f);
        Assert.False(popup);
        // Once the popup is gone, the downloads run, and the state becomes "Story" with Story2 set
        // as the level-up story.
        LocalServer.StepUntil(() => Linker.Get<StateManager>().currentStateName == "Story");
        Assert.True(File.Exists(saveFolder + "/Story2.unity.3d") && PlayerPrefs.GetString("BGMDownLoadComplete") == "true");
        Assert.Equal("Story2", new Story.StoryManager().LevelUpStoryBox._Name);
    }

    [Fact]
    public void TicketDoublesPopupWaitsDialogsOneLevelUpPerEnable()
    {
        var hero = Models.Get<HeroModel>();
        // The ticket count and the level are both set to 2 in one chained assignment.
        Linker.Get<Inventory>().gainExpTicket.count = hero.level = 2;
        hero.totalExp = 40;
        Gain(3);
        // Any child of the dialog root holds the popup back until it is destroyed.
        var dialog = Make<UILabel>("D", dialogs.transform);
        EngineHost.Run(3);
        Assert.Null(Popup());
        Object.Destroy(dialog.gameObject);
        EngineHost.Run(0.1f);
        Assert.NotNull(Popup());
        Gain(20);
        // Twenty more points leave the hero at level 3 with the counter at "0/40".
        Assert.Equal(("0/40", 3), (exp.expValueLabel.text, hero.level));
    }
}
