/*
 * Per-player data for a quest group: ids, its own start and end stamps, and quest ids.
 */
namespace Zaltanix.Core.Game.Base.Model.Quests
{
    public class QuestGroupDynamicModel
    {
        public string id;
        public string template_id;

        public int start_date;
        public int end_date;

        public string[] quests;
    }
}
