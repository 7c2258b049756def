// Stand-in for the engine's own per-frame work on components (animators, particles, audio): a hidden runner object ticks them each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface ITicked { void Tick(float deltaTime, float unscaledDeltaTime); }

    internal static class Ticker
    {
        static readonly List<Component> s_items = new List<Component>();
        static TickerRunner s_runner;

        internal static void Add(Component c)
        {
            Ensure();
            s_items.Add(c);
        }

        // The runner goes with Engine.Reset; a new one starts with nothing from the old world.
        static void Ensure()
        {
            if (s_runner != null) return;
            s_items.Clear();
            var savedPrefab = Engine.s_prefabBuild; var savedScene = Engine.s_buildScene; int savedDefer = Engine.s_defer;
            Engine.s_prefabBuild = null; Engine.s_buildScene = null; Engine.s_defer = 0;
            try
            {
                var go = new GameObject("[Engine]");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<TickerRunner>();
            }
            finally { Engine.s_prefabBuild = savedPrefab; Engine.s_buildScene = savedScene; Engine.s_defer = savedDefer; }
        }

        internal static void Tick()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            s_items.RemoveAll(c => c.m_destroyed && c.m_gameObject != null);
            foreach (var c in s_items.ToArray())
            {
                if (c.m_destroyed || c.m_gameObject == null || !c.m_gameObject.activeInHierarchy) continue;
                if (c is Behaviour b && !b.enabled) continue;
                Engine.Guard(() => ((ITicked)c).Tick(dt, udt));
            }
        }
    }

    internal sealed class TickerRunner : MonoBehaviour
    {
        void Update() => Ticker.Tick();
    }
}
