/*
 * Runs the container's injection on the static model's configuration so that its injected members
 * get filled, then completes.
 */
using Zaltanix.IdleMarket.Model;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.IdleMarket.Tasks
{
	public class TaskInjectStaticModels : Task
	{
		[Inject] private MarketGameStaticModel _gameStaticModel = default;
		[Inject] private DiContainer           _container       = default;

		protected override void DoStart()
		{
			_container.Inject( _gameStaticModel.GetConfiguration() );
			Complete();
		}
	}
}
