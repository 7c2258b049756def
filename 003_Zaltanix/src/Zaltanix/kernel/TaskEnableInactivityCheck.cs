/*
 * Turns on the RestartManager inactivity check, which also resets its idle timer, then completes
 * at once.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskEnableInactivityCheck : Task
    {
        [Inject] private RestartManager _restartManager;

        protected override void DoStart()
        {
            _restartManager.isInactivityCheckDisabled = false;
            Complete();
        }
    }
}
