/*
 * Zenject factory producing ISeasonReward instances from the container's binding for that
 * contract.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    using Zenject;

    public class SeasonRewardFactory : Factory<ISeasonReward>
    {
    }
}
