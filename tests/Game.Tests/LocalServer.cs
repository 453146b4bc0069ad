using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// An HTTP server on 127.0.0.1 that one of the game's fixed hosts points at (WWW_REWRITE) while it lives. It answers
/// reply(url), by default the file under root at the url's path; null is a 404. While silent it answers nothing.
/// </summary>
sealed class LocalServer : IDisposable
{
    /// <summary>The host the downloads use.</summary>
    public const string S3 = "https://s3-ap-northeast-1.amazonaws.com/";
    public readonly string root = Directory.CreateTempSubdirectory("server").FullName;
    public bool silent;
    readonly HttpListener listener = new HttpListener();
    readonly string oldRewrite = Environment.GetEnvironmentVariable("WWW_REWRITE");

    public LocalServer(string host = S3, Func<Uri, string> reply = null)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0); // a free port
        probe.Start();
        var url = "http://" + probe.LocalEndpoint + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Environment.SetEnvironmentVariable("WWW_REWRITE", host + "=" + url);
        Task.Run(async () =>
        {
            while (true) // until Dispose closes the listener
            {
                var c = await listener.GetContextAsync();
                if (silent) continue;
                var file = root + c.Request.Url.AbsolutePath;
                var body = reply != null ? Encode(reply(c.Request.Url)) : File.Exists(file) ? File.ReadAllBytes(file) : null;
                c.Response.StatusCode = body == null ? 404 : 200;
                c.Response.Close(body ?? new byte[0], false);
            }
        });
    }

    /// <summary>The folder of the download host that holds Versions.json and Android/.</summary>
    public string voiceData { get { return root + "/miveno-school-development/VoiceData/Main/"; } }

    /// <summary>Puts asset bundles (each a zip holding a blank image) where the downloads fetch them.</summary>
    public void Bundles(params string[] names)
    {
        foreach (var n in names) TestAssets.Write(voiceData + "Android/" + n + ".unity3d", TestAssets.Png(1, 1), "a.png");
    }

    static byte[] Encode(string text) { return text == null ? null : Encoding.UTF8.GetBytes(text); }

    /// <summary>Steps frames while real time passes for the server, until done (at most ~10 s).</summary>
    public static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) { EngineHost.Step(); Thread.Sleep(10); }
        Assert.True(done());
    }

    public void Dispose()
    {
        listener.Close();
        Environment.SetEnvironmentVariable("WWW_REWRITE", oldRewrite);
        Directory.Delete(root, true);
    }
}
