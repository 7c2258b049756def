// Stand-in for PlayMaker's PlayMakerFSM component (the package is not available here): starts its Fsm on Start, runs it each frame, starts it over on the first frame after it is re-enabled.
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
    Fsm m_fsm = new Fsm();
    bool m_startCalled, m_restart;

    public Fsm Fsm { get { m_fsm.Owner = this; return m_fsm; } set { m_fsm = value ?? new Fsm(); m_fsm.Init(this); } }
    public FsmVariables FsmVariables => m_fsm.Variables;
    public string ActiveStateName => m_fsm.ActiveStateName;

    public void SendEvent(string eventName) => Fsm.Event(eventName);

    void Awake() { m_fsm.ForgetRun(); m_fsm.Init(this); }
    void OnEnable() { if (m_startCalled) m_restart = true; }
    void Start() { m_startCalled = true; m_fsm.Init(this); m_fsm.Start(); }
    void OnDisable() => m_fsm.Stop();
    void Update()
    {
        if (m_restart) { m_restart = false; if (!m_fsm.Started) { m_fsm.Init(this); m_fsm.Start(); return; } }
        m_fsm.Update("Update");
    }
    void LateUpdate() => m_fsm.Update("LateUpdate");
    void FixedUpdate() => m_fsm.Update("FixedUpdate");
}
