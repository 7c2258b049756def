/*
 * Lowers the salary multiplier linearly with level: level 5 at bonus 0.02 gives 1 - 0.1 = 0.9.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorSalaryCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.salaryReduction = 1f - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
