/*
 * Raises the offline multiplier linearly with level: level 2 at bonus 0.25 gives 1 + 0.5 = 1.5.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorOfflineDuration : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.offlineMultiplier = 1f + dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
