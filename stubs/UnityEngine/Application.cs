// Stand-in for the Unity engine (UnityEngine): Application paths (settable by the host), platform and language.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string _dataPath, _persistentDataPath, _streamingAssetsPath;

        static Application() { EngineHost.onReset += Defaults; Defaults(); }

        static void Defaults()
        {
            _dataPath = _persistentDataPath = _streamingAssetsPath = null;
            systemLanguage = SystemLanguage.Japanese;
        }

        /// <summary>Default: the program's folder.</summary>
        public static string dataPath
        {
            get { return _dataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
            set { _dataPath = value; }
        }

        /// <summary>Default: dataPath/persistent. The folder exists once asked for, as Unity makes it.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = _persistentDataPath ?? Path.Combine(dataPath, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>Default: dataPath/StreamingAssets.</summary>
        public static string streamingAssetsPath
        {
            get { return _streamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); }
            set { _streamingAssetsPath = value; }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get; set; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
