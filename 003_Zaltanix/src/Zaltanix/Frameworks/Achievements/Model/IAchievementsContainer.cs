namespace Zaltanix.Frameworks.Achievements.Model
{
    /// <summary>
    /// Maps the game's achievement names to the platform's ids; empty when the platform has none.
    /// </summary>
    public interface IAchievementsContainer
    {
        string GetAchivementNativeId(string name);
    }
}
