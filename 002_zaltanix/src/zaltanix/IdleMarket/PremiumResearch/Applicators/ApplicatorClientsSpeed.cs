/*
 * Raises the people speed multiplier linearly with level: level 2 at bonus 0.1 gives 1 + 0.2 =
 * 1.2.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorClientsSpeed : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.peopleSpeedMultiplier = 1f + dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
