/*
 * Binds the sales system and both sales warehouses as single instances under their own types and
 * all of their interfaces. It also binds two factories that build a new Sale or IncrementalSale on
 * each Create call, returned as ISale or IIncrementalSale.
 */
using Zaltanix.Assets.Game.Scripts.Warehouses;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Sales;
using zaltanix.inapp;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DISalesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<SalesSystem>().To<SalesSystem>().AsSingle();
            Container.BindAllInterfacesAndSelf<SalesWarehouse>().To<SalesWarehouse>().AsSingle();
            Container.BindFactory<ISale, SaleFactory>().To<Sale>();

            Container.BindAllInterfacesAndSelf<IncrementalSalesWarehouse>().To<IncrementalSalesWarehouse>().AsSingle();
            Container.BindFactory<IIncrementalSale, IncrementalSaleFactory>().To<IncrementalSale>();
        }
    }
}
