// Stand-in for UnityEngine's MonoBehaviour (engine not available here).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.CallForCoroutine(this, methodName, value);
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.m_method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
    }
}
