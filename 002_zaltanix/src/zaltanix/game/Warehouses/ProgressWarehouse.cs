/*
 * Warehouse of progress entries; resolving references reports success without linking anything.
 */
using Zaltanix.Core.Game.Base.Model.Progress;
using zaltanix.corebase;

namespace Zaltanix.Game.Warehouses
{
    public class ProgressWarehouse : DataWarehouse<Progress>
    {
        protected override bool ResolveReferences(Progress model)
        {
            return true;
        }
    }
}
