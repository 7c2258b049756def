namespace Zaltanix.Frameworks.Statistics
{
    /// <summary>
    /// Serves the player's statistics by id.
    /// </summary>
    public interface IStatisticsProvider
    {
    }
}
