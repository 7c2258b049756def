/*
 * Warehouse of season rewards; resolving references reports success for every reward without
 * linking anything.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using zaltanix.corebase;

namespace Zaltanix.Game.Scripts.Warehouses
{
    public class SeasonRewardsWarehouse : DataWarehouse<ISeasonReward>
    {
        protected override bool ResolveReferences(ISeasonReward model)
        {
            return true;
        }
    }
}
