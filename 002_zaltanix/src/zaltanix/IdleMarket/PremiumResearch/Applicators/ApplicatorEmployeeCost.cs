/*
 * Lowers the employee cost multiplier linearly with level: level 3 at bonus 0.1 gives 1 - 0.3 =
 * 0.7.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorEmployeeCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.employeeCostMultiplier = 1f - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
