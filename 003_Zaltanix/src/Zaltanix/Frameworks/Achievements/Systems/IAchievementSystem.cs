/*
 * Checks whether an achievement id is unlocked, and unlocks one.
 */
namespace Zaltanix.Frameworks.Achievements.Systems
{
    public interface IAchievementSystem
    {
        bool IsUnlocked(string id);

        bool Unlock(string id);
    }
}
