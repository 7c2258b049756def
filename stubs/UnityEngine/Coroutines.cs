// Stand-in for UnityEngine's coroutine and yield instruction types (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Time, EndOfFrame, Fixed, Routine, Async }
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal Wait m_wait;
        internal int m_wakeFrame;
        internal double m_wakeTime;
        internal object m_waitOn;
        internal bool m_done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Works as a nested IEnumerator: the coroutine waits a frame while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<AsyncOperation, bool> m_step;   // called once a frame until it returns true
        Action<AsyncOperation> m_completed;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else m_completed += value; }
            remove { m_completed -= value; }
        }

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            var c = m_completed;
            m_completed = null;
            if (c != null) Engine.Guard(() => c(this));
        }
    }
}
