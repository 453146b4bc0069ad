using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Plain file server on 127.0.0.1 that the game's S3 host points at while it lives.</summary>
public sealed class FileHost : IDisposable
{
    public readonly string root = Directory.CreateTempSubdirectory("host").FullName;
    public bool answer = true;
    readonly HttpListener listener = new HttpListener();
    readonly string old = Environment.GetEnvironmentVariable("WWW_REWRITE");

    public FileHost()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Environment.SetEnvironmentVariable("WWW_REWRITE", "https://s3-ap-northeast-1.amazonaws.com/=" + url);
        Task.Run(async () =>
        {
            for (HttpListenerContext c; (c = await listener.GetContextAsync()) != null;)
                if (!answer) continue;
                else if (File.Exists(root + c.Request.Url.AbsolutePath)) c.Response.Close(File.ReadAllBytes(root + c.Request.Url.AbsolutePath), false);
                else { c.Response.StatusCode = 404; c.Response.Close(); }
        });
    }

    public void Dispose()
    {
        listener.Close();
        Environment.SetEnvironmentVariable("WWW_REWRITE", old);
        Directory.Delete(root, true);
    }
}

/// <summary>Blank placeholder assets and helpers for jobs 22-25.</summary>
public static class Fx
{
    public static byte[] Wav(float seconds)
    {
        var d = new byte[44 + (int)(seconds * 8000)];
        "RIFF....WAVEfmt \x10\0\0\0\x01\0\x01\0\x40\x1f\0\0\x40\x1f\0\0\x01\0\x08\0data"u8.CopyTo(d);
        BitConverter.GetBytes(d.Length - 8).CopyTo(d, 4);
        BitConverter.GetBytes(d.Length - 44).CopyTo(d, 40);
        return d;
    }

    public static byte[] Png(int width, int height)
    {
        return new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 6, 0, 0, 0 };
    }

    public static void Write(string path, byte[] data, string zipEntry = null)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        if (zipEntry == null) File.WriteAllBytes(path, data);
        else using (var z = ZipFile.Open(path, ZipArchiveMode.Create)) using (var s = z.CreateEntry(zipEntry).Open()) s.Write(data);
    }

    /// <summary>Sets a field as the scene or a new app run would.</summary>
    public static void Set(object target, string field, object value, Type type = null)
    {
        (type ?? target.GetType()).GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static GameObject Dialog(string name)
    {
        var p = new GameObject(name);
        p.AddComponent<UIPanel>();
        EngineHost.RegisterAsset("Test/" + name, p);
        return p;
    }

    public static void Click(GameObject button) { button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }

    /// <summary>Steps frames while real time passes for the server, until done (at most ~10 s).</summary>
    public static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) { EngineHost.Step(); Thread.Sleep(10); }
        Assert.True(done());
    }
}

public class Job22DownloadTests : EngineTest
{
    readonly FileHost host = new FileHost();
    readonly Transform dialogs;
    readonly GameObject menu;

    public Job22DownloadTests()
    {
        foreach (var f in new[] { "versionDirectories", "fileVersions", "triedVersionsJsonFileDownload" })
            Fx.Set(null, f, f[0] == 't' ? false : null, typeof(DownLoadCenter));
        var app = Make<AppDialogs>();
        app.gameObject.tag = "AppDialog";
        app.root = app.gameObject.AddComponent<DialogRoot>();
        dialogs = app.transform;
        menu = Make<ScreenMenu>().gameObject;
    }

    public override void Dispose() { base.Dispose(); host.Dispose(); }

    /// <summary>A downloader as the scene holds it, disabled until something starts it.</summary>
    DownLoadCenter Center(string tag = "DownLoadObj", bool bgm = false, string story = null)
    {
        var c = new GameObject(tag) { tag = tag }.AddComponent<DownLoadCenter>();
        c.enabled = false;
        c.isBgmDownLoadObj = bgm;
        c.story = story == null ? null : new Story.Story { _Name = story };
        Fx.Set(c, "FiledDialog", Fx.Dialog("Failed"));
        Fx.Set(c, "DowningDialog", Fx.Dialog("Downing"));
        return c;
    }

    void Serve(params string[] names) { foreach (var n in names) Fx.Write(host.root + "/miveno-school-development/VoiceData/Main/Android/" + n + ".unity3d", Fx.Png(1, 1), "a.png"); }
    bool Saved(string name) { return File.Exists(Path.Combine(saveFolder, name + ".unity.3d")); }
    bool Shown(string dialog) { return dialogs.Find(dialog + "(Clone)"); }

    [Fact]
    public void StoryStarterDownloadsBgmSeAndStoryWhileDialogShows()
    {
        Serve("BGM", "SE", "main_3");
        var center = Center(story: "Story3");
        center.gameObject.SetActive(false);
        center.enabled = true;
        var starter = new GameObject("Starter");
        starter.SetActive(false);
        starter.AddComponent<DownLoadStartForStory>().down = center.gameObject;
        starter.SetActive(true);
        EngineHost.Step();
        Assert.True(Shown("Downing") && !menu.activeSelf);
        Fx.StepUntil(() => center.Finished);
        Assert.True(Saved("BGM") && Saved("SE") && Saved("Story3") && !Shown("Downing") && menu.activeSelf);
        Assert.Equal("{\"BGM\":\"1.0\",\"SE\":\"1.0\",\"main_3\":\"1.0\"}", File.ReadAllText(saveFolder + "/fileVersions.json"));
    }

    [Fact]
    public void BgmObjectFetchesOnlyBgmClearsDialogsAndRemembersIt()
    {
        Serve("BGM", "SE");
        new GameObject("Other dialog").transform.parent = dialogs;
        var center = Center("BgmDownLoad", true);
        center.enabled = true;
        Fx.StepUntil(() => center.Finished);
        EngineHost.Step();
        Assert.True(Saved("BGM") && !Saved("SE") && dialogs.childCount == 0);
        Assert.Equal("true", PlayerPrefs.GetString("BGMDownLoadComplete"));
    }

    [Fact]
    public void MissingFileOpensOneFailureDialogThenCloseAndRetryFetchOnlyWhatIsNotRecorded()
    {
        File.WriteAllText(saveFolder + "/fileVersions.json", "{\"BGM\":\"1.0\",\"SE\":\"1.0\"}");
        var center = Center(story: "Story10");
        center.enabled = true;
        Fx.StepUntil(() => Shown("Failed"));
        EngineHost.Run(61);
        Assert.Equal(2, dialogs.childCount);
        var close = Make<UIEventTrigger>().gameObject;
        close.AddComponent<CloseDowning>();
        var retry = Make<UIEventTrigger>().gameObject;
        retry.AddComponent<RetrySetUp>();
        EngineHost.Step();
        Fx.Click(close);
        EngineHost.Step();
        Assert.True(center.Finished && menu.activeSelf && !Shown("Downing"));
        Serve("main_ed");
        Fx.Click(retry);
        Assert.False(center.Finished || menu.activeSelf);
        Fx.StepUntil(() => center.Finished);
        Assert.True(Saved("Story9") && !Saved("Story10") && !Saved("BGM"));
    }

    [Fact]
    public void SilentServerTimesOutAfterSixtySeconds()
    {
        host.answer = false;
        var center = Center();
        center.enabled = true;
        EngineHost.Run(59);
        Assert.False(Shown("Failed"));
        EngineHost.Run(2);
        Assert.True(Shown("Failed") && !center.Finished);
    }
}
