/*
 * End-to-end side-story tests that never touch the network: both tests write fileVersions.json and
 * set DownLoadCenter's static triedVersionsJsonFileDownload flag. The first test builds a
 * collection detail screen for the Student enemy, lets SideStoryDialogControl instantiate menu
 * items from registered assets, and plays the unlocked chapter through StoryPlayer back to the
 * detail screen. The second test opens the side-story confirm dialog from HomeDialogControl,
 * checks that it waits while the discover dialog is open, then confirms and reaches the Story
 * state.
 */
using System.IO;
using System.Linq;
using Story;
using UnityEngine;
using Xunit;

public class SideStoryTests : EngineTest
{
    [Fact]
    public void UnlockedChapterGetsItsBundlePlaysAndReturnsToItsEnemy()
    {
        // Bundles count as downloaded (the downloader fetches them) and the versions file as tried: no network.
        File.WriteAllText(saveFolder + "/fileVersions.json", "{\"BGM\":\"1\",\"SE\":\"1\",\"SideStoryStudent1\":\"1\"}");
        Set(null, "triedVersionsJsonFileDownload", true, typeof(DownLoadCenter));
        SaveData(typeof(LockedModel), typeof(CountModel), typeof(Enemies));
        Metadatas.Load(true);
        var student = Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == "Enemy Student");
        // Records one defeat of the Student enemy before any menu item is built.
        Linker.Get<Enemies>().AddDefeatCount(student);
        Make<ScreenMenu>();
        Make<UIPanel>().gameObject.tag = "AppDialog";
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        var story = Make<StoryManager>("Story", root.transform);
        story.gameObject.tag = "Story";
        story.gameObject.SetActive(false);
        // The Story screen starts inactive, and the loop below waits for it to become active.
        var player = BootScene.Fill(Make<StoryPlayer>(null, story.transform));
        Get<TweenAlpha>(player, "fadeOut").gameObject.AddComponent<UISprite>();
        var detail = new GameObject("Collection Detail");
        detail.transform.parent = root.transform;
        // Collection Detail is made the current screen before the frame and dialog control are
        // placed under it.
        root.ChangeScreen("Collection Detail");
        var frame = Make<CollectionDetailFrameEnemy>(null, detail.transform);
        frame.gameObject.tag = "Detail Frame Enemy";
        frame._metadata = student;
        var control = BootScene.Fill(Make<SideStoryDialogControl>(null, detail.transform));
        var chapter = Make<SideStoryPlayer>();
        var down = Make<DownLoadCenter>(null, chapter.transform);
        down.gameObject.SetActive(false);
        Set(down, "DowningDialog", Make<UIPanel>().gameObject);
        Set(chapter, "downLoad", down);
        // The chapter template gets the inactive DownLoadCenter through its private downLoad field
        // and the Student through _enemies.
        Set(BootScene.Fill(chapter), "_enemies", new[] { student });
        chapter.gameObject.AddComponent<UIEventTrigger>();
        var menu = Make<StoryMenuItem>();
        menu.chapterItem = chapter;
        menu.selectDialog = Make<UIGrid>(null, new GameObject().transform).transform.parent.gameObject;
        // These registered paths are the assets CreateSideStoryMenuItem is expected to instantiate
        // from.
        EngineHost.RegisterAsset("Story/SideStoryMenuItem", menu.gameObject);
        EngineHost.RegisterAsset("Chapter", chapter.gameObject);
        EngineHost.RegisterAsset("Select", menu.selectDialog);
        EngineHost.Step();

        control.CreateSideStoryMenuItem();
        var items = detail.GetComponentsInChildren<SideStoryPlayer>();
        // Two chapter items are built: the first unlocked, the second locked.
        Assert.Equal(new[] { false, true }, items.Select(i => i.Lock));
        // The locked item's unlockLabel must show exactly this text.
        Assert.Equal("5回", Get<UILabel>(items[1], "unlockLabel").text);
        // The locked item is clicked first so the test can check that this click started nothing.
        items[1].SendMessage("OnClick");
        items[0].SendMessage("OnClick");
        // Steps at most 30 frames until the Story screen turns active, so a failure cannot loop
        // forever.
        for (int i = 0; i < 30 && !story.gameObject.activeSelf; i++) EngineHost.Step();
        // The playing story is SideStoryStudent1, and the locked item's downloader never got a
        // story assigned.
        Assert.Equal(("SideStoryStudent1", null), (Get<Story.Story>(story, "playing")._Name, Get<DownLoadCenter>(items[1], "downLoad").story));
        // Finishing the fade-out must return to Collection Detail.
        player.OnFadeOutFinished();
        Assert.True(detail.activeSelf);
    }

    [Fact]
    public void HomeConfirmDialogWaitsForTheDiscoverDialogThenDownloadsAndPlays()
    {
        File.WriteAllText(saveFolder + "/fileVersions.json", "{\"BGM\":\"1\",\"SE\":\"1\",\"SideStoryStudent1\":\"1\"}");
        Set(null, "triedVersionsJsonFileDownload", true, typeof(DownLoadCenter));
        // The stage number is stored in PlayerPrefs before the home control runs.
        PlayerPrefs.SetInt("StageNumber", 1);
        Make<ScreenMenu>();
        var dialogs = Dialogs();
        // An open discover dialog sits in the dialog root and has to block the confirm dialog.
        var discover = Make<UIPanel>("Discover New Enemy Dialog", dialogs.transform);
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        Off("Story", root.transform);
        var confirm = Off("SideStory Confirm Dialog");
        confirm.AddComponent<UIPanel>();
        // The tag string is used exactly as the code under test expects it.
        Make<UILabel>("Name", confirm.transform).gameObject.tag = "sideStroyGrilName";
        var normal = Off("Normal", confirm.transform);
        var buttons = confirm.AddComponent<SideStoryConfirmButton>();
        Set(buttons, "_NormalButton", normal);
        Set(buttons, "_SpecialButton", Off("Special", confirm.transform));
        var yes = Make<UIEventTrigger>("Yes", confirm.transform).gameObject;
        yes.AddComponent<PlayStart>();
        // The confirm dialog is built while inactive, registered as the prefab, and only then
        // activated.
        EngineHost.RegisterAsset("Dialogs/SideStory Confirm Dialog", confirm);
        confirm.SetActive(true);
        var home = Make<HomeDialogControl>("Home Top");
        home.gameObject.tag = "HomeTop";
        // A single empty slot is enough for shareMeta here.
        home.shareMeta = new EnemyMetadata[1];
        var down = Off("Down", home.transform);
        Set(down.AddComponent<DownLoadCenter>(), "DowningDialog", TestAssets.Dialog("Downing"));
        Set(home, "downLoad", down);
        EngineHost.Step();

        (home.SideStoryName, home.CharacterName) = ("SideStoryStudent1", "Student");
        home.CheckSideStoryName();
        EngineHost.Step();
        // Only the discover dialog is present, so the confirm dialog has not opened yet.
        Assert.Single(dialogs.transform);
        Object.Destroy(discover.gameObject);
        // Destroying the blocker and running 0.2 seconds lets the confirm dialog appear as a
        // clone.
        EngineHost.Run(0.2f);
        var shown = dialogs.transform.Find("SideStory Confirm Dialog(Clone)");
        // The first label shows CharacterName, and the Normal button is the active variant.
        Assert.Equal(("Student", true), (shown.GetComponentInChildren<UILabel>().text, shown.Find("Normal").gameObject.activeSelf));
        TestAssets.Click(shown.Find("Yes").gameObject);
        EngineHost.Run(0.5f);
        // After Yes and 0.5 seconds, the Story state is current and StoryForHome names the chosen
        // story.
        Assert.Equal(("Story", "SideStoryStudent1"), (root.stateManager.currentStateName, new StoryManager().StoryForHome._Name));
        // The destroyed dialog compares false through Unity's object equality.
        Assert.False(shown);
    }
}
