/*
 * Boots the game and resolves each system from the project container, then makes one call and
 * waits for its callback. Start loads the cached gamedata bundle into the static model and, when
 * asked, logs in first. Replies from the server come on the wall clock, so WaitFor keeps stepping
 * frames until a condition holds or 5 real seconds pass. Asserts cover a daily cap on ads, a
 * purchase that ends cancelled, a claim that fails with an error code, and a combat log refresh
 * that succeeds.
 */
using System.Collections.Generic;
using Xunit;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.inapp;
using zaltanix.video;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Events;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Kernel;
using Zenject;
using Host;

namespace Game.Tests
{
    /// <summary>
    /// 003's game systems as the project context binds them: video ads, sales, inbox and combat log.
    /// </summary>
    public class GameSystemsTests
    {
        /// <summary>
        /// The login callback only sets a flag and the failure callback is empty, so a failed login
        /// shows up only as WaitFor timing out and the assert failing.
        /// </summary>
        private static DiContainer Start(out Host.Game game, bool login)
        {
            game = Boot.Start();
            DiContainer container = ProjectContext.Instance.Container;
            var staticModel = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameStaticModel>();
            // The assert stops the test at once if the cached gamedata bundle is not used.
            Assert.True(staticModel.UseBundleInCache(staticModel, "gamedata", ""));
            if (login)
            {
                bool loggedIn = false;
                container.Resolve<ICallUserController>().Login(() => loggedIn = true, (result, code) => { }, null);
                Assert.True(WaitFor(game, () => loggedIn));
            }
            return container;
        }

        /// <summary>
        /// Runs frames until the condition holds: the server answers in real time, not in frames.
        /// </summary>
        private static bool WaitFor(Host.Game game, System.Func<bool> condition)
        {
            // The loop is bounded by a Stopwatch rather than by game time. Each pass advances the
            // game 0.05 s and sleeps 5 ms, so a reply that arrives in real time can be handled
            // between frames. The final condition() call reports the state after a timeout too.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < 5)
            {
                game.Wait(0.05f);
                System.Threading.Thread.Sleep(5);
            }
            return condition();
        }

        [Fact]
        public void ARewardedVideoPlaysToItsEndUntilTheDailyCap()
        {
            DiContainer container = Start(out Host.Game game, false);
            VideoAdSystem videos = container.Resolve<VideoAdSystem>();
            var finished = new List<VideoPlaybackFinishedEvent>();
            // The handler casts each event to its concrete type so the list can count finished
            // playbacks.
            container.Resolve<IMessageBusGlobalSubscriber>().Subscribe<VideoPlaybackFinishedEvent>(e => finished.Add((VideoPlaybackFinishedEvent)e));
            videos.Initialize();
            // Gives Initialize 0.2 s of game time before the first request.
            game.Wait(0.2f);
            var shown = new List<bool>();

            // Three requests 0.2 s apart: the first two play to the end and the third is refused.
            // The cap shows as the third false, with two videos counted today and two finished
            // events.
            for (int i = 0; i < 3; i++)
            {
                videos.ShowVideo("MAIN_MENU", watched => shown.Add(watched));
                game.Wait(0.2f);
            }

            Assert.Equal(new[] { true, true, false }, shown);
            Assert.Equal(2, videos.VideosWatchedToday);
            Assert.Equal(2, finished.Count);
        }

        [Fact]
        public void ASaleBoughtInTheStoreEndsUnpaid()
        {
            DiContainer container = Start(out Host.Game game, true);
            var dynamicModel = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            // The sale enters the local player's dynamic model, and the refresh builds the
            // warehouse entry that Find returns next.
            dynamicModel.sales["SALE_1"] = new SaleDynamicModel { id = "SALE_1", in_app = "" };
            ISalesSystem sales = container.Resolve<ISalesSystem>();
            sales.RefreshWarehouses();
            ISale sale = container.Resolve<IWarehouse<ISale>>().Find("SALE_1");
            // The in-app data is set on the warehouse entry after the refresh and points at the
            // first store SKU.
            sale.InApp = new InAppStaticModel { id = "GEMS_1", code = "GEMS", sku = Scenes.StoreSkus[0], resource1 = "gems", amount1 = 80, resource2 = "-", resource3 = "-" };
            bool failed = false, bought = false;

            // The success callback must never run. The failure callback ends the wait, and the
            // in-app system's last result then reads CANCEL.
            sales.Purchase("SALE_1", call => bought = true, () => failed = true);

            Assert.True(WaitFor(game, () => failed));
            Assert.False(bought);
            Assert.Equal(PURCHASE_RESULT.CANCEL, container.Resolve<IInAppSystem>().LastPurchaseResult);
        }

        [Fact]
        public void TheInboxRefreshesAndAMessageThatIsNotThereCannotBeClaimed()
        {
            DiContainer container = Start(out Host.Game game, true);
            CoreInBoxSystem inbox = container.Resolve<CoreInBoxSystem>();
            // A fresh InBox model lets the test watch last_refresh leave 0 and check whether M1
            // survives.
            var model = new InBoxModel();
            container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer").inbox = model;
            model.messages["M1"] = new Message { id = "M1" };
            int failedWith = 0;

            inbox.Refresh(null, null);
            // Refresh and Claim are started together without waiting. WaitFor needs both the
            // claim's error code and a nonzero last_refresh before it returns.
            inbox.Claim("M1", null, call => failedWith = call.errorCode);

            Assert.True(WaitFor(game, () => failedWith != 0 && model.last_refresh != 0));
            Assert.Equal(1201, failedWith);
            // The failed claim leaves M1 in the local model.
            Assert.True(model.messages.ContainsKey("M1"));
        }

        [Fact]
        public void TheCombatLogRefreshesThroughTheServer()
        {
            DiContainer container = Start(out Host.Game game, true);
            // The nullable bool tells "no reply yet" apart from a reply of false.
            bool? replied = null;

            container.Resolve<ICombatLogSystem>().RefreshData(ok => replied = ok);

            Assert.True(WaitFor(game, () => replied.HasValue));
            Assert.True(replied);
        }
    }
}
