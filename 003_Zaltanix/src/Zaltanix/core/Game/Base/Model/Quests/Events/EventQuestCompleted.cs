/*
 * Message bus event carrying the id of a completed quest; QuestDynamicModel publishes it when its
 * completion flag turns true.
 */
namespace Zaltanix.Core.Game.Base.Model.Quests.Events
{
using Zaltanix.Messaging;
    public class EventQuestCompleted : IMessageBusEvent
    {
        private string _idQuestCompleted;

        public string IdQuestCompleted => _idQuestCompleted;

        public EventQuestCompleted(string questCompletedId)
        {
            _idQuestCompleted = questCompletedId;
        }
    }
}
