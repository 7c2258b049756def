/*
 * Keeps a copy of the local player's research levels, tokens and template ids. Earlier values can
 * still be read after the live model changes. TakeSnapshot rebuilds the whole copy from the
 * injected model's premiumResearches, and Get reads only from that copy. Before the first
 * snapshot, or for an unknown id, Get logs and returns the type's default value.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchesBackup
    {
        private Zaltanix.IdleMarket.Model.MarketGameDynamicModel _dynamicModel;
        private readonly Dictionary<string, PremiumResearchDynamicModel> _researches;
        
        /// <summary>
        /// Zenject resolves the dynamic model bound under the id "localplayer".
        /// </summary>
        public PremiumResearchesBackup([Inject(Id = "localplayer")] Zaltanix.IdleMarket.Model.MarketGameDynamicModel dynamicModel)
        {
            _dynamicModel = dynamicModel;
            _researches = new Dictionary<string, PremiumResearchDynamicModel>();
        }

        public PremiumResearchDynamicModel Get(string id)
        {
            PremiumResearchDynamicModel research;
            // A miss is only logged at info level; callers must handle the default value returned.
            if (!_researches.TryGetValue(id, out research))
                Debug.Log("#Researches# No research with id " + id + " found in the backup copy.");

            return research;
        }

        public void TakeSnapshot()
        {
            // Clearing first drops researches that are no longer in the live model, so the copy
            // matches the latest snapshot only.
            _researches.Clear();
            foreach (PremiumResearchDynamicModel model in _dynamicModel.premiumResearches.Values)
            {
                PremiumResearchDynamicModel copy = Copy(model);
                // Keyed by templateId rather than by the source dictionary's key; two live entries
                // with the same templateId would make Add throw.
                _researches.Add(copy.templateId, copy);
            }
        }

        /// <summary>
        /// Builds a new instance carrying only level, tokens and templateId; any other field keeps
        /// its default.
        /// </summary>
        private PremiumResearchDynamicModel Copy(PremiumResearchDynamicModel research)
        {
            return new PremiumResearchDynamicModel()
            {
                level = research.level,
                tokens = research.tokens,
                templateId = research.templateId
            };
        }
    }
}
