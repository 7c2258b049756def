/*
 * Raises the evolution multiplier linearly with level: level 3 at bonus 0.1 gives 1 + 0.3 = 1.3.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorEvolutionMult : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.evolutionMultiplier = 1f + (dynamicModel.level * staticModel.bonus_per_level);
        }
    }
}
