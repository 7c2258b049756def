// Stand-in for DOTween's static entry point and its update loop (the package is not available here): a hidden runner object advances every tween each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenRunner s_runner;

        /// <summary>
        /// A plain bool in this stub, whereas DOTween uses its AutoPlay enum to choose whether
        /// tweeners, sequences or both start playing.
        /// </summary>
        public static bool defaultAutoPlay = true;
        public static bool defaultAutoKill = true;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float timeScale = 1f;

        // ---- registry and frame loop -----------------------------------------------------------

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureRunner();
            t.m_autoKill = defaultAutoKill;
            t.m_playing = defaultAutoPlay;
            if (!(t is Sequence)) t.m_ease = defaultEaseType;
            s_tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => s_tweens.Remove(t);

        // The runner goes with Engine.Reset; a new one starts with no tweens from the old world.
        static void EnsureRunner()
        {
            if (s_runner != null) return;
            s_tweens.Clear();
            var savedPrefab = Engine.s_prefabBuild; var savedScene = Engine.s_buildScene; int savedDefer = Engine.s_defer;
            Engine.s_prefabBuild = null; Engine.s_buildScene = null; Engine.s_defer = 0;
            try
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<DOTweenRunner>();
            }
            finally { Engine.s_prefabBuild = savedPrefab; Engine.s_buildScene = savedScene; Engine.s_defer = savedDefer; }
        }

        internal static void Update(float scaledDelta, float unscaledDelta)
        {
            foreach (var t in s_tweens.ToArray())
            {
                if (!t.m_active || !t.m_playing || t.m_parent != null) continue;
                float dt = (t.m_unscaled ? unscaledDelta : scaledDelta) * t.timeScale * timeScale;
                Engine.Guard(() => t.Advance(dt));
            }
        }

        static bool Matches(Tween t, object targetOrId) => targetOrId == null || Equals(t.id, targetOrId) || Equals(t.target, targetOrId);
        static List<Tween> Find(object targetOrId)
        {
            var list = new List<Tween>();
            foreach (var t in s_tweens) if (t.m_active && t.m_parent == null && Matches(t, targetOrId)) list.Add(t);
            return list;
        }
        static int ForEach(object targetOrId, Action<Tween> action)
        {
            var list = Find(targetOrId);
            foreach (var t in list) action(t);
            return list.Count;
        }

        // ---- creation --------------------------------------------------------------------------

        public static Sequence Sequence() => Add(new Sequence());

        internal static TweenerCore<T> Make<T>(Func<Action<int, float>> setup, float duration, object target = null)
        {
            var t = Add(new TweenerCore<T>(duration, setup));
            t.target = target;
            return t;
        }
        internal static TweenerCore<T> Lerp<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target = null) =>
            Make<T>(() => { T start = getter(); return (loop, f) => setter(lerp(start, endValue, f)); }, duration, target);

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Lerp(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Lerp(getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * (double)f));

        // ---- control by id or target -----------------------------------------------------------

        public static int Kill(object targetOrId, bool complete = false) => targetOrId == null ? 0 : ForEach(targetOrId, t => t.Kill(complete));
        public static int KillAll(bool complete = false) => ForEach(null, t => t.Kill(complete));
        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude) =>
            ForEach(null, t => { foreach (var x in idsOrTargetsToExclude) if (Matches(t, x)) return; t.Kill(complete); });
        public static int Pause(object targetOrId) => ForEach(targetOrId, t => t.DoPause());
        public static int Play(object targetOrId) => ForEach(targetOrId, t => t.DoPlay());
        public static int PlayForward(object targetOrId) => ForEach(targetOrId, t => t.PlayForward());
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f) => ForEach(targetOrId, t => t.Restart(includeDelay, changeDelayTo));

        /// <summary>
        /// Does nothing in this stub; DOTween sets the number of tweeners and sequences it
        /// preallocates.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
    }

    // Hidden object that advances the tweens once per frame.
    sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
    }
}
