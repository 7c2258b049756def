/*
 * Analytics event holding a single description, set at construction.
 */
namespace Zaltanix.Core.Analytics {
    public class SocialInviteEvent : IEvent {
        public readonly string description;

        public SocialInviteEvent(string newDescription) {
            description = newDescription;
        }
    }
}
