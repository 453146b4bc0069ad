// Stand-in for the Unity engine (UnityEngine): WWW over local files (file://, jar:file://, a plain path) and http(s) via HttpClient.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        byte[] data;
        string failure;
        AssetBundle bundle;

        public WWW(string url)
        {
            url = Rewrite(url);
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                Task.Run(() => Download(url));
                return;
            }
            try { data = File.ReadAllBytes(LocalPath(url)); }
            catch (Exception e) { failure = e.Message; }
            done = true;
        }

        /// <summary>WWW_REWRITE holds "prefix=replacement" pairs split by ';'; the first prefix the url starts with is replaced.</summary>
        static string Rewrite(string url)
        {
            foreach (var pair in (Environment.GetEnvironmentVariable("WWW_REWRITE") ?? "").Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && url.StartsWith(pair.Substring(0, eq))) return pair.Substring(eq + 1) + url.Substring(eq);
            }
            return url;
        }

        /// <summary>"jar:file://X!/assets/Y" reads X/assets/Y, as if the package X were unpacked there.</summary>
        static string LocalPath(string url)
        {
            if (url.StartsWith("jar:file://")) return url.Substring("jar:file://".Length).Replace("!/", "/");
            return url.StartsWith("file://") ? url.Substring("file://".Length) : url;
        }

        async Task Download(string url)
        {
            try
            {
                using (var response = await http.GetAsync(url))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
            done = true;
        }

        protected internal override bool keepWaiting { get { return !done; } }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public string text { get { return done ? AssetFactory.Text(data) : ""; } }
        public Texture2D texture { get { return AssetFactory.MakeTexture(bytes); } }

        /// <summary>The downloaded zip as a bundle (the same one on every call); null when it is not a zip.</summary>
        public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.FromBytes(bytes)); } }

        public void Dispose() { data = null; }
    }
}
