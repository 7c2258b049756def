/*
 * A season reward with position, percentage and elo range, filled by AssociateWith.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public interface ISeasonReward
    {
        string Id { get; set; }
        int Percentage { get; }
        int Position { get; }
        int MinElo { get; }
        int MaxElo { get; }

        void AssociateWith(SeasonRewardStaticModel template);
    }
}
