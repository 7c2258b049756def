/*
 * Base for achievement messages sent over the message bus, carrying the game-side achievement id
 * and its platform-native id, both set once at construction.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Frameworks.Achievements.Events
{
    public abstract class AchievementEvent : IMessageBusEvent
    {
        public string Id { get; private set; }
        public string NativeId { get; private set; }

        protected AchievementEvent(string id, string nativeId)
        {
            Id = id;
            NativeId = nativeId;
        }
    }
}
