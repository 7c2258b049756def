/*
 * Task that runs one tutorial and completes when the tutorial finishes, or completes at once if
 * the tutorial cannot be enabled.
 */
using UnityEngine;
using Zenject;

using zaltanix.taskmanager;

namespace zaltanix.tutorial
{
    public class TaskInitTutorial : Task
    {
        public TutorialController tutorial;

        protected override void DoStart()
        {
            if (!tutorial.CanBeEnabled()) {
                Complete();
                return;
            }

            tutorial.finishCallback = () => {
                Complete();
            };

            // If the tutorial is already running, only the callback is replaced, so this task
            // completes when that run ends.
            if (!tutorial.isRunning) {
                tutorial.Enable();
            }
        }

        public void StopTutorial()
        {
            // Stopping does not call Complete, so the task stays incomplete.
            tutorial.ResetTutorial();
            tutorial.Disable();
        }
    }
}
