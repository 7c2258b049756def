/*
 * Marks the general manager as available; the level and bonus are not read, so any Apply call sets
 * it.
 */
namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public class ApplicatorGeneralManager : ApplicatorBase
    {
        public override void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel)
        {
            _model.generalManagerAvaiable = true;
        }
    }
}
