// Stand-in for UnityEngine's Resources and TextAsset (engine not available here): files under every */Resources/ folder of the repo, plus prefabs the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static string s_root;
        static List<string> s_folders;

        // The folder holding Game.csproj, found by walking up from the program's folder.
        internal static string RepoRoot
        {
            get
            {
                if (s_root != null) return s_root;
                foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return s_root = d.FullName;
                return s_root = Directory.GetCurrentDirectory();
            }
        }

        static List<string> Folders
        {
            get
            {
                if (s_folders != null) return s_folders;
                s_folders = new List<string>();
                void Walk(string dir)
                {
                    foreach (var sub in Directory.GetDirectories(dir))
                    {
                        string n = Path.GetFileName(sub);
                        if (n == "bin" || n == "obj" || n.StartsWith(".") || n == "node_modules") continue;
                        if (n == "Resources") s_folders.Add(sub);
                        Walk(sub);
                    }
                }
                Walk(RepoRoot);
                s_folders.Sort(StringComparer.Ordinal);
                return s_folders;
            }
        }

        internal static void RegisterPrefab(string path, Func<GameObject> build)
        {
            s_prefabBuilders[Norm(path)] = build;
            s_prefabs.Remove(Norm(path));
        }

        internal static void ResetCache()
        {
            foreach (var go in s_prefabs.Values) if (go is object) Engine.MarkDestroyed(go);
            s_prefabs.Clear();
            s_loaded.Clear();
        }

        static string Norm(string path) => path.Replace('\\', '/').Trim('/');

        static GameObject Prefab(string path)
        {
            path = Norm(path);
            if (s_prefabs.TryGetValue(path, out var go) && go) return go;
            if (!s_prefabBuilders.TryGetValue(path, out var build)) return null;
            go = Engine.BuildPrefab(build);
            if (go != null)
            {
                if (string.IsNullOrEmpty(go.name) || go.name == "New Game Object") go.name = Path.GetFileName(path);
                s_prefabs[path] = go;
            }
            return go;
        }

        static Object Text(string path)
        {
            path = Norm(path);
            if (s_loaded.TryGetValue(path, out var o) && o) return o;
            foreach (var folder in Folders)
                foreach (var ext in s_textExtensions)
                {
                    string file = Path.Combine(folder, path + ext);
                    if (!File.Exists(file)) continue;
                    var ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                    s_loaded[path] = ta;
                    return ta;
                }
            return null;
        }

        static Object Pick(Object asset, Type type)
        {
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            return Pick(Prefab(path), systemTypeInstance) ?? Pick(Text(path), systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Norm(path ?? "");
            var names = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var p in s_prefabBuilders.Keys) if (dir.Length == 0 || p.StartsWith(dir + "/", StringComparison.OrdinalIgnoreCase)) names.Add(p);
            foreach (var folder in Folders)
            {
                string full = Path.Combine(folder, dir);
                if (!Directory.Exists(full)) continue;
                foreach (var file in Directory.GetFiles(full, "*", SearchOption.AllDirectories))
                {
                    if (Array.IndexOf(s_textExtensions, Path.GetExtension(file).ToLowerInvariant()) < 0) continue;
                    string rel = Path.GetRelativePath(folder, file).Replace('\\', '/');
                    names.Add(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                }
            }
            var list = new List<Object>();
            foreach (var n in names) { var o = Load(n, systemTypeInstance); if (o != null) list.Add(o); }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            // Completes at once without unloading anything, while Unity's operation frees unused
            // assets over later frames.
            op.Complete();
            return op;
        }
    }
}
