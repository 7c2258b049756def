namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A season and its rewards, in the order they were added.
    /// </summary>
    public interface ISeason : IEnumerable<ISeasonReward>
    {
        string Id { get; set; }
        ESeasonMode Mode { get; }
        string PrizesPrefix { get; }
        ESeasonPeriod Period { get; }
        int RankingsCount { get; }
        int PreSeasonDuration { get; }

        string GetRankingName(int rankingPosition);
        void AssociateWith(SeasonStaticModel template);
        void AddReward(ISeasonReward reward);
        bool HasReward(ISeasonReward reward);
    }
}
