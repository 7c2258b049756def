/*
 * A task that completes as soon as it starts and does nothing else.
 */
using Zaltanix.IdleMarket.Market;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskCheckStatistics : Task
	{
		[Inject] private MarketSystem _marketSystem = default;

		protected override void DoStart()
		{
			Complete();
		}
	}
}
