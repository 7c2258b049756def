/*
 * Season period choices: daily, weekly or monthly.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public enum ESeasonPeriod
    {
        DAILY,
        WEEKLY,
        MONTHLY
    }
}
