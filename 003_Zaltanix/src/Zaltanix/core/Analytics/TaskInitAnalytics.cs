/*
 * Startup task that sets the inherited dontRunAgain flag and completes at once in DoStart, doing
 * no other work.
 */
using Zaltanix.Core.Analytics;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public class TaskInitAnalytics : Task
    {
        [Inject]
        private IAnalyticsProvider _analyticsController;
        
        protected override void DoStart()
        {
            dontRunAgain = true;
            Complete();
        }

    }
}
