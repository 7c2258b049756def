/*
 * Analytics event holding a single description, set at construction.
 */
namespace Zaltanix.Core.Analytics {
    public class SocialShareEvent : IEvent {
        public readonly string description;

        public SocialShareEvent(string newDescription) {
            description = newDescription;
        }
    }
}
