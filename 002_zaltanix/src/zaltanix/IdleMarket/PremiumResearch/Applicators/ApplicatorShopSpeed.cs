/*
 * Sets the speed multiplier of the research's shop to 1 minus level times bonus, then asks the
 * market system to redraw that shop's zone.
 */
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorShopSpeed : ApplicatorBase
    {
        [Inject] private MarketSystem _marketSystem;
        
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            // Level 4 at bonus 0.1 gives about 0.6; level 12 at the same bonus would give -0.2 and
            // be rejected below.
            double newMultiplier = 1 - dynamicModel.level * staticModel.bonus_per_level;

            // A result of zero or below is only logged, leaving the earlier value, or the getter's
            // default of 1, in place without a refresh.
            if (newMultiplier <= 0)
            {
                Debug.LogError("Setting shop speed below 0, this is an error");
                return;
            }

            _model.shopSpeedMultiplier[staticModel.shop] = newMultiplier;
            
            // With no injected market system the new value is stored, but no zone is redrawn.
            if (_marketSystem != null)
            {
                _marketSystem.RefreshZoneVisuals(staticModel.shop);
            }
        }
    }
}
