/*
 * Warehouse of statistics; resolving references reports success without linking anything.
 */
using Zaltanix.Frameworks.Statistics;
using zaltanix.corebase;

namespace Zaltanix.Game.Warehouses
{
    public class StatisticsWarehouse : DataWarehouse<Statistic>
    {
        protected override bool ResolveReferences(Statistic model)
        {
            return true;
        }
    }
}
