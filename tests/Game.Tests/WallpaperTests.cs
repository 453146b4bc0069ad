/*
 * Drives the wallpaper download against a local server: the loader shows a downloading dialog
 * under the AppDialog-tagged object, fetches the wallpaper by the character's English name, saves
 * it plus a gallery screenshot, and shows a saved or failed dialog. The constructor wires the
 * metadata, the dialogs and an unlocked side-story control that the three tests rely on.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class WallpaperTests : EngineTest
{
    readonly LocalServer server;
    readonly Transform dialogs;
    readonly BackGroundTextureDownLoad loader;

    public WallpaperTests()
    {
        dialogs = new GameObject("AppDialog") { tag = "AppDialog" }.transform;
        EngineHost.RegisterAsset("Dialogs/DownLoadingDialogForBG", TestAssets.Dialog("Downloading"));
        var enemy = Make<CollectionDetailFrameEnemy>();
        enemy._metadata = ScriptableObject.CreateInstance<EnemyMetadata>();
        enemy._metadata.grilName_English = "Alice";
        loader = Make<BackGroundTextureDownLoad>();
        Set(loader, "enemy", enemy.gameObject);
        Set(loader, "dialog", TestAssets.Dialog("Saved"));
        Set(loader, "FailedDialog", TestAssets.Dialog("Failed"));
        var side = Make<Story.SideStoryDialogControl>();
        side.enabled = false;
        side.isUnlock = true;
        server = new LocalServer(); // last, so a failed setup leaves no server running
    }

    /// <summary>
    /// The server is stopped before the base class tears down the engine.
    /// </summary>
    public override void Dispose() { server.Dispose(); base.Dispose(); }

    [Fact]
    public void WallpaperIsFetchedSavedAndHandedToTheGallery()
    {
        TestAssets.Write(server.root + "/miveno-school/BackGround/Alice_wallpaper_1242x2208.jpg", TestAssets.Png(4, 4));
        loader.DownLoadTextureForBackStart();
        Assert.NotNull(dialogs.Find("Downloading(Clone)"));
        LocalServer.StepUntil(() => dialogs.Find("Saved(Clone)"));
        // Running 11 s passes the ten-second limit, yet only the saved dialog remains: the
        // downloading one is gone and no failed one appears.
        EngineHost.Run(11);
        Assert.Equal(1, dialogs.childCount);
        Assert.Equal(TestAssets.Png(4, 4), File.ReadAllBytes(saveFolder + "/Alice_wallpaper_1242x2208.jpg"));
        Assert.True(File.Exists(saveFolder + "/Gallery/Screenshot.png"));
    }

    [Fact]
    public void EachDownloadHasItsOwnTenSeconds()
    {
        SemaphoreSlim asked = new(0), answer = new(0);
        // Each request blocks until 4 s of engine time have passed. Three downloads add up to 12
        // s, yet none fails, so each download's timer starts afresh.
        using (new LocalServer(reply: u => { asked.Release(); answer.Wait(); return "jpg"; }))
            for (int i = 0; i < 3; i++)
            {
                loader.DownLoadTextureForBackStart();
                asked.Wait(10000);
                EngineHost.Run(4);
                answer.Release();
                LocalServer.StepUntil(() => !dialogs.Find("Downloading(Clone)"));
            }
        Assert.Null(dialogs.Find("Failed(Clone)"));
        Assert.Equal(3, dialogs.childCount);
    }

    [Fact]
    public void LockedDoesNothingAndMissingWallpaperFailsAfterTenSeconds()
    {
        // While locked, no dialog appears. Once unlocked, with no file on the server, the failed
        // dialog appears between 9.9 s and 10.1 s and replaces the downloading one.
        Linker.Get<Story.SideStoryDialogControl>().isUnlock = false;
        loader.DownLoadTextureForBackStart();
        Assert.Equal(0, dialogs.childCount);
        Linker.Get<Story.SideStoryDialogControl>().isUnlock = true;
        loader.DownLoadTextureForBackStart();
        EngineHost.Run(9.9f);
        Assert.Null(dialogs.Find("Failed(Clone)"));
        EngineHost.Run(0.2f);
        Assert.True(dialogs.Find("Failed(Clone)") && !dialogs.Find("Downloading(Clone)"));
    }
}
