/*
 * Holds IIncrementalSale models in the generic DataWarehouse base.
 */
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
    public class IncrementalSalesWarehouse : DataWarehouse<IIncrementalSale>
    {
        /// <summary>
        /// Reports every model as resolved without looking anything up, so no incremental sale is
        /// held back for missing references.
        /// </summary>
        protected override bool ResolveReferences(IIncrementalSale model)
        {
            return true;
        }
    }
}
