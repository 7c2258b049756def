using Zaltanix.IdleMarket.Market;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskLoadDecorations : Task
	{
		[Inject] private MarketSystem _marketSystem = default;

		protected override void DoStart()
		{
			// Completion depends on OnSceneLoaded, which nothing here calls.
			_marketSystem.FindCumstomV();
		}

		private void OnSceneLoaded()
		{
			Complete();
		}
	}
}
