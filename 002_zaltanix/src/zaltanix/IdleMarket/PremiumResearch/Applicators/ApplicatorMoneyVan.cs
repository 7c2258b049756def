/*
 * Raises the money van multiplier linearly with level: level 5 at bonus 0.1 gives 1 + 0.5 = 1.5.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorMoneyVan : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.moneyVanMultiplier = 1f + dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
