/*
 * Lowers the cashier cost multiplier with level: level 5 at bonus 0.04 gives 1 - 0.2 = 0.8.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorCashierCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.cashierCostMultiplier = 1f - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
