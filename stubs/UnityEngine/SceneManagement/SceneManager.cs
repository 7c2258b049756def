// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode); scenes are C# builders the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        static int s_nextHandle;
        public readonly int handle = ++s_nextHandle;
        public string name;
        public int buildIndex = -1;
        public bool isLoaded;
        public bool placeholder;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_data;
        internal Scene(SceneData data) { m_data = data; }

        public string name => m_data?.name;
        public int buildIndex => m_data?.buildIndex ?? -1;
        public int handle => m_data?.handle ?? 0;
        public bool isLoaded => m_data != null && m_data.isLoaded;
        public GameObject[] GetRootGameObjects() => m_data == null ? new GameObject[0] : m_data.roots.ToArray();

        public static bool operator ==(Scene a, Scene b) => a.m_data == b.m_data;
        public static bool operator !=(Scene a, Scene b) => a.m_data != b.m_data;
        public bool Equals(Scene other) => m_data == other.m_data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<string> s_buildOrder = new List<string>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<Action> s_pending = new List<Action>();
        static SceneData s_active;
        static SceneData s_dontDestroy = NewDontDestroy();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // Host-facing: loading the scene named `name` runs `build`, whose new objects land in that scene
        // with Awake/OnEnable held until build returns.
        public static void Register(string name, Action build)
        {
            if (!s_builders.ContainsKey(name)) s_buildOrder.Add(name);
            s_builders[name] = build;
        }

        public static Scene GetActiveScene() => new Scene(s_active);
        public static Scene GetSceneByName(string name)
        {
            name = Short(name);
            foreach (var sd in s_loaded) if (sd.name == name) return new Scene(sd);
            return default;
        }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (var sd in s_loaded) if (sd.buildIndex == buildIndex) return new Scene(sd);
            return default;
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.m_data == null || !scene.m_data.isLoaded || !s_loaded.Contains(scene.m_data)) return false;
            SetActive(scene.m_data);
            return true;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            // Outside a frame the scene builds before this call returns, while Unity always
            // finishes LoadScene on the next frame.
            if (Engine.s_inFrame) s_pending.Add(() => LoadNow(sceneName, mode));
            else LoadNow(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            var op = new AsyncOperation();
            int frames = 0;
            op.m_step = o =>
            {
                frames++;
                // Progress rises by 0.45 per step, so it reaches 0.9 on the second step, and the
                // load runs on the third step if activation is allowed. Unity's progress follows
                // the real loading.
                if (o.progress < 0.9f) { o.progress = Math.Min(0.9f, frames * 0.45f); return false; }
                if (!o.allowSceneActivation) return false;
                LoadNow(sceneName, mode);
                return true;
            };
            Engine.AddAsync(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var sd = scene.m_data;
            // Even the only loaded scene is accepted here and leaves no active scene once
            // unloaded, while Unity refuses to unload the last loaded scene.
            if (sd == null || !s_loaded.Contains(sd)) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            op.m_step = o => { Unload(sd); return true; };
            Engine.AddAsync(op);
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) => UnloadScene(GetSceneByName(sceneName));
        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(Scene scene)
        {
            if (scene.m_data == null || !s_loaded.Contains(scene.m_data)) return false;
            Unload(scene.m_data);
            return true;
        }

        // ---- engine side ---------------------------------------------------------------------

        static string Short(string name) => name == null ? null : Path.GetFileNameWithoutExtension(name);

        static bool Known(string name)
        {
            if (name != null && s_builders.ContainsKey(Short(name))) return true;
            Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        static SceneData NewDontDestroy() => new SceneData { name = "DontDestroyOnLoad", isLoaded = true };

        internal static IEnumerable<SceneData> AllScenes()
        {
            foreach (var sd in s_loaded.ToArray()) yield return sd;
            yield return s_dontDestroy;
        }

        internal static SceneData ActiveOrUntitled()
        {
            if (s_active == null)
            {
                var sd = new SceneData { name = "Untitled", isLoaded = true, placeholder = true };
                s_loaded.Add(sd);
                SetActive(sd);
            }
            return s_active;
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            if (root.m_scene == s_dontDestroy || root.m_asset) return;
            root.m_scene?.roots.Remove(root);
            root.m_scene = s_dontDestroy;
            s_dontDestroy.roots.Add(root);
        }

        internal static void RunPending()
        {
            var list = s_pending.ToArray();
            s_pending.Clear();
            foreach (var a in list) a();
        }

        static void SetActive(SceneData sd)
        {
            if (s_active == sd) return;
            var old = s_active;
            s_active = sd;
            var h = activeSceneChanged;
            if (h != null) Engine.Guard(() => h(new Scene(old), new Scene(sd)));
        }

        static void LoadNow(string sceneName, LoadSceneMode mode)
        {
            string name = Short(sceneName);
            if (mode == LoadSceneMode.Single)
                foreach (var old in s_loaded.ToArray()) Unload(old, false);
            // The build index is the position of the name in registration order, not in Unity's
            // build settings list.
            var sd = new SceneData { name = name, buildIndex = s_buildOrder.IndexOf(name), isLoaded = true };
            s_loaded.Add(sd);
            if (mode == LoadSceneMode.Single || s_active == null || s_active.placeholder) SetActive(sd);
            if (mode == LoadSceneMode.Single) Time.s_levelLoadTime = Time.s_time;
            var savedScene = Engine.s_buildScene;
            Engine.s_buildScene = sd;
            Engine.s_defer++;
            try { Engine.Guard(s_builders[name]); }
            finally { Engine.s_defer--; Engine.s_buildScene = savedScene; }
            Engine.AwakeDeferred(sd.roots.ToArray());
            var h = sceneLoaded;
            if (h != null) Engine.Guard(() => h(new Scene(sd), mode));
        }

        static void Unload(SceneData sd, bool pickActive = true)
        {
            foreach (var root in sd.roots.ToArray()) Engine.DestroyNow(root);
            sd.roots.Clear();
            sd.isLoaded = false;
            s_loaded.Remove(sd);
            if (s_active == sd)
            {
                if (pickActive && s_loaded.Count > 0) SetActive(s_loaded[0]);
                else s_active = null;
            }
            var h = sceneUnloaded;
            if (h != null) Engine.Guard(() => h(new Scene(sd)));
        }

        internal static void ResetState()
        {
            s_loaded.Clear();
            s_pending.Clear();
            s_active = null;
            s_dontDestroy = NewDontDestroy();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
