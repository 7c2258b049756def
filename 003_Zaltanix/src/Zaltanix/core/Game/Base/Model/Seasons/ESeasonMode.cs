/*
 * Season modes; Synchronous is the only one defined.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public enum ESeasonMode
    {
        Synchronous
    }
}
