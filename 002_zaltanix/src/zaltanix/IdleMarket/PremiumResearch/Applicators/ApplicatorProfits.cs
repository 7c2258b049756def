/*
 * Raises the profits multiplier linearly with level: level 4 at bonus 0.05 gives 1 + 0.2 = 1.2.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorProfits : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.profitsMultiplier = 1f + (dynamicModel.level * staticModel.bonus_per_level);
        }
    }
}
