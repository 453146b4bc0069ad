/*
 * Tests BootScreen over a save folder. BuildScene fixes the system language, builds the boot scene
 * and picks up its state manager and boot screen. Each test seeds PlayerPrefs or models and runs
 * frames. It then checks the screen that follows Boot, the tutorial step, the boot character, the
 * free booster count, the text ad and whether the BGM download starts.
 */
using UnityEngine;
using Xunit;

/// <summary>BootScreen over a save folder.</summary>
public class BootTests : EngineTest
{
    BootScreen boot;
    StateManager screens;

    void BuildScene()
    {
        Application.systemLanguage = SystemLanguage.English; // banners: AdMob only
        BootScene.Build();
        screens = BootScene.screens;
        boot = Linker.Get<BootScreen>();
    }

    [Fact]
    public void FirstRunStartsTutorialSecondRunContinues()
    {
        BuildScene();
        EngineHost.Step(); // "Boot" shown: Awake loads
        // On a first run the boot character is Enemy Lisa, Hero Student is unlocked and one free
        // enemy booster is given.
        Assert.Equal("Enemy Lisa", boot.animator.characterMetadata.id);
        Assert.False(Models.Get<LockedModel>().IsLocked("character/Hero Student"));
        var booster = Linker.Get<Inventory>().freeEnemyBooster;
        Assert.Equal(1, booster.count);
        booster.count = 0; // saved with the unlock when the tutorial starts
        // This unlock is saved, so on the second run the boot character is Enemy Potechi.
        Models.Get<LockedModel>().Unlock("character/Enemy Potechi");
        EngineHost.Run(3f);
        Assert.False(Linker.Get<LoadingBlocker>().enabled);
        Assert.Same(Linker.Get<UIRoot>().transform, Linker.Get<ScreenMenu>().transform.parent);
        Assert.Equal(("Prologue", 1), (screens.currentStateName, Models.Get<TutorialModel>().current));
        Assert.True(GameObject.Find("Common Bottom").activeSelf); // banner shown when Boot was left
        // No logged line may mention an exception during the first run.
        Assert.DoesNotContain(EngineHost.log, line => line.Contains("Exception"));

        Restart();
        BuildScene();
        EngineHost.Run(3f);
        Assert.Equal("Enemy Potechi", boot.animator.characterMetadata.id);
        Assert.Equal(0, Linker.Get<Inventory>().freeEnemyBooster.count); // once a day
        Assert.Equal("Prologue", screens.currentStateName);
    }

    [Fact]
    public void EndingStartGoesToEndingStageAndStage3ShowsTextAd()
    {
        // The key is spelled as the game reads it.
        PlayerPrefs.SetString("EnddingStart", "true");
        PlayerPrefs.SetInt("StageNumber", 3);
        BuildScene();
        EngineHost.Run(3f);
        // A pending ending goes to EnddingStage with tutorial step 0, and stage 3 makes the text
        // ad visible.
        Assert.Equal(("EnddingStage", 0), (screens.currentStateName, Models.Get<TutorialModel>().current));
        Assert.True(Linker.Get<imobileTextControl>().visible);
    }

    [Theory]
    [InlineData("", true)]
    [InlineData("true", false)] // an earlier download completed
    public void FromLevel2LeavingBootStartsBgmDownload(string complete, bool expected)
    {
        PlayerPrefs.SetString("BGMDownLoadComplete", complete);
        BuildScene();
        EngineHost.Step();
        // Level 2 is set after the first frame so that it is read when Boot is left.
        Models.Get<HeroModel>().level = 2;
        boot.enabled = false; // no frame after: the download would go to the network
        // The download object is enabled only when no completed download is stored.
        Assert.Equal(expected, GameObject.FindGameObjectWithTag("BgmDownLoad").GetComponent<DownLoadCenter>().enabled);
    }
}
