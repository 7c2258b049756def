/*
 * Clears all global message-bus subscriptions before stopping the kernel's tasks, then completes
 * at once.
 */
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskStopKernel : Task
    {
        [Inject] private Kernel _kernel;
        [Inject] private IMessageBusGlobalSubscriber _globalMessageBus;

        protected override void DoStart()
        {
            _globalMessageBus.ClearAll();
            _kernel.StopTasks();
            Complete();
        }
    }
}
