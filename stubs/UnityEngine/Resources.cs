// Stand-in for the Unity engine (UnityEngine): Resources, from assets the host registered, then files under <dataPath>/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Assets made from files, by file path, so one path always gives the same object.</summary>
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static Resources() { EngineHost.onReset += loaded.Clear; }

        static string root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        /// <summary>"A/B" finds a registered asset, else the file A/B.&lt;any extension&gt;; null when neither exists.</summary>
        public static Object Load(string path)
        {
            if (EngineHost.TryGetAsset(path, out var asset)) return asset;
            var dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(path);
            var file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
            return file == null ? null : LoadFile(file);
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>Every asset of type T in the files under the Resources folder, subfolders included.</summary>
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            var dir = Path.Combine(root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadFile).OfType<T>().ToArray();
        }

        static Object LoadFile(string file)
        {
            if (!loaded.TryGetValue(file, out var asset) || asset == null)
                loaded[file] = asset = AssetFactory.Make(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file));
            return asset;
        }

        /// <summary>Scene objects of the type, active or inactive; prefabs are not in the scene.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return EngineHost.SceneObjects().Where(type.IsInstanceOfType).ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Nothing to free: assets here are plain objects the garbage collector takes.</summary>
        public static void UnloadUnusedAssets() { }
    }
}
