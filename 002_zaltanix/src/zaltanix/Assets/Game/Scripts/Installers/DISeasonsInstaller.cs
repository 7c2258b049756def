/*
 * Wires seasons into Zenject: factories build Season and SeasonReward behind their interfaces;
 * both warehouses and the season system are single shared instances.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Game.Scripts.Warehouses;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Installers
{
	public class DISeasonsInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindFactory<ISeason, SeasonFactory>().To<Season>();
			Container.BindFactory<ISeasonReward, SeasonRewardFactory>().To<SeasonReward>();

			// Each singleton resolves by its own type or any interface it implements.
			Container.BindAllInterfacesAndSelf<SeasonsWarehouse>().To<SeasonsWarehouse>().AsSingle();
			Container.BindAllInterfacesAndSelf<SeasonRewardsWarehouse>().To<SeasonRewardsWarehouse>().AsSingle();
			Container.BindAllInterfacesAndSelf<SeasonSystem>().To<SeasonSystem>().AsSingle();
		}
	}
}
