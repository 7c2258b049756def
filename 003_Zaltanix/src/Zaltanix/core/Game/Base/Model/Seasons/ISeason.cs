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
        bool ReduceEloOnRestart { get; }
        string PrizesPrefix { get; }
        ESeasonPeriod Period { get; }
        string MessagesLanguageKey { get; }
        bool DeleteRankingOnRestart { get; }
        int RestartBaseElo { get; }
        float RestartEloFactor { get; }
        int RankingsCount { get; }
        int PreSeasonDuration { get; }
        int RewardCount { get; }

        string GetRankingName(int rankingPosition);
        bool IsWeekDayIgnored(int dayIndex);
        void AssociateWith(SeasonStaticModel template);
        void AddReward(ISeasonReward reward);
        bool HasReward(ISeasonReward reward);
    }
}
