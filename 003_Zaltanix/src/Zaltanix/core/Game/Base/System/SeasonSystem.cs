/*
 * Works out season timing and season rewards from the current calendar window instead of stored
 * dates. A season's Period picks the current UTC day, the week from StartOfWeek with Monday, or
 * the month, and its PreSeasonDuration moves the playable start forward inside that window.
 * Durations, elapsed time, remaining time and pre-season figures are differences between these
 * window bounds and the server timestamp. Rewards are chosen by walking a season's rewards in
 * order and testing the user's entry in a named ranking against each reward's Elo, position or
 * percentage rule.
 */
using System;
using System.Collections.Generic;

using zaltanix.ranking;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls.receives;

using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Base.Model.Seasons;

using Zenject;

namespace Zaltanix.Core.Game.Base.System
{
    /// <summary>
    /// Holds no state of its own: every call reads the warehouses and the clocks again, so results
    /// change as the window and server time move on. Initialize does nothing, so no call order is
    /// needed before use.
    /// </summary>
    public class SeasonSystem: IInitializable
    {
        [Inject]
        private IWarehouse<ISeason> _seasonsWarehouse;

        [Inject]
        private IRankingController _rankingController;
        
        [Inject]
        private ServerTimeController _serverTimeController;

        public void Initialize()
        {
        }

        /// <summary>
        /// Walks the warehouse in its enumeration order and returns the first non-null season that
        /// HasFinished reports as not finished, or null if there is none. HasFinished is false for
        /// unhandled periods, so such a season counts as not finished.
        /// </summary>
        public ISeason GetFirstNotFinishedSeason()
        {
            ISeason seasonSelected = null;
            foreach (var currentSeason in _seasonsWarehouse)
            {
                if (currentSeason != null && !HasFinished(currentSeason.Id))
                {
                    return currentSeason;
                }
            }

            return seasonSelected;
        }

        public int CalculateDuration(string seasonId, bool includePreSeason = false)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return 0;
            }

            int startTime = 0;
            int endTime = 0;
            // The flag works in reverse of what it might suggest: leaving the pre-season out moves
            // the start forward by PreSeasonDuration, while including it keeps the start at the
            // window boundary. For example, if ToTimestamp counts seconds, a daily season with
            // PreSeasonDuration 3600 spans 86400 with the pre-season and 82800 without it.
            int preSeasonDuration = !includePreSeason ? season.PreSeasonDuration : 0;
            
            // A Period outside the three handled values leaves both bounds at 0, so the duration
            // is 0.
            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    startTime = CalculateStartTimeForDailySeason(preSeasonDuration);
                    endTime = CalculateEndTimeForDailySeason();
                    break;
                case ESeasonPeriod.WEEKLY:
                    startTime = CalculateStartTimeForWeeklySeason(preSeasonDuration);
                    endTime = CalculateEndTimeForWeeklySeason();
                    break;
                case ESeasonPeriod.MONTHLY:
                    startTime = CalculateStartTimeForMonthlySeason(preSeasonDuration);
                    endTime = CalculateEndTimeForMonthlySeason();
                    break;
            }
            
            return endTime - startTime;
        }
        
        /// <summary>
        /// The shared end time cancels in the subtraction. For a handled period this equals the
        /// season's PreSeasonDuration; for a missing season or an unhandled period it is 0.
        /// </summary>
        public int CalculatePreSeasonDuration(string seasonId)
        {
            int durationWithPreSeason = CalculateDuration(seasonId, true);
            int durationWithOutPreSeason = CalculateDuration(seasonId, false);
            return durationWithPreSeason - durationWithOutPreSeason;
        }        

        /// <summary>
        /// Measured from the same start that CalculateDuration uses, so the value is negative while
        /// the server time is still before that start. When includePreSeason is false, this holds
        /// during the pre-season.
        /// </summary>
        public int CalculateSecondsElapsed(string seasonId, bool includePreSeason = false)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return 0;
            }

            int startTime = 0;
            int preSeasonDuration = !includePreSeason ? season.PreSeasonDuration : 0;

            // An unhandled Period keeps startTime at 0, so the result is the raw server timestamp.
            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    startTime = CalculateStartTimeForDailySeason(preSeasonDuration);
                    break;
                case ESeasonPeriod.WEEKLY:
                    startTime = CalculateStartTimeForWeeklySeason(preSeasonDuration);
                    break;
                case ESeasonPeriod.MONTHLY:
                    startTime = CalculateStartTimeForMonthlySeason(preSeasonDuration);
                    break;
            }
                        
            return _serverTimeController.GetServerTimestamp() - startTime;
        }

        /// <summary>
        /// The shared start cancels out, leaving the window end minus the server time. With end
        /// 1000, now 700 and start s, the duration 1000 - s and the elapsed time 700 - s give 300.
        /// The result goes negative once the server time passes the end of the device's current
        /// window.
        /// </summary>
        public int CalculateSecondsRemaining(string seasonId)
        {
            int duration = CalculateDuration(seasonId, false);
            int secondsElapsed = CalculateSecondsElapsed(seasonId, false);
            int secondsRemaining = duration - secondsElapsed;
            return secondsRemaining;
        }        

        /// <summary>
        /// Both terms are measured from the window boundary. With a pre-season of 3600 and 1000
        /// elapsed since the boundary, 2600 remains. Past the pre-season the result is clamped to
        /// 0, and exactly at its end the subtraction also gives 0.
        /// </summary>
        public int CalculatePreSeasonSecondsRemaining(string seasonId)
        {
            int preSeasonDuration = CalculatePreSeasonDuration(seasonId);
            int preSeasonSecondsElapsed = CalculateSecondsElapsed(seasonId, true);

            if (preSeasonSecondsElapsed > preSeasonDuration)
            {
                return 0;
            }

            int secondsRemaining = preSeasonDuration - preSeasonSecondsElapsed;
            return secondsRemaining;
        }

        public bool HasStarted(string seasonId)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return false;
            }

            // True once the server time reaches the window start plus PreSeasonDuration, so a
            // season still in its pre-season has not started.
            return CalculateSecondsElapsed(seasonId) >= 0;
        }        

        public bool IsPreSeason(string seasonId)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return false;
            }

            int preSeasonDuration = CalculatePreSeasonDuration(seasonId);
            // True while less than PreSeasonDuration has passed since the window boundary. A
            // negative elapsed value, where the server clock is behind the window start, also
            // counts as pre-season. With PreSeasonDuration 0 this is true only while elapsed is
            // negative.
            return CalculateSecondsElapsed(seasonId, true) < preSeasonDuration;
        }

        /// <summary>
        /// Compares the server timestamp with the end of the current window for the season's
        /// Period. Window bounds come from the device's DateTime.UtcNow while the current time
        /// comes from the server, so this turns true only when the server time reaches or passes
        /// the end of the device's current day, week or month. Missing seasons and unhandled
        /// periods report false.
        /// </summary>
        public bool HasFinished(string seasonId)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return false;
            }

            switch (season.Period)
            {
                case ESeasonPeriod.DAILY:
                    return HasFinishedDailySeason();
                case ESeasonPeriod.WEEKLY:
                    return HasFinishedWeeklySeason();
                case ESeasonPeriod.MONTHLY:
                    return HasFinishedMonthlySeason();
            }

            return false;
        }

        /// <summary>
        /// This is an iterator: nothing runs, not even the season lookup, until the result is
        /// enumerated, and each enumeration reads current data. It yields one entry per non-empty
        /// ranking name in index order, and an entry is null when SelectReward finds no match.
        /// </summary>
        public IEnumerable<ISeasonReward> SelectRewards(string userId, string seasonId)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                yield break;
            }

            for (int index = 0; index < season.RankingsCount; index++)
            {
                string rankingName = season.GetRankingName(index);
                if (!string.IsNullOrEmpty(rankingName))
                {
                    yield return SelectReward(userId, rankingName, seasonId);
                }
            }
        }

        public ISeasonReward SelectReward(string userId, string rankingId, string seasonId)
        {
            ISeason season = _seasonsWarehouse.Find(seasonId);
            if (season == null)
            {
                return null;
            }

            IRankingModel ranking = _rankingController.GetRanking(rankingId);
            if (ranking == null)
            {
                return null;
            }

            // Rewards are tried in the season's order and the first one that passes is returned.
            // Each reward is judged by one rule only, chosen by priority: Elo if MinElo or MaxElo
            // is positive, otherwise position if Position is positive, otherwise percentage. A
            // reward with none of these is skipped.
            foreach (var reward in season)
            {
                bool hasEloRequirement = reward.MinElo > 0 || reward.MaxElo > 0;
                bool hasPositionRequirement = reward.Position > 0;
                bool hasPercentageRequirement = reward.Percentage > 0;

                if (hasEloRequirement)
                {
                    if (!IsValidRewardByElo(userId, ranking, reward))
                    {
                        continue;
                    }
                    
                    return reward;
                }
                
                if (hasPositionRequirement)
                {
                    if (!IsValidRewardByPosition(userId, ranking, reward))
                    {
                        continue;
                    }
                    
                    return reward;
                }

                if (hasPercentageRequirement)
                {
                    if (!IsValidRewardByPercentage(userId, ranking, reward))
                    {
                        continue;
                    }

                    return reward;
                }
            }

            return null;
        }

        /// <summary>
        /// Position counts from 1 and the ranking index from 0: with Position 3, entries at indexes
        /// 0, 1 and 2 qualify. The scan continues past an entry for userId that does not qualify,
        /// so any of the user's entries may pass.
        /// </summary>
        private static bool IsValidRewardByPosition(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (int index = 0; index < ranking.GetRankingCount(); index++)
            {
                if (ranking.GetRankingItem(index).id_user != userId)
                {
                    continue;
                }

                if (index <= reward.Position - 1)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsValidRewardByPercentage(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (int index = 0; index < ranking.GetRankingCount(); index++)
            {
                if (ranking.GetRankingItem(index).id_user != userId)
                {
                    continue;
                }

                // Gives the rank as a percentage from top (0) to bottom (100). In a ranking of 11
                // entries, index 2 gives 2 / 10 * 100 = 20, which passes a Percentage of 20 or
                // more. With a single entry the float division is 0/0, which is NaN, and the
                // comparison below is false.
                var value = ((float)index / ((float)ranking.GetRankingCount() - 1)) * 100;
          
                if (value <= reward.Percentage)
                {
                    return true;
                }            
            }

            return false;
        }

        private static bool IsValidRewardByElo(string userId, IRankingModel ranking, ISeasonReward reward)
        {
            for (int index = 0; index < ranking.GetRankingCount(); index++)
            {
                RankingItemModel rankingItem = ranking.GetRankingItem(index);
                
                if (rankingItem.id_user != userId)
                {
                    continue;
                }

                // MinElo is inclusive and MaxElo exclusive: with MinElo 1000 and MaxElo 1200, a
                // score of 1000 passes and 1200 does not.
                if (rankingItem.ranking_score >= reward.MinElo && rankingItem.ranking_score < reward.MaxElo)
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasFinishedDailySeason()
        {
            int currentTimestamp = _serverTimeController.GetServerTimestamp();
            int endTime = CalculateEndTimeForDailySeason();
            return currentTimestamp >= endTime;
        }

        private bool HasFinishedWeeklySeason()
        {
            int currentTimestamp = _serverTimeController.GetServerTimestamp();
            int endTime = CalculateEndTimeForWeeklySeason();
            return currentTimestamp >= endTime;
        }

        private bool HasFinishedMonthlySeason()
        {
            int currentTimestamp = _serverTimeController.GetServerTimestamp();
            int endTime = CalculateEndTimeForMonthlySeason();
            return currentTimestamp >= endTime;
        }
        
        /// <summary>
        /// Midnight of the device's current UTC date, built from DateTime.UtcNow, plus the
        /// pre-season offset.
        /// </summary>
        private static int CalculateStartTimeForDailySeason(int preSeasonDuration = 0)
        {            
            int startTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0).ToTimestamp();
            return startTime + preSeasonDuration;
        }

        private static int CalculateStartTimeForWeeklySeason(int preSeasonDuration = 0)
        {
            // The week start comes from the StartOfWeek extension with Monday, and
            // CalculateEndTimeForWeeklySeason adds 7 days to the same value.
            int startTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0).StartOfWeek(DayOfWeek.Monday).ToTimestamp();
            return startTime + preSeasonDuration;
        }

        private static int CalculateStartTimeForMonthlySeason(int preSeasonDuration = 0)
        {            
            // Midnight on the first day of the device's current UTC month, plus the pre-season
            // offset.
            int startTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1).ToTimestamp();
            return startTime + preSeasonDuration;
        }

        private static int CalculateEndTimeForDailySeason()
        {            
            var endTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0);
            // The next midnight, so the daily window is exactly one day long.
            return endTime.AddDays(1).ToTimestamp();
        }

        private static int CalculateEndTimeForWeeklySeason()
        {            
            var endTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 0, 0, 0).StartOfWeek(DayOfWeek.Monday);
            return endTime.AddDays(7).ToTimestamp();
        }

        private static int CalculateEndTimeForMonthlySeason()
        {            
            var endTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);            
            // Ends at 00:00 on the first day of the next month, so the final day falls inside the
            // monthly window.
            return endTime.AddMonths(1).ToTimestamp();
        }   
    }
}
