/*
 * Zenject installer that registers one warehouse implementation per model type, so any class
 * injecting IWarehouse of that type, such as the building events dispatcher, receives it.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Core.Game.Base.Installers
{
    using zaltanix.buildings;
    using zaltanix.corebase;
    using zaltanix.core.model.character;

    public class DIWarehousesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // AsSingle makes each binding resolve to one shared instance within the container, so
            // every consumer of a given warehouse sees the same data.
            Container.Bind<IWarehouse<Character>>().To<CharacterWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Building>>().To<BuildingWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Inventory>>().To<InventoryWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Item>>().To<ItemWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Player>>().To<PlayerWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Model.Progress.Progress>>().To<Zaltanix.Game.Warehouses.ProgressWarehouse>().AsSingle();
            Container.Bind<IWarehouse<ChestModel>>().To<ChestWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Zaltanix.Core.Game.Arenas.Arena>>().To<Zaltanix.Assets.Game.Scripts.Warehouses.ArenasWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Zaltanix.Frameworks.Statistics.Statistic>>().To<Zaltanix.Game.Warehouses.StatisticsWarehouse>().AsSingle();
        }
    }
}
