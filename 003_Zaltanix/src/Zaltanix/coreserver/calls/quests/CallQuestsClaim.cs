/*
 * A session-bound call with command "/Quests/Claim", set on injection. QuestGroup and QuestId each
 * store their value in a backing field, so the caller can read it back after the reply, and also
 * hand it to AddParameter under "quest_group" and "quest_id".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.quests
{
    /// <summary>
    /// The quest's group and id are sent; the template id stays on the call for the caller.
    /// </summary>
    public class CallQuestsClaim : CallSessionBinded
    {
        private string _questGroup;
        private string _questId;

        [JsonIgnore]
        public string QuestGroup
        {
            get { return _questGroup; }
            set
            {
                _questGroup = value;
                AddParameter("quest_group", value);
            }
        }

        [JsonIgnore]
        public string QuestId
        {
            get { return _questId; }
            set
            {
                _questId = value;
                AddParameter("quest_id", value);
            }
        }

        /// <summary>
        /// JsonIgnore keeps it out of answer population, and no setter passes it to AddParameter,
        /// so it never leaves the object.
        /// </summary>
        [JsonIgnore]
        public string QuestTemplateId { get; set; }

        [Inject]
        public void OnInject()
        {
            command = "/Quests/Claim";
        }

        public class Factory : CallCreator<CallQuestsClaim>
        {
        }
    }
}
