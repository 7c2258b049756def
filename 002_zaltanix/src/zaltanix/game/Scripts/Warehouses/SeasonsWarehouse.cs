/*
 * Links each season to the rewards whose id contains the season's prize prefix, taking rewards
 * from the injected reward warehouse.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Game.Scripts.Warehouses
{
    public class SeasonsWarehouse : DataWarehouse<ISeason>
    {
        [Inject]
        private IWarehouse<ISeasonReward> _seasonsWarehouse;

        protected override bool ResolveReferences(ISeason model)
        {
            foreach (var reward in _seasonsWarehouse)
            {
                // Matching is by substring anywhere in the id, and the HasReward check keeps a
                // reward from being added twice when references are resolved again.
                if (reward.Id.Contains(model.PrizesPrefix) && !model.HasReward(reward))
                {
                    model.AddReward(reward);
                }
            }

            return true;
        }
    }
}
