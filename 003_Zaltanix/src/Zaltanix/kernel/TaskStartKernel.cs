/*
 * Starts the kernel's tasks and completes at once, without waiting for them.
 */
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskStartKernel : Task
    {
        [Inject] private Kernel _kernel;

        protected override void DoStart()
        {
            _kernel.StartTasks();
            Complete();
        }
    }
}
