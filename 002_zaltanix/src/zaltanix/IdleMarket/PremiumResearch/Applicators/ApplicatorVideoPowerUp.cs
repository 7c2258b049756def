/*
 * Sets the video power-up value to level times bonus, rounded down to an int: level 2 at bonus 2.5
 * gives 5.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorVideoPowerUp : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.videoPowerUp = Mathf.FloorToInt(dynamicModel.level * staticModel.bonus_per_level);
        }
    }
}
