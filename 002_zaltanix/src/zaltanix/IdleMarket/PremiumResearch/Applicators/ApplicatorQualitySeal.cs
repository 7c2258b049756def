/*
 * Turns the quality seal flag on; the level and bonus are not read, so any Apply call sets it.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorQualitySeal : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.qualitySeal = true;
        }
    }
}
