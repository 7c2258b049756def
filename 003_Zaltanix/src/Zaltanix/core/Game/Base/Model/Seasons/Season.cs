/*
 * Season model built in two steps: construction creates an empty reward list, then AssociateWith
 * attaches the static template and parses its mode and start strings into enums. Most settings are
 * read straight from the template, so AssociateWith must run before they are used. Rewards are
 * added one by one, and the season enumerates them in insertion order.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    using global::System.Collections;
    using global::System.Collections.Generic;
    using Utils.ExtensionMethods;

    public class Season : ISeason
    {
        public SeasonStaticModel Template { get; private set; }

        /// <summary>
        /// Setting Id writes into the template object.
        /// </summary>
        public string Id
        {
            get => Template.id;
            set => Template.id = value;
        }
        public ESeasonMode Mode { get; private set; }
        public bool ReduceEloOnRestart => Template.elo_reduction;
        public string PrizesPrefix => Template.prizes_prefix;
        public ESeasonPeriod Period { get; private set; }
        public string MessagesLanguageKey { get => Template.language_key; }
        public bool DeleteRankingOnRestart { get => Template.delete_ranking; }
        public int RestartBaseElo { get => Template.elo_base; }
        public float RestartEloFactor { get => Template.elo_reduce; }
        public int RankingsCount { get => Template.ranking_names.Length; }
        public int PreSeasonDuration { get => Template.pre_season_duration; }

        public int RewardCount => _rewards.Count;

        private readonly List<ISeasonReward> _rewards;

        /// <summary>
        /// Out-of-range positions give an empty string instead of throwing.
        /// </summary>
        public string GetRankingName(int rankingPosition)
        {
            return rankingPosition < 0 || rankingPosition >= Template.ranking_names.Length ? string.Empty : Template.ranking_names[rankingPosition];
        }

        /// <summary>
        /// Linear scan; with ignore_week_days {0, 6}, dayIndex 6 returns true and 3 returns false.
        /// </summary>
        public bool IsWeekDayIgnored(int dayIndex)
        {
            foreach (int ignoredDayIndex in Template.ignore_week_days)
            {
                if (ignoredDayIndex == dayIndex)
                {
                    return true;
                }

            }

            return false;
        }

        public IEnumerator<ISeasonReward> GetEnumerator()
        {
            return _rewards.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Season()
        {
            _rewards = new List<ISeasonReward>();
        }

        public void AssociateWith(SeasonStaticModel template)
        {
            Template = template;
            Mode = template.mode.ToEnum(ESeasonMode.Synchronous);
            // Period is parsed from the template's start field, falling back to DAILY; mode falls
            // back to Synchronous.
            Period = template.start.ToEnum(ESeasonPeriod.DAILY);
        }

        public void AddReward(ISeasonReward reward)
        {
            // Null rewards are dropped; duplicates are not checked and are stored again.
            if (reward == null)
            {
                return;
            }
            _rewards.Add(reward);
        }

        public bool HasReward(ISeasonReward reward)
        {
            if (reward == null)
            {
                return false;
            }

            // Contains uses the reward's Equals, which is reference equality unless the
            // implementing type overrides it.
            return _rewards.Contains(reward);
        }
    }
}
