/*
 * Completes as soon as it starts and does nothing else.
 */
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.kernel
{
    public class TaskStopWebCallEngine : Task
    {
        protected override void DoStart()
        {
            Complete();
        }
    }
}
