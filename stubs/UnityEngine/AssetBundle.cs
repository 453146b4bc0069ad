// Stand-in for the Unity engine (UnityEngine): AssetBundle read from a zip whose entries are assets by name.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static AssetBundle FromBytes(byte[] zip)
        {
            var bundle = new AssetBundle();
            try
            {
                using (var archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
                    foreach (var entry in archive.Entries.Where(e => e.Name != ""))
                        using (var s = entry.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            bundle.entries[entry.FullName] = m.ToArray();
                        }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The AssetBundle can't be loaded because it is not a valid zip");
                return null;
            }
            return bundle;
        }

        /// <summary>The entry "name.&lt;ext&gt;" (or "name") made into an asset as Resources would; null when there is none.</summary>
        public Object Load(string name)
        {
            if (loaded.TryGetValue(name, out var asset)) return asset;
            var key = entries.Keys.OrderBy(k => k, System.StringComparer.Ordinal)
                .FirstOrDefault(k => k == name || Path.ChangeExtension(k, null) == name);
            if (key == null) return null;
            return loaded[name] = AssetFactory.Make(Path.GetFileNameWithoutExtension(key), Path.GetExtension(key), entries[key]);
        }

        /// <summary>Frees the bundle (it then equals null); with true, the assets loaded from it too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var asset in loaded.Values) asset.destroyed = true;
            entries.Clear();
            destroyed = true;
        }
    }
}
