/*
 * Links each sale to its in-app record in the static game model.
 */
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
	public class SalesWarehouse : DataWarehouse<ISale>
	{
		[Inject]
		private IGameStaticModel _gameStaticModel;

		protected override bool ResolveReferences(ISale model)
		{
			if (!string.IsNullOrEmpty(model.InAppId))
			{
				var inApp = _gameStaticModel.GetInApp(model.InAppId);
				if (inApp == null)
				{
					// A sale naming an unknown in-app id fails resolution; one with no id passes
					// untouched.
					return false;
				}

				model.InApp = inApp;
			}

			return true;
		}
	}
}
