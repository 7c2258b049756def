// Stand-in for PlayMaker's built-in actions that the scenes' FSMs use (HutongGames.PlayMaker.Actions: IntAdd, Wait).
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Math")]
    public class IntAdd : FsmStateAction
    {
        public FsmInt intVariable;
        public FsmInt add;
        public bool everyFrame;

        public override void OnEnter()
        {
            intVariable.Value += add.Value;
            if (!everyFrame) Finish();
        }

        public override void OnUpdate() => intVariable.Value += add.Value;
    }

    // Finishes (or sends finishEvent) once the time has passed on the game clock.
    [ActionCategory("Time")]
    public class Wait : FsmStateAction
    {
        public FsmFloat time;
        public FsmEvent finishEvent;
        public bool realTime;
        float m_start;

        public override void OnEnter()
        {
            m_start = realTime ? Time.realtimeSinceStartup : Time.time;
            if (time.Value <= 0) Done();
        }

        public override void OnUpdate()
        {
            if ((realTime ? Time.realtimeSinceStartup : Time.time) - m_start >= time.Value) Done();
        }

        void Done()
        {
            Finish();
            if (finishEvent != null) Fsm.Event(finishEvent);
        }
    }
}
