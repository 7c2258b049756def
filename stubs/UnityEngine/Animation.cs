// Stand-in for UnityEngine's Animator, Animation, AnimationClip and state machine behaviours (engine not available here): states play on the frame clock and fire their clip's events by SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public AnimationEvent() { }

        /// <summary>
        /// Only the first set parameter is sent, in the order object, string, int, float, so a zero
        /// number sends no argument; Unity passes the one that matches the receiving method's
        /// parameter type, or the AnimationEvent itself.
        /// </summary>
        internal object Parameter =>
            (object)objectReferenceParameter ?? stringParameter ?? (intParameter != 0 ? intParameter : floatParameter != 0f ? (object)floatParameter : null);
    }

    public sealed class AnimationClip : Object
    {
        List<AnimationEvent> m_events = new List<AnimationEvent>();
        public AnimationClip() { }
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// PingPong counts as looping but plays forward only, here and in the legacy Animation
        /// below; Unity plays such clips back and forth.
        /// </summary>
        public bool isLooping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); m_events.Sort((a, b) => a.time.CompareTo(b.time)); }

        // Sends the events between two moments of one pass (from exclusive, to inclusive) to the object.
        internal void Fire(GameObject target, float from, float to)
        {
            // An event that no component handles passes silently; Unity logs an error for an
            // animation event with no receiver.
            foreach (var e in m_events.ToArray())
                if (e.time > from && e.time <= to && !string.IsNullOrEmpty(e.functionName))
                    target.SendMessage(e.functionName, e.Parameter, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public int shortNameHash { get; internal set; }
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public int tagHash { get; internal set; }
        public bool IsName(string name) => name == m_name || name == "Base Layer." + m_name || Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash;
    }

    public sealed class Animator : Behaviour, ITicked
    {
        // One state of the (single-layer) machine: its clip, where it goes when a non-looping clip ends, its behaviours.
        [Serializable]
        public sealed class State : IDeepCopied
        {
            public string name;
            public string tag = "";
            public AnimationClip clip;
            public string next;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

            public State Event(float time, string functionName, object parameter = null)
            {
                var e = new AnimationEvent { time = time, functionName = functionName };
                if (parameter is string s) e.stringParameter = s;
                else if (parameter is int i) e.intParameter = i;
                else if (parameter is float f) e.floatParameter = f;
                else if (parameter is Object o) e.objectReferenceParameter = o;
                clip.AddEvent(e);
                return this;
            }
            public State Behaviour(StateMachineBehaviour behaviour) { behaviours.Add(behaviour); return this; }
            public State Then(string nextState) { next = nextState; return this; }
        }

        [Serializable]
        sealed class Transition : IDeepCopied { public string parameter; public bool value = true; public string to; }

        List<State> m_states = new List<State>();
        List<Transition> m_transitions = new List<Transition>();
        Dictionary<string, object> m_params = new Dictionary<string, object>();
        RuntimeAnimatorController m_controller;
        State m_current;
        float m_time;
        bool m_entered;

        public Animator() { Ticker.Add(this); }

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                // With states added and no controller assigned, each read builds a new controller
                // from the states' clips; Unity gives null when none is assigned.
                if (m_controller != null || m_states.Count == 0) return m_controller;
                var clips = new List<AnimationClip>();
                foreach (var s in m_states) clips.Add(s.clip);
                return new RuntimeAnimatorController { name = name, animationClips = clips.ToArray() };
            }
            set => m_controller = value;
        }

        /// <summary>
        /// FNV-1a over the characters, so these hashes differ from the engine's.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        // ---- host-facing setup -----------------------------------------------------------------

        // Adds a state (the first one is the default state); a clip of that name and length is made when none is given.
        public State AddState(string stateName, float length = 1f, bool loop = false, AnimationClip clip = null)
        {
            var s = FindState(stateName);
            if (s == null) { s = new State { name = stateName }; m_states.Add(s); }
            s.clip = clip ?? s.clip ?? new AnimationClip { name = stateName };
            if (clip == null) { s.clip.length = length; s.clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once; }
            return s;
        }
        // Attaches an animation event: when the state has played `time` seconds, SendMessage(methodName) on this object.
        // A trigger (or a bool set to `value`) moves the machine to that state.
        public void AddTransition(string parameter, string toState, bool value = true) =>
            m_transitions.Add(new Transition { parameter = parameter, to = toState, value = value });

        State FindState(string stateName)
        {
            foreach (var s in m_states) if (s.name == stateName || "Base Layer." + s.name == stateName) return s;
            return null;
        }

        // ---- parameters ------------------------------------------------------------------------

        public void SetBool(string name, bool value) { m_params[name] = value; Follow(name, value); }
        public bool GetBool(string name) => m_params.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_params[name] = value;
        public void SetTrigger(string name) { m_params[name] = true; if (Follow(name, true)) m_params.Remove(name); }
        /// <summary>
        /// The first matching transition is taken at once, from whatever state is current and
        /// without blending; Unity takes transitions during its next update.
        /// </summary>
        bool Follow(string parameter, bool value)
        {
            foreach (var t in m_transitions)
                if (t.parameter == parameter && t.value == value) { Enter(FindState(t.to), 0f); return true; }
            return false;
        }

        // ---- playing ---------------------------------------------------------------------------

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(FindState(stateName), normalizedTime);
        void Play(State s, float normalizedTime)
        {
            if (s == null) return;
            if (s == m_current && float.IsNegativeInfinity(normalizedTime)) return;
            Enter(s, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * s.clip.length);
        }

        public void Rebind() { m_current = null; m_entered = false; m_time = 0f; m_params.Clear(); }

        void Enter(State s, float time)
        {
            if (s == null) return;
            if (m_current != null && m_entered) ForBehaviours(m_current, (b, info) => b.OnStateExit(this, info, 0));
            m_current = s;
            m_entered = true;
            m_time = time;
            m_fired = time > 0f ? time : -1f;
            // Enter behaviours run at once, inside Play, SetBool or SetTrigger; Unity switches
            // state and calls OnStateEnter during its next update.
            ForBehaviours(s, (b, info) => b.OnStateEnter(this, info, 0));
        }
        float m_fired = -1f;   // state time up to which events have fired (-1: none yet)

        void ForBehaviours(State s, Action<StateMachineBehaviour, AnimatorStateInfo> call)
        {
            var info = Info(s, s == m_current ? m_time : 0f);
            foreach (var b in s.behaviours.ToArray()) if (b) call(b, info);
        }

        AnimatorStateInfo Info(State s, float time)
        {
            float len = s.clip.length;
            return new AnimatorStateInfo
            {
                m_name = s.name, shortNameHash = StringToHash(s.name), fullPathHash = StringToHash("Base Layer." + s.name), tagHash = StringToHash(s.tag),
                length = len, speed = speed, loop = s.clip.isLooping, normalizedTime = len > 0f ? time / len : 1f
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_current == null ? default : Info(m_current, m_time);
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var l = new List<T>();
            foreach (var s in m_states) foreach (var b in s.behaviours) if (b is T t && !l.Contains(t)) l.Add(t);
            return l.ToArray();
        }

        // Advances the machine by deltaTime (the engine calls this each frame; scripts may too).
        public void Update(float deltaTime)
        {
            if (!m_entered) { if (m_states.Count == 0) return; Enter(m_states[0], 0f); }
            var s = m_current;
            float len = s.clip.length;
            float to = m_time + deltaTime * speed;
            if (s.clip.isLooping && len > 0f)
            {
                while (to >= len && m_current == s)
                {
                    s.clip.Fire(gameObject, m_fired, len);
                    to -= len; m_fired = -1f; m_time = 0f;
                }
                if (m_current != s) return;
                s.clip.Fire(gameObject, m_fired, to);
                // Looping time wraps back into one pass, so normalizedTime stays below 1; in Unity
                // its whole part counts the loops finished.
                m_fired = to; m_time = to;
            }
            else
            {
                s.clip.Fire(gameObject, m_fired, Math.Min(to, len));
                if (m_current != s) return;
                m_fired = Math.Min(to, len); m_time = to;
                if (to >= len && s.next != null) { Enter(FindState(s.next), 0f); return; }
            }
            ForBehaviours(s, (b, info) => b.OnStateUpdate(this, info, 0));
        }

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime) => Update(updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDeltaTime : deltaTime);
    }

    public sealed class AnimationState
    {
        internal AnimationClip m_clip;
        public string name { get; internal set; }
        public AnimationClip clip => m_clip;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length => m_clip != null ? m_clip.length : 0f;
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
    }

    // The legacy animation component: one clip plays at a time and fires its events.
    public sealed class Animation : Behaviour, ITicked, System.Collections.IEnumerable
    {
        List<AnimationState> m_states = new List<AnimationState>();
        AnimationState m_playing;
        float m_fired;

        public Animation() { Ticker.Add(this); }

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] => GetState(name);
        public System.Collections.IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();

        AnimationState GetState(string name)
        {
            foreach (var s in m_states) if (s.name == name) return s;
            if (clip != null && clip.name == name) return AddState(clip, name);
            return null;
        }
        AnimationState AddState(AnimationClip c, string name)
        {
            var s = new AnimationState { m_clip = c, name = name, wrapMode = c.wrapMode };
            m_states.Add(s);
            return s;
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
        public bool Play(string name, PlayMode mode)
        {
            var s = GetState(name);
            if (s == null) return false;
            if (m_playing != null) m_playing.enabled = false;
            m_playing = s;
            s.enabled = true;
            s.time = 0f;
            m_fired = -1f;
            return true;
        }
        public void Stop() { if (m_playing != null) { m_playing.enabled = false; m_playing.time = 0f; } m_playing = null; }

        void ITicked.Tick(float deltaTime, float unscaledDeltaTime)
        {
            var s = m_playing;
            if (s == null) return;
            float len = s.length;
            float to = s.time + deltaTime * s.speed;
            bool loop = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || (s.wrapMode == WrapMode.Default && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong));
            if (loop && len > 0f)
            {
                while (to >= len && m_playing == s) { s.clip.Fire(gameObject, m_fired, len); to -= len; m_fired = -1f; }
                if (m_playing != s) return;
                s.clip.Fire(gameObject, m_fired, to);
                m_fired = to; s.time = to;
                return;
            }
            s.clip.Fire(gameObject, m_fired, Math.Min(to, len));
            if (m_playing != s) return;
            m_fired = to; s.time = to;
            if (to >= len && s.wrapMode != WrapMode.ClampForever) Stop();
        }
    }
}
