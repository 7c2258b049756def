/*
 * Message-bus event announcing an achievement unlock, carrying only the two ids from its base.
 */
namespace Zaltanix.Frameworks.Achievements.Events
{
    public class AchievementUnlockedEvent : AchievementEvent
    {
        public AchievementUnlockedEvent(string id, string nativeId) : base(id, nativeId)
        {
        }
    }
}
