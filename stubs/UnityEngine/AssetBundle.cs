// Stand-in for UnityEngine's AssetBundle (engine not available here): a bundle's bytes are read as a zip archive whose entries are its assets (TextAssets).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();

        public static AssetBundle LoadFromMemory(byte[] binary) => LoadFromMemory(binary, 0);
        /// <summary>
        /// The crc is ignored here, whereas Unity checks the data against a nonzero crc and fails
        /// the load on a mismatch.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            if (binary == null) return null;
            try
            {
                var b = new AssetBundle { name = "bundle" };
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using var s = e.Open();
                        var ms = new MemoryStream();
                        s.CopyTo(ms);
                        b.m_assets[e.FullName] = new TextAsset(ms.ToArray()) { name = Path.GetFileNameWithoutExtension(e.Name) };
                    }
                s_loaded.Add(b);
                return b;
            }
            catch (InvalidDataException) { Debug.LogError("AssetBundle: the data is not a bundle."); return null; }
        }

        public string[] GetAllAssetNames() { var l = new List<string>(m_assets.Keys); return l.ToArray(); }

        Object Find(string name)
        {
            if (m_assets.TryGetValue(name, out var o)) return o;
            foreach (var kv in m_assets)
                if (Path.GetFileNameWithoutExtension(kv.Key).Equals(name, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(kv.Key).Equals(name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }
        public T LoadAsset<T>(string name) where T : Object => Find(name) as T;
        /// <summary>
        /// The flag is ignored here, whereas with true Unity also destroys the objects loaded from
        /// the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => s_loaded.Remove(this);
    }
}
