using Zaltanix.IdleMarket.Market;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	/// <summary>
	/// Completes nothing, so a task list containing it never advances past it.
	/// </summary>
	public class TaskCheckStatistics : Task
	{
		[Inject] private MarketSystem _marketSystem = default;

		protected override void DoStart()
		{
		}
	}
}
