/*
 * Warehouse for quests whose ResolveReferences performs no lookups and reports every quest as
 * resolved.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.corebase;

namespace Zaltanix.Frameworks.Quests.Warehouses
{
    public class QuestsWarehouse : DataWarehouse<Quest>
    {
        protected override bool ResolveReferences(Quest model)
        {
            return true;
        }
    }
}
