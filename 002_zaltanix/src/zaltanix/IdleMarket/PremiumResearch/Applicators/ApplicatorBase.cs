/*
 * Base for research effects: each subclass turns one research's level into a value on the injected
 * shared runtime model.
 */
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch.Applicators
{
    public abstract class ApplicatorBase
    {
        [Inject] protected PremiumResearchRuntimeModel _model;
        
        public abstract void Apply(PremiumResearchDynamicModel dynamicModel, PremiumResearchStaticModel staticModel);
    }
}
