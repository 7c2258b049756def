// Stand-in for the Unity player loop: the host drives frames, lifecycle calls, coroutines and Invoke timers here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase { None, Start, Fixed, Update, Late, EndOfFrame }

        class InvokeEntry { public MonoBehaviour mb; public string name; public double at; public float repeat; public bool cancelled; }

        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static bool s_sortDirty;
        static readonly List<ScriptableObject> s_scriptables = new List<ScriptableObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> s_asyncOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, int> s_order = new Dictionary<Type, int>();
        static double s_fixedAccum;

        internal static bool s_inFrame;
        internal static Phase s_phase;
        internal static int s_defer;                 // > 0: Awake/OnEnable wait (scene or prefab being built)
        internal static SceneData s_buildScene;      // new objects land here while a scene is built
        internal static List<GameObject> s_prefabBuild; // non-null: new objects are prefab assets (no scene)

        // ---- host-facing -------------------------------------------------------------------

        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
        public static bool QuitRequested { get; internal set; }

        public static void SetPersistentDataPath(string path) => Application.s_persistentDataPath = path;

        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) => Resources.RegisterPrefab(resourcesPath, build);

        // An immediate-mode button has no object: the one drawn with this label in the next frame's OnGUI is pressed.
        static string s_guiPress;
        internal static bool GUIPressed(string label)
        {
            if (label == null || label != s_guiPress) return false;
            s_guiPress = null;
            return true;
        }

        // The immediate-mode labels drawn in the last frame's OnGUI.
        internal static readonly List<string> s_guiLabels = new List<string>();
        public static IReadOnlyList<string> GUILabels => s_guiLabels;

        public static bool PressGUIButton(string label, float deltaTime)
        {
            s_guiPress = label;
            Frame(deltaTime);
            bool pressed = s_guiPress == null;
            s_guiPress = null;
            return pressed;
        }

        public static void SendPause(bool paused)
        {
            foreach (var mb in Snapshot())
                if (mb.m_awoken && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) CallLife(mb, "OnApplicationPause", paused);
        }

        // Forget every object, scene, coroutine and cached asset; time back to 0.
        public static void Reset()
        {
            foreach (var root in Roots()) MarkDestroyed(root);
            foreach (var mb in s_behaviours) mb.m_destroyed = true;
            foreach (var so in s_scriptables) so.m_destroyed = true;
            s_behaviours.Clear(); s_scriptables.Clear(); s_coroutines.Clear(); s_invokes.Clear();
            s_destroyQueue.Clear(); s_asyncOps.Clear();
            s_inFrame = false; s_phase = Phase.None; s_defer = 0; s_buildScene = null; s_prefabBuild = null;
            s_fixedAccum = 0; QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.ResetState();
            Resources.ResetCache();
            PlayerPrefs.ResetCache();
            Debug.ResetState();
            Application.ResetState();
        }

        // One frame of the player loop.
        public static void Frame(float deltaTime)
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Frame called inside a frame.");
            s_inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                SceneManager.RunPending();
                foreach (var op in s_asyncOps.ToArray())
                {
                    bool done = false;
                    Guard(() => done = op.m_step(op));
                    if (done) { s_asyncOps.Remove(op); op.Complete(); }
                }
                RunStarts();
                s_fixedAccum += Time.s_deltaTime;
                // At most ten fixed steps run per frame, and any time left over stays in
                // s_fixedAccum for later frames; Unity bounds catch-up with Time.maximumDeltaTime
                // rather than a step count. For example, with fixedDeltaTime 0.02 and frames of
                // 1/30 s, the first frame leaves 0.0333 in the accumulator, runs one step and
                // keeps 0.0133. The next frame brings it to 0.0467, runs two steps and keeps
                // 0.0067. The 1e-6 slack lets a sum that falls just short through float rounding
                // still count as a full step.
                for (int steps = 0; s_fixedAccum >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f && steps < 10; steps++)
                {
                    s_fixedAccum -= Time.fixedDeltaTime;
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_inFixed = true;
                    s_phase = Phase.Fixed;
                    try { RunAll("FixedUpdate"); RunCoroutines(); }
                    finally { Time.s_inFixed = false; }
                }
                s_phase = Phase.Update;
                RunAll("Update");
                RunCoroutines();
                RunInvokes();
                s_phase = Phase.Late;
                RunAll("LateUpdate");
                s_guiLabels.Clear();
                // OnGUI runs once per frame here, right after LateUpdate, whereas Unity calls it
                // once per GUI event, which is several times a frame. s_guiLabels is cleared just
                // before, so it holds only this frame's labels.
                RunAll("OnGUI");
                s_phase = Phase.EndOfFrame;
                RunCoroutines();
                RunDestroys();
            }
            finally { s_inFrame = false; s_phase = Phase.None; }
        }

        // Frames of deltaTime until that much unscaled time has passed.
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            double end = Time.s_unscaledTime + seconds - 1e-6;
            while (Time.s_unscaledTime < end && !QuitRequested) Frame(deltaTime);
        }

        // ---- lifecycle -----------------------------------------------------------------------

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argCount) { m = mi; break; }
            s_methods[key] = m;
            return m;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object CallLife(Object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            return m == null ? null : Invoke(target, m, null);
        }
        static void CallLife(Object target, string name, bool arg)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m != null && m.GetParameters()[0].ParameterType == typeof(bool)) Invoke(target, m, new object[] { arg });
        }

        static object[] Args(MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return null;
            var t = ps[0].ParameterType;
            return new[] { value ?? (t.IsValueType ? Activator.CreateInstance(t) : null) };
        }
        static MethodInfo FindByName(Type t, string name, bool preferArg) =>
            preferArg ? FindMethod(t, name, 1) ?? FindMethod(t, name, 0) : FindMethod(t, name, 0) ?? FindMethod(t, name, 1);

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return true;
            bool any = false;
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                var m = FindByName(c.GetType(), name, value != null);
                if (m == null) continue;
                any = true;
                Invoke(c, m, Args(m, value));
            }
            return any;
        }

        internal static int ExecutionOrder(Type t)
        {
            if (!s_order.TryGetValue(t, out int o))
                s_order[t] = o = (t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order) ?? 0;
            return o;
        }

        internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); s_sortDirty = true; }
        internal static void Register(ScriptableObject so)
        {
            s_scriptables.Add(so);
            CallLife(so, "Awake");
            if (!so.m_destroyed) CallLife(so, "OnEnable");
        }

        static MonoBehaviour[] Snapshot()
        {
            if (s_sortDirty)
            {
                // Behaviours with equal execution order are ordered by m_id, so they run in
                // creation order. Unity gives no such guarantee. AwakeDeferred uses the same
                // ordering.
                s_behaviours.Sort((a, b) => { int c = ExecutionOrder(a.GetType()).CompareTo(ExecutionOrder(b.GetType())); return c != 0 ? c : a.m_id.CompareTo(b.m_id); });
                s_sortDirty = false;
            }
            return s_behaviours.ToArray();
        }

        // Brings one component's Awake/OnEnable/OnDisable in line with its active and enabled state.
        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_destroyed) return;
            bool act = mb.m_gameObject.activeInHierarchy;
            if (act && !mb.m_awoken)
            {
                if (s_defer > 0) return;
                mb.m_awoken = true;
                CallLife(mb, "Awake");
                if (mb.m_destroyed) return;
                act = mb.m_gameObject.activeInHierarchy;
            }
            bool want = act && mb.m_awoken && mb.m_enabled;
            if (want && !mb.m_enableCalled) { mb.m_enableCalled = true; CallLife(mb, "OnEnable"); }
            else if (!want && mb.m_enableCalled) { mb.m_enableCalled = false; CallLife(mb, "OnDisable"); }
            if (!mb.m_gameObject.activeInHierarchy) StopCoroutines(mb, _ => true);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray()) Refresh(c);
            foreach (var ch in go.m_transform.m_children.ToArray()) RefreshTree(ch.m_gameObject);
        }

        // Awake (and OnEnable) for every active component of a freshly built hierarchy, by execution order then creation.
        internal static void AwakeDeferred(IEnumerable<GameObject> roots)
        {
            var list = new List<Component>();
            void Walk(GameObject g) { list.AddRange(g.m_components); foreach (var ch in g.m_transform.m_children) Walk(ch.m_gameObject); }
            foreach (var r in roots) Walk(r);
            list.RemoveAll(c => !(c is MonoBehaviour));
            list.Sort((a, b) => { int c = ExecutionOrder(a.GetType()).CompareTo(ExecutionOrder(b.GetType())); return c != 0 ? c : a.m_id.CompareTo(b.m_id); });
            foreach (var c in list) Refresh(c);
        }

        internal static void PlaceNew(GameObject go)
        {
            if (s_prefabBuild != null) { s_prefabBuild.Add(go); return; }
            var sd = s_buildScene ?? SceneManager.ActiveOrUntitled();
            go.m_scene = sd;
            sd.roots.Add(go);
        }

        // Runs build with new objects kept out of every scene; returns the built root as a prefab asset.
        internal static GameObject BuildPrefab(Func<GameObject> build)
        {
            var saved = s_prefabBuild;
            s_prefabBuild = new List<GameObject>();
            s_defer++;
            GameObject root = null;
            try { Guard(() => root = build()); }
            finally
            {
                s_defer--;
                foreach (var g in s_prefabBuild) if (g.m_transform.m_parent == null) g.m_asset = true;
                s_prefabBuild = saved;
            }
            return root;
        }

        static void RunStarts()
        {
            s_phase = Phase.Start;
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var mb in Snapshot())
                {
                    if (mb.m_started || !mb.m_enableCalled || mb.m_destroyed) continue;
                    mb.m_started = true;
                    any = true;
                    if (CallLife(mb, "Start") is IEnumerator e && mb.m_gameObject.activeInHierarchy) StartCoroutine(mb, e, "Start");
                }
                if (!any) break;
            }
        }

        static void RunAll(string method)
        {
            foreach (var mb in Snapshot())
                if (mb.m_started && mb.m_enableCalled && !mb.m_destroyed && FindMethod(mb.GetType(), method, 0) != null) CallLife(mb, method);
        }

        // ---- coroutines ----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{(mb is null ? "" : mb.name)}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = mb, m_routine = routine, m_method = method };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object value)
        {
            var m = FindByName(mb.GetType(), name, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{name}' couldn't be started!");
                return null;
            }
            return Invoke(mb, m, Args(m, value)) as IEnumerator;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (var co in s_coroutines) if (co.m_owner == (object)mb && !co.m_done && match(co)) co.m_done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                if (co.m_stack.Count == 0) { Finish(co); return; }
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_done) return;
                if (!moved) { co.m_stack.Pop(); continue; }
                object y = top.Current;
                int next = Time.frameCount + 1;
                switch (y)
                {
                    case WaitForSeconds w:
                        co.m_wait = Coroutine.Wait.Time; co.m_wakeFrame = next; co.m_wakeTime = Time.s_time + w.m_Seconds; return;
                    case WaitForEndOfFrame _:
                        co.m_wait = Coroutine.Wait.EndOfFrame;
                        co.m_wakeFrame = s_inFrame && s_phase < Phase.EndOfFrame ? Time.frameCount : next; return;
                    case WaitForFixedUpdate _:
                        co.m_wait = Coroutine.Wait.Fixed;
                        co.m_wakeFrame = s_inFrame && s_phase < Phase.Fixed ? Time.frameCount : next; return;
                    case Coroutine c:
                        if (c.m_done) continue;
                        co.m_wait = Coroutine.Wait.Routine; co.m_waitOn = c; return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.m_wait = Coroutine.Wait.Async; co.m_waitOn = op; return;
                    case IEnumerator e:
                        co.m_stack.Push(e); continue;
                    default:
                        co.m_wait = Coroutine.Wait.Frame; co.m_wakeFrame = next; return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            foreach (var w in s_coroutines.ToArray())
                if (!w.m_done && w.m_wait == Coroutine.Wait.Routine && w.m_waitOn == co && OwnerOk(w)) Step(w);
        }

        static bool OwnerOk(Coroutine co) => co.m_owner && co.m_owner.m_gameObject.activeInHierarchy;

        static bool Ready(Coroutine co)
        {
            int f = Time.frameCount;
            switch (co.m_wait)
            {
                case Coroutine.Wait.Frame: return s_phase == Phase.Update && f >= co.m_wakeFrame;
                case Coroutine.Wait.Time: return s_phase == Phase.Update && f >= co.m_wakeFrame && Time.s_time + 1e-5 >= co.m_wakeTime;
                case Coroutine.Wait.EndOfFrame: return s_phase == Phase.EndOfFrame && f >= co.m_wakeFrame;
                case Coroutine.Wait.Fixed: return s_phase == Phase.Fixed && f >= co.m_wakeFrame;
                case Coroutine.Wait.Routine: return ((Coroutine)co.m_waitOn).m_done;
                default: return ((AsyncOperation)co.m_waitOn).isDone;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (!OwnerOk(co)) { co.m_done = true; continue; }
                if (Ready(co)) Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void AddAsync(AsyncOperation op) => s_asyncOps.Add(op);

        // ---- Invoke --------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) =>
            s_invokes.Add(new InvokeEntry { mb = mb, name = name, at = Time.s_time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in s_invokes) if (e.mb == (object)mb && (name == null || e.name == name)) e.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (var e in s_invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (!e.mb) { e.cancelled = true; continue; }
                if (Time.s_time + 1e-5 < e.at) continue;
                if (e.repeat > 0f) e.at += e.repeat;
                else if (e.repeat == 0f) e.at = Time.s_time;
                else e.cancelled = true;
                var m = FindMethod(e.mb.GetType(), e.name, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {e.mb.GetType().Name}.{e.name} couldn't be called.");
                else Invoke(e.mb, m, null);
            }
            s_invokes.RemoveAll(e => e.cancelled);
        }

        // ---- destruction ---------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t) =>
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.s_time + t : double.NegativeInfinity));

        static void RunDestroys()
        {
            var due = s_destroyQueue.FindAll(d => d.Value <= Time.s_time + 1e-5);
            s_destroyQueue.RemoveAll(d => d.Value <= Time.s_time + 1e-5);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_destroyed) return;
            switch (o)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    CallLife(so, "OnDisable");
                    CallLife(so, "OnDestroy");
                    so.m_destroyed = true;
                    s_scriptables.Remove(so);
                    break;
                default: o.m_destroyed = true; break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_enableCalled) { mb.m_enableCalled = false; CallLife(mb, "OnDisable"); }
                if (mb.m_awoken) CallLife(mb, "OnDestroy");
                Forget(mb);
            }
            c.m_destroyed = true;
            c.m_gameObject.m_components.Remove(c);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, _ => true);
            CancelInvoke(mb, null);
            s_behaviours.Remove(mb);
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            void Walk(GameObject g) { all.Add(g); foreach (var ch in g.m_transform.m_children) Walk(ch.m_gameObject); }
            Walk(go);
            foreach (var g in all)
                foreach (var c in g.m_components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_enableCalled && !mb.m_destroyed) { mb.m_enableCalled = false; CallLife(mb, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.m_components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) CallLife(mb, "OnDestroy");
            var t = go.m_transform;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else go.m_scene?.roots.Remove(go);
            foreach (var g in all)
            {
                g.m_destroyed = true;
                foreach (var c in g.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb) Forget(mb);
                }
            }
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var c in go.m_components) c.m_destroyed = true;
            foreach (var ch in go.m_transform.m_children) MarkDestroyed(ch.m_gameObject);
        }

        // ---- lookup --------------------------------------------------------------------------

        internal static List<GameObject> Roots()
        {
            var list = new List<GameObject>();
            foreach (var sd in SceneManager.AllScenes()) list.AddRange(sd.roots);
            return list;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (type.IsAssignableFrom(typeof(ScriptableObject)) || typeof(ScriptableObject).IsAssignableFrom(type))
                foreach (var so in s_scriptables.ToArray()) if (!so.m_destroyed && type.IsInstanceOfType(so)) yield return so;
            var stack = new Stack<GameObject>();
            var roots = Roots();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.m_destroyed || (!includeInactive && !g.m_activeSelf)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_components.ToArray()) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
                var ch = g.m_transform.m_children;
                for (int i = ch.Count - 1; i >= 0; i--) stack.Push(ch[i].m_gameObject);
            }
        }
    }
}
