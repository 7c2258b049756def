// Stand-in for UnityEngine.Playables (Playable, ScriptPlayable, PlayableBehaviour, PlayableAsset, PlayableGraph, PlayableDirector) (engine not available here): graphs keep their playables and behaviours; the director keeps time and plays its asset's length.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
        void SetReferenceValue(PropertyName id, Object value);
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
        public float deltaTime { get; internal set; }
        public float weight { get; internal set; }
    }

    // One node of a graph: its behaviour, inputs and their weights.
    internal sealed class PlayableNode
    {
        public PlayableBehaviour behaviour;
        public readonly List<Playable> inputs = new List<Playable>();
        public readonly List<float> weights = new List<float>();
        public double time, duration = double.MaxValue;
        public PlayState state = PlayState.Playing;
        public PlayableGraph graph;
    }

    public struct Playable : IEquatable<Playable>
    {
        internal PlayableNode m_node;
        internal Playable(PlayableNode node) { m_node = node; }
        public static Playable Null => default;
        public static Playable Create(PlayableGraph graph, int inputCount = 0) => ScriptPlayable<NullBehaviour>.Create(graph, inputCount);
        public bool IsValid() => m_node != null;
        public int GetInputCount() => m_node?.inputs.Count ?? 0;
        public void SetInputCount(int value) { while (m_node.inputs.Count < value) { m_node.inputs.Add(Null); m_node.weights.Add(0f); } while (m_node.inputs.Count > value) { m_node.inputs.RemoveAt(m_node.inputs.Count - 1); m_node.weights.RemoveAt(m_node.weights.Count - 1); } }
        public Playable GetInput(int inputPort) => m_node.inputs[inputPort];
        public float GetInputWeight(int inputIndex) => m_node.weights[inputIndex];
        public void ConnectInput(int inputIndex, Playable source, int sourceOutputIndex, float weight = 0f) { if (GetInputCount() <= inputIndex) SetInputCount(inputIndex + 1); m_node.inputs[inputIndex] = source; m_node.weights[inputIndex] = weight; }
        public void Play() { if (m_node != null) m_node.state = PlayState.Playing; }
        public void Pause() { if (m_node != null) m_node.state = PlayState.Paused; }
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
        public bool IsValid() => m_node != null;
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
        public static PlayableGraph Create(string name) => new PlayableGraph();
        public IExposedPropertyTable GetResolver() => m_resolver;
        public bool IsValid() => true;
        public void Play() { }
        public void Stop() { }
        public void Destroy() { }
        public void Evaluate(float deltaTime = 0f) { }
    }

    public interface IPlayableAsset
    {
        double duration { get; }
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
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
        public PlayState state { get; private set; } = PlayState.Paused;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; } = true;
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;
        public PlayableGraph playableGraph => new PlayableGraph { m_resolver = this };
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public void Play() { state = PlayState.Playing; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; time = initialTime; Play(); }
        public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
        public void Resume() => state = PlayState.Playing;
        public void Stop() { state = PlayState.Paused; time = initialTime; stopped?.Invoke(this); }
        public void Evaluate() { }
        public Object GetReferenceValue(PropertyName id, out bool idValid) { idValid = m_references.TryGetValue(id.ToString(), out var v); return v; }
        public void SetReferenceValue(PropertyName id, Object value) => m_references[id.ToString()] = value;

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            if (state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
            time += timeUpdateMode == DirectorUpdateMode.GameTime ? deltaTime : unscaledDeltaTime;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop && duration > 0d) time %= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
            else Stop();
        }
    }
}
