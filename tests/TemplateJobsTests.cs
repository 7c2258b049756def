using System.Linq;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Analytics.Events;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Popups;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.game.ui;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// 002's game template from the host's start: the splash's progress and user info, the
    /// welcome back with money earned away, and the analytics fan-out.
    /// </summary>
    public class TemplateJobsTests
    {
        private static DiContainer Container => ProjectContext.Instance.Container;

        private static MarketModel Market()
        {
            return Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
        }

        [Fact]
        public void TheSplashShowsTheLoadProgressTheVersionAndTheLoggedInPlayersId()
        {
            Host.Game game = Boot.Start();
            SplashScreen splash = null;
            while (splash == null) { game.Wait(0.1f); splash = Object.FindObjectOfType<SplashScreen>(); }
            // An empty bar still shows a sliver until the game scene loads.
            Assert.Equal(0.01f, splash.progressBar.value);
            game.Wait(1.5f);
            Assert.Equal(1f, splash.progressBar.value);
            Assert.Equal("v0.1", GameObject.Find("VersionLabel").GetComponent<TextMeshProUGUI>().text);
            string id = Container.Resolve<UserModel>("localplayer").id_user;
            Assert.False(string.IsNullOrEmpty(id));
            Assert.Equal(id, GameObject.Find("UserIdLabel").GetComponent<TextMeshProUGUI>().text);
        }

        /// <summary>
        /// A market with built shops is saved, then the host starts again: an hour away (faked by
        /// the kernel settings) shows the money in the welcome-back menu and collecting adds it;
        /// under two minutes away adds it at once.
        /// </summary>
        [Fact]
        public void MoneyEarnedAnHourAwayWaitsInTheWelcomeBackMenuAndLessThanTwoMinutesIsAddedAtOnce()
        {
            string device = Boot.NewDataPath();
            Host.Game game = Boot.Start(device);
            game.Wait(3f);
            // A market never saved has no time away.
            Assert.Equal(0, Market().timestamp);
            foreach (Zaltanix.IdleMarket.Tutorial.ETutorial tutorial in Host.Scenes.TutorialAwaits.Keys) Object.FindObjectOfType<GameplaySystem>().TutorialSystem.Complete(tutorial);
            Object.FindObjectOfType<SaveSystem>().Save(false);

            game = Boot.Start(device);
            Host.Scenes.kernelSettings.forceTimeElapsed = 1;
            game.Wait(3f);
            LabelPopup menu = Object.FindObjectsOfType<LabelPopup>(true).Single();
            Assert.True(menu.IsVisible);
            Assert.InRange(Container.Resolve<ServerTimeController>().GetServerTimestamp() - Market().timestamp, 3600, 3610);
            double pending = Market().moneyPending, money = Market().money;
            Assert.True(pending > 0);
            Assert.False(GameObject.Find("TaskShowWelcomeBackMenu").GetComponent<zaltanix.taskmanager.Task>().completed);
            menu.transform.Find("CloseButton").GetComponent<MarketButton>().onClick.Invoke();
            game.Wait(2f);
            Assert.Equal(0, Market().moneyPending);
            Assert.InRange(Market().money - money, pending, pending + 100);
            Assert.True(GameObject.Find("TaskShowWelcomeBackMenu").GetComponent<zaltanix.taskmanager.Task>().completed);

            // The server's clock set a minute and a half back, as a server answer would: the save
            // is about a minute old when the host starts again.
            ServerTimeController clock = Container.Resolve<ServerTimeController>();
            clock.SetServerTimestamp(clock.GetServerTimestamp() - 90);
            Object.FindObjectOfType<SaveSystem>().Save(false);
            money = Market().money;
            game = Boot.Start(device);
            game.Wait(3f);
            Assert.False(Object.FindObjectsOfType<LabelPopup>(true).Single().IsVisible);
            Assert.Equal(0, Market().moneyPending);
            Assert.True(Market().money > money + 100);
        }

        [Fact]
        public void DesignEventsGoToGameAnalyticsOnlyMilestonesOnceAndTheRestToEveryProvider()
        {
            Host.Game game = Boot.Start();
            game.Wait(2f);
            IAnalyticsProvider analytics = Container.Resolve<IAnalyticsProvider>();
            GameAnalytics.SentEvents.Clear();

            // Facebook refuses a design event without parameters: it is not asked.
            Assert.True(analytics.SendEvent(new DesignEvent("Opened", null, new[] { "Menu" })));
            Assert.True(analytics.SendEvent(new MilestoneEvent("VIDEO", new[] { "Videos" }, 5)));
            Assert.False(analytics.SendEvent(new MilestoneEvent("VIDEO", new[] { "Videos" }, 5)));
            Assert.True(analytics.SendEvent(new ResourceEvent(ResourceEvent.EType.IN, "shop", "BAKERY", 10, "gems_1")));
            Assert.Equal(new[] { "design:Menu:Opened", "design:Videos:VIDEO_5:5", "resource:Source:gems:10:shop:BAKERY" }, GameAnalytics.SentEvents);
        }
    }
}
