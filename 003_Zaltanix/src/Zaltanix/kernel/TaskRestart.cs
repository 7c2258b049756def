/*
 * Restarts through the RestartManager, which starts its restart task list, and then completes
 * right away.
 */
using zaltanix.taskmanager;
using zaltanix.coreserver;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;

using UnityEngine.SceneManagement;

namespace zaltanix.kernel
{
    public class TaskRestart : Task
    {
        [Inject]
        private RestartManager _restartManager;

        protected override void DoStart()
        {
            DortanorLog.Error("RESTART-------DoStart----");
            _restartManager.Restart();
            Complete();
        }
    }
}
