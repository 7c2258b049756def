/*
 * Lowers the evolution cost multiplier linearly with level: level 2 at bonus 0.05 gives 1 - 0.1 =
 * 0.9.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorEvolutionCost : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.evolutionCostMultiplier = 1f - dynamicModel.level * staticModel.bonus_per_level;
        }
    }
}
