/*
 * Sets the earnings multiplier of the research's shop to 1 plus level times bonus, then asks the
 * market system to redraw that shop's zone.
 */
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorShopEarnings : ApplicatorBase
    {
        [Inject] private MarketSystem _marketSystem;
        
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            // Level 3 at bonus 0.5 gives 2.5; the int-by-float product is computed in float, then
            // widened to double.
            double newMultiplier = 1 + dynamicModel.level * staticModel.bonus_per_level;

            // A non-positive result is only logged: the stored multiplier keeps its earlier value,
            // or the getter's default of 1, and no refresh runs.
            if (newMultiplier <= 0)
            {
                Debug.LogError("Setting shop earnings below 0, this is an error");
                return;
            }

            _model.shopEarningsMultiplier[staticModel.shop] = newMultiplier;
            
            // The refresh is skipped when no market system was injected, so the stored value still
            // changes without a redraw.
            if (_marketSystem != null)
            {
                _marketSystem.RefreshZoneVisuals(staticModel.shop);
            }
        }
    }
}
