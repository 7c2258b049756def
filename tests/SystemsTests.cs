/*
 * Tests the quest, season, clan and assertion systems that the project context binds, after a
 * login. StartLoggedIn waits two seconds for the login, and WaitFor runs frames until a condition
 * holds or five real seconds pass, since the server answers in real time. The quest test seeds
 * static and dynamic models, refreshes from the server, completes a quest through its statistic
 * and claims it twice. The season test registers three seasons and checks their lengths against
 * today's date. The clan test goes through create, find, join, kick and leave on the server. The
 * assertion test counts the analytics events that checks send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.Frameworks.Clans.Events;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Frameworks.Clans.Systems.Responses;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Kernel;
using zaltanix;
using zaltanix.corebase.user;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// 003's quests, seasons, clans and assertions as the project context binds them, for a
    /// player logged in from the host's start.
    /// </summary>
    public class SystemsTests
    {
        private static DiContainer Container => ProjectContext.Instance.Container;

        private static Host.Game StartLoggedIn()
        {
            Host.Game game = Boot.Start();
            game.Wait(2f);
            return game;
        }

        /// <summary>
        /// Runs frames until the condition holds: the server answers in real time, not in frames.
        /// </summary>
        private static bool WaitFor(Host.Game game, Func<bool> condition)
        {
            // Each pass runs 0.05 s of frames and sleeps 5 ms, until the condition holds or five
            // seconds of real time pass.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < 5)
            {
                game.Wait(0.05f);
                System.Threading.Thread.Sleep(5);
            }
            // The condition is read once more, so one met on the last pass counts and a timeout
            // returns false to the caller's assertion.
            return condition();
        }

        [Fact]
        public void AQuestComesInWithACallIsCompletedByItsStatisticAndIsClaimedOnce()
        {
            Host.Game game = StartLoggedIn();
            var staticModel = Container.Resolve<MarketGameStaticModel>();
            var dynamicModel = Container.Resolve<MarketGameDynamicModel>("localplayer");
            // The quest wants a SALES progress of 3, counted from the start amount of 2 given at
            // 677.
            staticModel.SetQuest("SELL_3", new QuestStaticModel
            {
                id = "SELL_3", reward_resource = new[] { "gems" }, reward_amount = new[] { 5 }, goal_check = new[] { "CHECK_STATISTIC" },
                goal_context = new[] { "LOCAL" }, goal_parameter = new[] { "SALES" }, goal_value = new[] { 3 }
            });
            // An end date of int.MaxValue keeps the group open, so the quest is available at 687.
            staticModel.SetQuestGroup("DAILY", new QuestGroupStaticModel { id = "DAILY", end_date = int.MaxValue });
            dynamicModel.SetQuest("q1", new QuestDynamicModel { id = "q1", template_id = "SELL_3", goal_start_amount = new[] { 2 } });
            dynamicModel.SetQuestsGroup("g1", new QuestGroupDynamicModel { id = "g1", template_id = "DAILY", quests = new[] { "q1" } });
            dynamicModel.statistics["SALES"] = new StatisticsDynamicModel { id = "SALES", int_value = 2 };
            QuestsSystem quests = Container.Resolve<QuestsSystem>();

            bool refreshed = false;
            // The refresh goes to the server, so its end is waited for in real time.
            quests.Refresh(call => refreshed = true, null);
            Assert.True(WaitFor(game, () => refreshed));
            QuestGroup group = Container.Resolve<IWarehouse<QuestGroup>>().Find("g1");
            Quest quest = group.Quests["q1"];
            Assert.True(quests.IsQuestAvailable(group, quest));
            // With SALES still at 2 no quest has any progress.
            Assert.False(quests.CheckQuestsCompletion());

            Container.Resolve<StatisticsSystem>().AddProgress("SALES", 1);
            // SALES is now 3, a progress of 3 - 2 = 1, short of the goal of 3.
            Assert.False(quests.CheckQuestCompletion(quest));
            Container.Resolve<StatisticsSystem>().AddProgress("SALES", 2);
            // SALES is now 5, and progress is 5 - 2 = 3, which meets the goal.
            Assert.Equal(3, quests.GetCurrentProgress("CHECK_STATISTIC", Quest.EContext.LOCAL, "SALES", 2));
            Assert.True(quests.CheckQuestCompletion(quest));

            int gems = Container.Resolve<UserController>().GetResourceAmount("gems");
            var ends = new List<int>();
            quests.Claim(group, quest, call => ends.Add(call.errorCode), call => ends.Add(call.errorCode));
            // The reward and the removal show right after the claim, before any frame runs.
            Assert.Equal(gems + 5, Container.Resolve<UserController>().GetResourceAmount("gems"));
            Assert.Null(Container.Resolve<IWarehouse<Quest>>().Find("q1"));
            Assert.Null(dynamicModel.GetQuest("q1"));
            // The second claim of the same quest reaches the server, which answers
            // QuestsAlreadyClaimed; both callbacks record the error code, so the first end is
            // ResultOK.
            quests.Claim(group, quest, call => ends.Add(call.errorCode), call => ends.Add(call.errorCode));
            Assert.True(WaitFor(game, () => ends.Count == 2));
            Assert.Equal(new[] { ErrorCodes.ResultOK, ErrorCodes.QuestsAlreadyClaimed }, ends);
        }

        [Fact]
        public void AWeeklySeasonRunsFromMondayWithItsPreSeasonAndTakesTheRewardsOfItsPrefix()
        {
            StartLoggedIn();
            var rewards = Container.Resolve<IWarehouse<ISeasonReward>>();
            // Two rewards are registered by id; the weekly season's WEEKLY_ prefix matches only
            // WEEKLY_TOP.
            foreach (string id in new[] { "WEEKLY_TOP", "DAILY_TOP" })
            {
                ISeasonReward reward = Container.Resolve<SeasonRewardFactory>().Create();
                reward.AssociateWith(new SeasonRewardStaticModel { id = id, position = 3 });
                rewards.Register(id, reward);
            }
            var seasons = Container.Resolve<IWarehouse<ISeason>>();
            ISeason weekly = Container.Resolve<SeasonFactory>().Create();
            // The weekly season has an hour of pre-season from its Monday start.
            weekly.AssociateWith(new SeasonStaticModel { id = "W", mode = "Synchronous", start = "WEEKLY", prizes_prefix = "WEEKLY_", pre_season_duration = 3600 });
            seasons.Register("W", weekly);
            ISeason unknown = Container.Resolve<SeasonFactory>().Create();
            unknown.AssociateWith(new SeasonStaticModel { id = "Y", start = "YEARLY", prizes_prefix = "YEARLY_" });
            seasons.Register("Y", unknown);
            ISeason monthly = Container.Resolve<SeasonFactory>().Create();
            monthly.AssociateWith(new SeasonStaticModel { id = "M", start = "MONTHLY", prizes_prefix = "MONTHLY_" });
            seasons.Register("M", monthly);
            // Run once the seasons and rewards are registered; the prefix match is checked after
            // it at 731.
            seasons.ResolveAllReferences();
            SeasonSystem system = Container.Resolve<SeasonSystem>();

            Assert.Equal(new[] { "WEEKLY_TOP" }, weekly.Select(r => r.Id));
            Assert.Equal(ESeasonMode.Synchronous, weekly.Mode);
            Assert.Same(weekly, system.GetFirstNotFinishedSeason());
            Assert.False(system.HasFinished("W"));
            Assert.Equal(7 * 86400, system.CalculateDuration("W", true));
            Assert.Equal(3600, system.CalculatePreSeasonDuration("W"));
            DateTime now = DateTime.UtcNow;
            // DayOfWeek counts Sunday as 0, so (d + 6) % 7 gives the days since Monday: Wednesday,
            // 3, gives 2, and Sunday gives 6; this is seconds since Monday 00:00 UTC.
            int sinceMonday = (int)(now - now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7))).TotalSeconds;
            // Five seconds either side allow for time passing between the two readings.
            Assert.InRange(system.CalculateSecondsElapsed("W", true), sinceMonday - 5, sinceMonday + 5);
            // The first hour after Monday is pre-season; after it the season has started, so
            // exactly one of the two holds.
            Assert.Equal(sinceMonday < 3600, system.IsPreSeason("W"));
            Assert.Equal(sinceMonday >= 3600, system.HasStarted("W"));

            // An unknown start such as YEARLY gives the daily period, so its length is one day.
            Assert.Equal(ESeasonPeriod.DAILY, unknown.Period);
            Assert.Equal(86400, system.CalculateDuration("Y", true));
            // A monthly season lasts this month's days: a 30-day month gives 2592000 seconds.
            Assert.Equal(DateTime.DaysInMonth(now.Year, now.Month) * 86400, system.CalculateDuration("M", true));
            // An unknown season id gives a length of 0.
            Assert.Equal(0, system.CalculateDuration("NONE"));
        }

        [Fact]
        public void AClanIsCreatedFoundJoinedAndLeftThroughTheServer()
        {
            Host.Game game = StartLoggedIn();
            ClanSystem clans = Container.Resolve<ClanSystem>();
            var events = new List<string>();
            IMessageBusGlobalSubscriber bus = Container.Resolve<IMessageBusGlobalSubscriber>();
            bus.Subscribe<ClanMemberJoinEvent>(e => events.Add("join " + ((ClanMemberJoinEvent)e).ClanId));
            bus.Subscribe<ClanMemberLeaveEvent>(e => events.Add("leave " + ((ClanMemberLeaveEvent)e).ClanId));
            // Ask hands the request a callback that stores the response, then waits in real time
            // for it.
            ClanResponse Ask(Action<Action<ClanResponse>> request)
            {
                ClanResponse response = null;
                request(r => response = r);
                Assert.True(WaitFor(game, () => response != null));
                return response;
            }
            // A random six-character suffix keeps the name new on a server that already holds
            // clans from earlier runs.
            string name = "Grocers " + Guid.NewGuid().ToString("N").Substring(0, 6);
            string me = Container.Resolve<UserModel>("localplayer").id_user;

            ClanResponse created = Ask(done => clans.CreateClan(name, "Fresh fruit", new Dictionary<string, string> { { "flag", "apple" } }, done));
            Assert.True(created.Success);
            Assert.Equal(me, created.Clan.Leader.Id);
            Assert.Equal("apple", created.Clan.GetVisualValue("flag"));
            Assert.Equal(created.Clan.Id, clans.CurrentClanId);
            // The creator already belongs to the clan, so joining it is refused.
            Assert.Equal(ErrorCodes.ClanUserAlreadyBelongsToAClan, Ask(done => clans.JoinClan(created.Clan.Id, done)).ErrorCode);
            // The upper-case name finds the clan, and the result is the same Clan object the
            // creation returned.
            Assert.Same(created.Clan, Ask(done => clans.FindClan(name.ToUpperInvariant(), done)).Clans.Single());
            // Kicking someone who is not a member answers ClanNotInClan.
            Assert.Equal(ErrorCodes.ClanNotInClan, Ask(done => clans.KickPlayer("nobody", done)).ErrorCode);

            Assert.True(Ask(done => clans.LeaveClan(done)).Success);
            Assert.Null(clans.CurrentClanId);
            // Once its only member left, the server no longer has the clan.
            Assert.Equal(ErrorCodes.ClanDoesNotExists, Ask(done => clans.GetClanInfo(created.Clan.Id, done)).ErrorCode);
            // The creation raised a join event and the leave a leave event, in that order.
            Assert.Equal(new[] { "join " + created.Clan.Id, "leave " + created.Clan.Id }, events);
        }

        [Fact]
        public void AFailedCheckSendsAnAssertionErrorToTheAnalytics()
        {
            Boot.Start();
            IAssertionSystem assertions = Container.Resolve<IAssertionSystem>();
            // Cleared so only the events these checks send are counted.
            GameAnalytics.SentEvents.Clear();

            // A passing IsTrue sends nothing.
            Assert.True(assertions.IsTrue(true, "Shop open"));
            // With EErrorMode.None the equal values still return true and send an event, the first
            // of the two counted at 794.
            Assert.True(assertions.IsEqual(5, 5, "Same level", EErrorMode.None));
            // The unequal values return false and send the second event, with the expected value 3
            // and the received 4.
            Assert.False(assertions.IsEqual(3, 4, "Coins differ"));

            Assert.Equal(2, GameAnalytics.SentEvents.Count);
            Assert.StartsWith("error:Debug:Same level\nExpected: Not 5 Received: 5\nStack: ", GameAnalytics.SentEvents[0]);
            Assert.StartsWith("error:Debug:Coins differ\nExpected: 3 Received: 4\nStack: ", GameAnalytics.SentEvents[1]);
        }
    }
}
