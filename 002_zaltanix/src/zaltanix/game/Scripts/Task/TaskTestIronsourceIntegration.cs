/*
 * A task that completes at once when started, with no other work.
 */
namespace Zaltanix.Game.Scripts.Task
{
    public class TaskTestIronsourceIntegration : zaltanix.taskmanager.Task
    {
        protected override void DoStart()
        {
            Complete();
        }
    }
}
