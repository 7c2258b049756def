/*
 * Analytics event that holds only a description string, fixed at construction.
 */
namespace Zaltanix.Core.Analytics {
    public class AchievementUnlockedEvent : IEvent {
        public readonly string description;

        public AchievementUnlockedEvent(string newDescription) {
            description = newDescription;
        }
    }
}
