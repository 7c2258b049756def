/*
 * Sets the two-people probability to level times bonus with no base of 1: level 4 at 0.05 gives
 * 0.2.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorFamilyMult : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.probailityTwoPeopleInside = staticModel.bonus_per_level * dynamicModel.level;
        }
    }
}
