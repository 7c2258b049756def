/*
 * Lowers the cost multiplier of the research's own shop; the dictionary indexer adds the key the
 * first time and overwrites it after.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorShopCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.shopCostMultiplier[staticModel.shop] = 1f - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
