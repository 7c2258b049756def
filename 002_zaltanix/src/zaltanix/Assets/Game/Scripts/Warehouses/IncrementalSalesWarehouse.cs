using zaltanix.corebase;
using Zaltanix.Core.Base.Scripts.Model;
using Zaltanix.Core.Game.Base.Model.Http.Cas;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Logics.Incomes;
using Zaltanix.Core.Game.Logics.Incomes.IncrementalSales;
using Zaltanix.Core.Game.Resources;
using Zaltanix.Core.Game.Resources.ResourcePackages;
using Zaltanix.Core.Game.Store;
using Zaltanix.Core.Game.Store.Incremental;
using Zaltanix.Core.Game.Time.Logics;
using Zaltanix.Core.Game.Time.Model;
using Zaltanix.Core.Game.User;
using Zaltanix.Core.Game.User.Model;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
    public class IncrementalSalesWarehouse : DataWarehouse<IIncrementalSale>
    {
        /// <summary>
        /// Every incremental sale is accepted without resolving any references, so this warehouse
        /// never rejects a model at this step.
        /// </summary>
        protected override bool ResolveReferences(IIncrementalSale model)
        {
            return true;
        }
    }
}
