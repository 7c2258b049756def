/*
 * Completes after secondsToWait seconds of scaled game time, because WaitForSeconds follows
 * Time.timeScale.
 */
using System.Collections;
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.kernel
{
    public class TaskWait : Task
    {
        public float secondsToWait;

        protected override void DoStart()
        {
            StartCoroutine (Wait());
        }

        private IEnumerator Wait()
        {
            yield return new WaitForSeconds(secondsToWait);
            Complete();
        }
    }
}
