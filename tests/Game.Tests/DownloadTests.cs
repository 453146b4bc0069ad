/*
 * Tests the download center against a local HTTP server. TestAssets builds minimal WAV and PNG
 * bytes, writes files or one-entry zips, registers empty dialog prefabs under "Test/" and sends
 * click messages. Each DownloadTests run builds the dialog root, a ScreenMenu and a LocalServer
 * that serves zipped bundles from its folder. Center builds a disabled DownLoadCenter; enabling it
 * starts the download, and the test steps frames until it reports Finished. The tests then check
 * the ".unity.3d" files in the save folder, fileVersions.json, the Downing and Failed dialogs and
 * whether the menu is active.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

/// <summary>Blank placeholder assets and helpers for the download, wallpaper, texture and audio tests.</summary>
public static class TestAssets
{
    public static byte[] Wav(float seconds)
    {
        // Allocates 44 header bytes plus seconds * 8000 sample bytes, all zero after the header.
        var d = new byte[44 + (int)(seconds * 8000)];
        "RIFF....WAVEfmt \x10\0\0\0\x01\0\x01\0\x40\x1f\0\0\x40\x1f\0\0\x01\0\x08\0data"u8.CopyTo(d);
        // Patches two length fields after copying the header; Wav(1) has 8044 bytes, so 8036 is
        // written at offset 4 and 8000 at offset 40.
        BitConverter.GetBytes(d.Length - 8).CopyTo(d, 4);
        BitConverter.GetBytes(d.Length - 44).CopyTo(d, 40);
        return d;
    }

    public static byte[] Png(int width, int height)
    {
        // Width and height are cast to byte, so only their low 8 bits are kept; 300 would become
        // 44.
        return new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 6, 0, 0, 0 };
    }

    /// <summary>
    /// Creates the parent folders first; without zipEntry the bytes are written as they are,
    /// otherwise as the only entry of a new zip.
    /// </summary>
    public static void Write(string path, byte[] data, string zipEntry = null)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        if (zipEntry == null) File.WriteAllBytes(path, data);
        else using (var z = ZipFile.Open(path, ZipArchiveMode.Create)) using (var s = z.CreateEntry(zipEntry).Open()) s.Write(data);
    }

    public static GameObject Dialog(string name)
    {
        var p = new GameObject(name);
        p.AddComponent<UIPanel>();
        // Registered under "Test/" + name; the test class's Shown looks for name + "(Clone)" under
        // the dialog root.
        EngineHost.RegisterAsset("Test/" + name, p);
        return p;
    }

    /// <summary>
    /// DontRequireReceiver keeps the message from raising an error when nothing on the button
    /// handles OnClick.
    /// </summary>
    public static void Click(GameObject button) { button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
}

public class DownloadTests : EngineTest
{
    readonly LocalServer server;
    readonly Transform dialogs;
    readonly GameObject menu;

    public DownloadTests()
    {
        dialogs = Dialogs().transform;
        menu = Make<ScreenMenu>().gameObject;
        server = new LocalServer(); // last, so a failed setup leaves no server running
    }

    /// <summary>
    /// The server is closed first, restoring WWW_REWRITE and deleting its folder, before the base
    /// class resets the engine and removes the save folder.
    /// </summary>
    public override void Dispose() { server.Dispose(); base.Dispose(); }

    /// <summary>A downloader as the scene holds it, disabled until something starts it.</summary>
    DownLoadCenter Center(string tag = "DownLoadObj", bool bgm = false, string story = null)
    {
        var c = new GameObject(tag) { tag = tag }.AddComponent<DownLoadCenter>();
        // Disabled so that enabling it, by the test or by a starter, begins the download.
        c.enabled = false;
        c.isBgmDownLoadObj = bgm;
        // Without a story name no story bundle is requested.
        c.story = story == null ? null : new Story.Story { _Name = story };
        Set(c, "FiledDialog", TestAssets.Dialog("Failed"));
        Set(c, "DowningDialog", TestAssets.Dialog("Downing"));
        return c;
    }

    /// <summary>
    /// Bundles are saved in the save folder as name + ".unity.3d", e.g. "BGM.unity.3d".
    /// </summary>
    bool Saved(string name) { return File.Exists(Path.Combine(saveFolder, name + ".unity.3d")); }
    /// <summary>
    /// The Transform found converts to false when no copy of the dialog exists.
    /// </summary>
    bool Shown(string dialog) { return dialogs.Find(dialog + "(Clone)"); }

    [Fact]
    public void StoryStarterDownloadsBgmSeAndStoryWhileDialogShows()
    {
        server.Bundles("BGM", "SE", "main_3");
        var center = Center(story: "Story3");
        // The center is enabled but its object is inactive, so nothing starts until the starter
        // activates it.
        center.gameObject.SetActive(false);
        center.enabled = true;
        var starter = Off("Starter");
        starter.AddComponent<DownLoadStartForStory>().down = center.gameObject;
        starter.SetActive(true);
        EngineHost.Step();
        Assert.True(Shown("Downing") && !menu.activeSelf);
        LocalServer.StepUntil(() => center.Finished);
        // The story is saved under its own name "Story3", while fileVersions.json records the
        // server's bundle names with their versions.
        Assert.True(Saved("BGM") && Saved("SE") && Saved("Story3") && !Shown("Downing") && menu.activeSelf);
        Assert.Equal("{\"BGM\":\"1.0\",\"SE\":\"1.0\",\"main_3\":\"1.0\"}", File.ReadAllText(saveFolder + "/fileVersions.json"));
    }

    [Fact]
    public void BgmObjectFetchesOnlyBgmClearsDialogsAndRemembersIt()
    {
        server.Bundles("BGM", "SE");
        // An unrelated child of the dialog root shows that a BGM download clears every dialog, not
        // just its own.
        new GameObject("Other dialog").transform.parent = dialogs;
        var center = Center("BgmDownLoad", true);
        center.enabled = true;
        LocalServer.StepUntil(() => center.Finished);
        // One more frame after Finished, before the dialog root is checked.
        EngineHost.Step();
        Assert.True(Saved("BGM") && !Saved("SE") && dialogs.childCount == 0);
        Assert.Equal("true", PlayerPrefs.GetString("BGMDownLoadComplete"));
    }

    [Fact]
    public void MissingFileOpensOneFailureDialogThenCloseAndRetryFetchOnlyWhatIsNotRecorded()
    {
        // BGM and SE are already recorded at 1.0, so only the story is fetched; the server has no
        // bundle for it, so it fails.
        File.WriteAllText(saveFolder + "/fileVersions.json", "{\"BGM\":\"1.0\",\"SE\":\"1.0\"}");
        var center = Center(story: "Story10");
        center.enabled = true;
        LocalServer.StepUntil(() => Shown("Failed"));
        // Waiting past the 60 s timeout still leaves only the Downing and Failed dialogs: one
        // failure opens one dialog.
        EngineHost.Run(61);
        Assert.Equal(2, dialogs.childCount);
        var close = Make<UIEventTrigger>().gameObject;
        close.AddComponent<CloseDowning>();
        var retry = Make<UIEventTrigger>().gameObject;
        retry.AddComponent<RetrySetUp>();
        // One frame lets the new CloseDowning and RetrySetUp components wake before they are
        // clicked.
        EngineHost.Step();
        TestAssets.Click(close);
        EngineHost.Step();
        Assert.True(center.Finished && menu.activeSelf && !Shown("Downing"));
        // The missing bundle is put on the server before the retry.
        server.Bundles("main_ed");
        TestAssets.Click(retry);
        Assert.False(center.Finished || menu.activeSelf);
        LocalServer.StepUntil(() => center.Finished);
        // The retry saves "Story9" but not "Story10", and leaves BGM, which is recorded,
        // unfetched.
        Assert.True(Saved("Story9") && !Saved("Story10") && !Saved("BGM"));
    }

    [Fact]
    public void NewerListedVersionIsFetchedFromItsDirectoryAndAMatchingOneIsKept()
    {
        File.WriteAllText(saveFolder + "/fileVersions.json", "{\"BGM\":\"1.0\",\"SE\":\"1.0\"}");
        // The main list names versions 2.0 and 1.0; 2.0 lists only BGM, while 1.0 lists SE and
        // BGM, and each version's bundles sit under its own directory.
        var main = server.voiceData;
        TestAssets.Write(main + "Versions.json", """{"Versions":[{"Version":"2.0"},{"Version":"1.0"}]}"""u8.ToArray());
        TestAssets.Write(main + "Android/2.0/Versions.json", """{"Voices":[{"Version":"2.0","Path":"BGM.unity3d","SHA1":""}]}"""u8.ToArray());
        TestAssets.Write(main + "Android/1.0/Versions.json", """{"Voices":[{"Version":"1.0","Path":"SE.unity3d","SHA1":""},{"Version":"1.0","Path":"BGM.unity3d","SHA1":""}]}"""u8.ToArray());
        server.Bundles("2.0/BGM", "1.0/BGM", "1.0/SE");
        var center = Center();
        center.enabled = true;
        LocalServer.StepUntil(() => center.Finished);
        Assert.True(Saved("BGM") && !Saved("SE"));
        // BGM rises to 2.0 and is fetched from "Android/2.0/"; SE matches 1.0 and is not
        // downloaded again.
        Assert.Equal("{\"BGM\":\"2.0\",\"SE\":\"1.0\"}", File.ReadAllText(saveFolder + "/fileVersions.json"));
    }

    [Fact]
    public void SilentServerTimesOutAfterSixtySeconds()
    {
        // A silent server accepts each request and never answers, so only the timeout can end the
        // download.
        server.silent = true;
        var center = Center();
        center.enabled = true;
        // No failure at 59 s; by 61 s the Failed dialog shows, and the center has not finished.
        EngineHost.Run(59);
        Assert.False(Shown("Failed"));
        EngineHost.Run(2);
        Assert.True(Shown("Failed") && !center.Finished);
    }
}
