/*
 * Plain data holding a research's template id, its level and a token count.
 */
using zaltanix.coreserver.calls.quests;

namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchDynamicModel
    {
        public string templateId;
        public int level;
        public int tokens;
    }
}
