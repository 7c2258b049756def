// Stand-in for PlayMaker's state machine (Fsm, FsmState, FsmStateAction, FsmEvent, FsmTransition) (the package is not available here): states run their actions and move on events.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public sealed class FsmEvent : IDeepCopied
    {
        public const string FinishedName = "FINISHED";
        static readonly Dictionary<string, FsmEvent> s_events = new Dictionary<string, FsmEvent>();

        public FsmEvent(string name) { Name = name; }
        public string Name { get; }
        public static FsmEvent GetFsmEvent(string name)
        {
            if (!s_events.TryGetValue(name, out var e)) s_events[name] = e = new FsmEvent(name);
            return e;
        }
        public override string ToString() => Name;
    }

    [Serializable]
    public sealed class FsmTransition : IDeepCopied
    {
        public FsmTransition() { }
        public FsmTransition(string eventName, string toState) { EventName = eventName; ToState = toState; }
        public string EventName { get; set; }
        public string ToState { get; set; }
    }

    [Serializable]
    public sealed class FsmState : IDeepCopied
    {
        public FsmState() { }
        public FsmState(string name) { Name = name; }

        public string Name { get; set; }
        public Fsm Fsm { get; internal set; }
        public FsmStateAction[] Actions { get; set; } = new FsmStateAction[0];
        public FsmTransition[] Transitions { get; set; } = new FsmTransition[0];
        public bool Active => Fsm != null && Fsm.ActiveState == this;
        public bool Finished
        {
            get { foreach (var a in Actions) if (a.Enabled && !a.Finished) return false; return true; }
        }

        // Host-facing builders.
        public FsmState AddAction(FsmStateAction action)
        {
            var l = new List<FsmStateAction>(Actions) { action };
            Actions = l.ToArray();
            if (Fsm != null) Fsm.Bind(this);
            return this;
        }
        public FsmState AddTransition(string eventName, string toState)
        {
            var l = new List<FsmTransition>(Transitions) { new FsmTransition(eventName, toState) };
            Transitions = l.ToArray();
            return this;
        }
    }

    [Serializable]
    public abstract class FsmStateAction : IDeepCopied
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Finished { get; set; }
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner => Fsm?.GameObject;

        /// <summary>
        /// Nothing in this stub calls Reset or Awake. In PlayMaker, the editor calls Reset to set
        /// defaults, and Awake runs once as the FSM initializes.
        /// </summary>
        public virtual void Reset() { }
        public virtual void Awake() { }
        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void OnUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnFixedUpdate() { }

        public void Finish()
        {
            Finished = true;
            if (Fsm != null && State != null && State.Active) Fsm.CheckFinished();
        }
    }

    [Serializable]
    public sealed class Fsm : IDeepCopied
    {
        FsmState[] m_states = new FsmState[0];
        int m_busy;          // > 0 while actions are entered or updated: finishing is checked afterwards
        int m_transitions;   // guards against states that hand on to each other forever within one call

        public string Name { get; set; } = "FSM";
        public MonoBehaviour Owner { get; internal set; }
        public GameObject GameObject => Owner != null ? Owner.gameObject : null;
        public FsmVariables Variables { get; set; } = new FsmVariables();
        public FsmTransition[] GlobalTransitions { get; set; } = new FsmTransition[0];
        public string StartState { get; set; }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState?.Name ?? "";
        public FsmState PreviousActiveState { get; private set; }
        public FsmEvent LastTransition { get; private set; }
        public bool Started { get; private set; }
        public bool IsSwitchingState { get; private set; }

        public FsmState[] States
        {
            get => m_states;
            set { m_states = value ?? new FsmState[0]; foreach (var s in m_states) Bind(s); }
        }

        // Host-facing: adds a state (the first one added is the start state unless StartState is set).
        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var s = new FsmState(name) { Actions = actions ?? new FsmStateAction[0] };
            var l = new List<FsmState>(m_states) { s };
            m_states = l.ToArray();
            Bind(s);
            return s;
        }

        internal void Bind(FsmState s)
        {
            s.Fsm = this;
            foreach (var a in s.Actions)
            {
                if (a == null) continue;
                a.Fsm = this;
                a.State = s;
                FillVariables(a);
            }
        }

        // Unset variable fields of an action get a plain variable, as PlayMaker's editor always gives one.
        static void FillVariables(FsmStateAction a)
        {
            foreach (var f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(a) == null && !f.FieldType.IsAbstract && (typeof(NamedVariable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(FsmOwnerDefault)))
                    f.SetValue(a, Activator.CreateInstance(f.FieldType));
        }

        // A copied machine starts from scratch.
        internal void ForgetRun() { ActiveState = null; PreviousActiveState = null; Started = false; }

        internal void Init(MonoBehaviour owner)
        {
            Owner = owner;
            foreach (var s in m_states) Bind(s);
        }

        public FsmState GetState(string name)
        {
            foreach (var s in m_states) if (s.Name == name) return s;
            return null;
        }

        public FsmInt GetFsmInt(string name) => Variables.GetFsmInt(name);

        // ---- running ---------------------------------------------------------------------------

        public void Start()
        {
            if (Started) return;
            Started = true;
            var start = (StartState != null ? GetState(StartState) : null) ?? (m_states.Length > 0 ? m_states[0] : null);
            m_transitions = 0;
            if (start != null) Enter(start);
        }

        public void Stop()
        {
            if (ActiveState != null) Exit();
            ActiveState = null;
            Started = false;
        }

        public void SwitchState(FsmState toState)
        {
            if (toState == null) return;
            if (!Started) Started = true;
            // The limit is fixed at 1000 here, while PlayMaker lets an FSM override its maximum
            // loop count.
            if (++m_transitions > 1000)
            {
                Debug.LogError($"PlayMaker: {Name} switched states too often in one go (loop at '{toState.Name}'), stopped.");
                Stop();
                return;
            }
            IsSwitchingState = true;
            if (ActiveState != null) Exit();
            IsSwitchingState = false;
            Enter(toState);
        }

        public void Event(string fsmEventName)
        {
            if (string.IsNullOrEmpty(fsmEventName)) return;
            if (!Started || ActiveState == null) return;
            FsmTransition found = null;
            foreach (var t in GlobalTransitions) if (t.EventName == fsmEventName) { found = t; break; }
            if (found == null) foreach (var t in ActiveState.Transitions) if (t.EventName == fsmEventName) { found = t; break; }
            if (found == null) return;
            var to = GetState(found.ToState);
            if (to == null) { Debug.LogError($"PlayMaker: {Name} has no state '{found.ToState}'."); return; }
            LastTransition = FsmEvent.GetFsmEvent(fsmEventName);
            SwitchState(to);
        }
        public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }

        void Enter(FsmState state)
        {
            PreviousActiveState = ActiveState ?? PreviousActiveState;
            ActiveState = state;
            m_busy++;
            try
            {
                foreach (var a in state.Actions) if (a != null) a.Finished = false;
                foreach (var a in state.Actions)
                {
                    if (a == null || !a.Enabled) continue;
                    Engine.Guard(a.OnEnter);
                    if (ActiveState != state) return;   // an action moved the machine on
                }
            }
            finally { m_busy--; }
            CheckFinished();
        }

        void Exit()
        {
            var state = ActiveState;
            foreach (var a in state.Actions) if (a != null && a.Enabled) Engine.Guard(a.OnExit);
        }

        internal void CheckFinished()
        {
            if (m_busy > 0 || ActiveState == null || !ActiveState.Finished) return;
            Event(FsmEvent.FinishedName);
        }

        internal void Update(string phase)
        {
            var state = ActiveState;
            if (state == null) return;
            m_transitions = 0;
            m_busy++;
            try
            {
                foreach (var a in state.Actions)
                {
                    if (a == null || !a.Enabled || a.Finished) continue;
                    // Every unfinished action gets all three callbacks here. In PlayMaker,
                    // OnLateUpdate and OnFixedUpdate run only for actions that ask for them
                    // through Fsm.HandleLateUpdate or HandleFixedUpdate.
                    if (phase == "Update") Engine.Guard(a.OnUpdate);
                    else if (phase == "LateUpdate") Engine.Guard(a.OnLateUpdate);
                    else Engine.Guard(a.OnFixedUpdate);
                    if (ActiveState != state) return;
                }
            }
            finally { m_busy--; }
            CheckFinished();
        }
    }
}
