// Stand-in for UnityEngine.Playables (Playable, ScriptPlayable, PlayableBehaviour, PlayableAsset, PlayableGraph, PlayableDirector) (engine not available here): graphs keep their playables and behaviours; the director keeps time and plays its asset's length.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }
    public interface IPropertyCollector { void AddFromName<T>(GameObject obj, string name) where T : Component; void AddFromName(string name); }

    public struct PropertyName
    {
        internal string m_name;
        public PropertyName(string name) { m_name = name; }
        public static implicit operator PropertyName(string name) => new PropertyName(name);
        public override string ToString() => m_name ?? "";
    }

    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;
        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null) { var o = resolver.GetReferenceValue(exposedName, out bool valid); if (valid) return o as T; }
            return defaultValue as T;
        }
    }

    public enum PlayState { Paused = 0, Playing = 1 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public struct FrameData
    {
    }

    // One node of a graph: its behaviour, inputs and their weights.
    internal sealed class PlayableNode
    {
        public PlayableBehaviour behaviour;
        public readonly List<Playable> inputs = new List<Playable>();
        public readonly List<float> weights = new List<float>();
        public PlayableGraph graph;
    }

    public struct Playable : IEquatable<Playable>
    {
        internal PlayableNode m_node;
        internal Playable(PlayableNode node) { m_node = node; }
        public static Playable Null => default;
        public static Playable Create(PlayableGraph graph, int inputCount = 0) => ScriptPlayable<NullBehaviour>.Create(graph, inputCount);
        public int GetInputCount() => m_node?.inputs.Count ?? 0;
        public void SetInputCount(int value) { while (m_node.inputs.Count < value) { m_node.inputs.Add(Null); m_node.weights.Add(0f); } while (m_node.inputs.Count > value) { m_node.inputs.RemoveAt(m_node.inputs.Count - 1); m_node.weights.RemoveAt(m_node.weights.Count - 1); } }
        public Playable GetInput(int inputPort) => m_node.inputs[inputPort];
        public float GetInputWeight(int inputIndex) => m_node.weights[inputIndex];
        /// <summary>
        /// sourceOutputIndex is ignored here, while Unity connects that output port of source.
        /// </summary>
        public void ConnectInput(int inputIndex, Playable source, int sourceOutputIndex, float weight = 0f) { if (GetInputCount() <= inputIndex) SetInputCount(inputIndex + 1); m_node.inputs[inputIndex] = source; m_node.weights[inputIndex] = weight; }
        public bool Equals(Playable other) => m_node == other.m_node;
        public override bool Equals(object obj) => obj is Playable p && Equals(p);
        public override int GetHashCode() => m_node?.GetHashCode() ?? 0;
    }

    internal sealed class NullBehaviour : PlayableBehaviour { }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        internal PlayableNode m_node;
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => Create(graph, null, inputCount);
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            // The behaviour is a copy of the template, as Unity clones it.
            var b = template != null ? (T)(template as PlayableBehaviour)?.CloneBehaviour() ?? template : new T();
            var node = new PlayableNode { behaviour = b as PlayableBehaviour, graph = graph };
            var p = new ScriptPlayable<T> { m_node = node };
            new Playable(node).SetInputCount(inputCount);
            (b as PlayableBehaviour)?.OnPlayableCreate(p);
            return p;
        }
        public T GetBehaviour() => m_node?.behaviour as T;
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable(p.m_node);
        public static explicit operator ScriptPlayable<T>(Playable p) => new ScriptPlayable<T> { m_node = p.m_node };
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
        public virtual object Clone() => MemberwiseClone();
        internal object CloneBehaviour() => Clone();
    }

    public struct PlayableGraph
    {
        internal IExposedPropertyTable m_resolver;
        public static PlayableGraph Create() => new PlayableGraph();
        public IExposedPropertyTable GetResolver() => m_resolver;
    }

    public interface IPlayableAsset
    {
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        /// <summary>
        /// Defaults to one second here, while Unity's default is PlayableBinding.DefaultDuration,
        /// which is positive infinity.
        /// </summary>
        public virtual double duration => 1d;
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    // Keeps time over its asset's duration; references set on it resolve exposed references.
    public sealed class PlayableDirector : Behaviour, IExposedPropertyTable, ITicked
    {
        readonly Dictionary<string, Object> m_references = new Dictionary<string, Object>();
        readonly Dictionary<Object, Object> m_bindings = new Dictionary<Object, Object>();

        public PlayableDirector() { Ticker.Add(this); }

        public PlayableAsset playableAsset { get; set; }
        /// <summary>
        /// This stub has no Play method, and only Stop assigns state, so it stays Paused and Tick
        /// returns at once. Unity's Play sets the state to Playing.
        /// </summary>
        public PlayState state { get; private set; } = PlayState.Paused;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;
        public PlayableGraph playableGraph => new PlayableGraph { m_resolver = this };
        public event Action<PlayableDirector> stopped;

        public void Stop() { state = PlayState.Paused; time = initialTime; stopped?.Invoke(this); }
        public Object GetReferenceValue(PropertyName id, out bool idValid) { idValid = m_references.TryGetValue(id.ToString(), out var v); return v; }
        public void SetReferenceValue(PropertyName id, Object value) => m_references[id.ToString()] = value;

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
            // DSPClock advances by unscaled delta time here, while Unity follows the audio DSP
            // clock.
            time += timeUpdateMode == DirectorUpdateMode.GameTime ? deltaTime : unscaledDeltaTime;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop && duration > 0d) time %= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
            else Stop();
        }
    }
}
