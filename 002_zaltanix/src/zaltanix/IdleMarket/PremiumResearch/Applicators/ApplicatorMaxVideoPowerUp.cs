/*
 * Sets the maximum video power-up to level times bonus, rounded down to an int: level 3 at bonus
 * 1.5 gives 4.5, stored as 4.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorMaxVideoPowerUp : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.maxVideoPowerUp = Mathf.FloorToInt(dynamicModel.level * staticModel.bonus_per_level);
        }
    }
}
