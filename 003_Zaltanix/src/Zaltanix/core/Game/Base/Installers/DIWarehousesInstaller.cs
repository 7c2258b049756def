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
            // Each warehouse type is a single shared instance, so all consumers, including
            // BuildingsEventsDispatcher, see the same contents.
            Container.Bind<IWarehouse<Character>>().AsSingle();
            Container.Bind<IWarehouse<Building>>().AsSingle();
            Container.Bind<IWarehouse<Inventory>>().AsSingle();
            Container.Bind<IWarehouse<Item>>().AsSingle();
            Container.Bind<IWarehouse<Player>>().AsSingle();
            // Qualified because the type and its namespace are both named Progress.
            Container.Bind<IWarehouse<Model.Progress.Progress>>().AsSingle();
        }
    }
}
