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
        /// A saved market about a minute old when the host starts again: what it earned is added
        /// at once, with no welcome-back menu (an hour away is TemplateTests' case).
        /// </summary>
        [Fact]
        public void MoneyEarnedLessThanTwoMinutesAwayIsAddedAtOnce()
        {
            string device = Boot.NewDataPath();
            Host.Game game = Boot.Start(device);
            game.Wait(3f);
            foreach (Zaltanix.IdleMarket.Tutorial.ETutorial tutorial in Host.Scenes.TutorialAwaits.Keys) Object.FindObjectOfType<GameplaySystem>().TutorialSystem.Complete(tutorial);
            // The server's clock set a minute and a half back, as a server answer would: the save
            // is about a minute old when the host starts again.
            ServerTimeController clock = Container.Resolve<ServerTimeController>();
            clock.SetServerTimestamp(clock.GetServerTimestamp() - 90);
            Object.FindObjectOfType<SaveSystem>().Save(false);
            double money = Market().money;

            game = Boot.Start(device);
            game.Wait(3f);
            Assert.True(GameObject.Find("TaskShowWelcomeBackMenu").GetComponent<zaltanix.taskmanager.Task>().completed);
            Assert.False(Object.FindObjectsOfType<LabelPopup>(true).Single().IsVisible);
            Assert.Equal(0, Market().moneyPending);
            Assert.True(Market().money > money + 50);
        }

        [Fact]
        public void DesignEventsGoToGameAnalyticsOnlyMilestonesOnceAndTheRestToEveryProvider()
        {
            GameAnalytics.SettingsGA.ResourceCurrencies.Add("gems_1");
            Host.Game game = Boot.Start();
            game.Wait(2f);
            IAnalyticsProvider analytics = Container.Resolve<IAnalyticsProvider>();
            GameAnalytics.SentEvents.Clear();
            // A registered currency takes the name that its resource events give it.
            Assert.Equal("gems", GameAnalytics.SettingsGA.ResourceCurrencies.Last());
            GameAnalytics.SettingsGA.ResourceCurrencies.Clear();

            // Facebook refuses a design event without parameters: it is not asked.
            Assert.True(analytics.SendEvent(new DesignEvent("Opened", null, new[] { "Menu" })));
            Assert.True(analytics.SendEvent(new MilestoneEvent("VIDEO", new[] { "Videos" }, 5)));
            Assert.False(analytics.SendEvent(new MilestoneEvent("VIDEO", new[] { "Videos" }, 5)));
            Assert.True(analytics.SendEvent(new ResourceEvent(ResourceEvent.EType.IN, "shop", "BAKERY", 10, "gems_1")));
            Assert.Equal(new[] { "design:Menu:Opened", "design:Videos:VIDEO_5:5", "resource:Source:gems:10:shop:BAKERY" }, GameAnalytics.SentEvents);

            // A price is sent in whole cents.
            Assert.True(analytics.SendEvent(new BusinessEvent("gems", "GEMS_PACK_100", 4.99f, "4.99", "EUR", "shop")));
            Assert.Contains("business:EUR:499:gems:GEMS_PACK_100", GameAnalytics.SentEvents);
        }
    
        [Fact]
        public void TheGoldButtonLeavesTheMarketUnlessLogControlOpensItAndThenGivesMoneyAndDiamonds()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            Assert.Null(GameObject.Find("GoldButton"));

            game = Boot.Start();
            LogControl.Instance.isOpenGold = true;
            game.Wait(3f);
            double money = Market().money;
            int diamonds = DataManager.GetCount(1);
            Assert.True(game.Click("AddMoneyButton"));
            Assert.True(game.Click("AddDiamondButton"));
            Assert.InRange(Market().money, money * 101, money * 101 + 1);
            Assert.Equal(diamonds + 100, DataManager.GetCount(1));
        }

        /// <summary>
        /// The scenery pieces that a scene places and no code names, on objects built here: a walk
        /// path finds the point past the walker and bakes its curve through the last point, a
        /// pulsing scale, the prestige flight and a particle delay set once.
        /// </summary>
        [Fact]
        public void TheSceneryHelpersMoveWhatTheSceneGivesThem()
        {
            Host.Game game = Boot.Start();
            WalkPathControl path = new GameObject("Path").AddComponent<WalkPathControl>();
            path.pointPath = new[] { new Vector3(40, 0, 0), new Vector3(30, 0, 0), new Vector3(20, 0, 0), new Vector3(10, 0, 0), Vector3.zero };
            Transform walker = new GameObject("Walker").transform;
            walker.position = new Vector3(15, 0, 0);
            Assert.Equal(4, path.GetNextPosX(walker, 1));
            foreach (Vector3 point in new[] { Vector3.zero, new Vector3(5, 5, 0), new Vector3(10, 0, 0) })
            {
                path.AddPathPoint();
                path.pathPointList[path.pathPointList.Count - 1].localPosition = point;
            }
            path.walkPathType = WalkPathType.Spline;
            path.pathPrecision = 5;
            // The inspector's context menu bakes the curve.
            typeof(WalkPathControl).GetMethod("InitBeiSaiEr", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(path, null);
            Assert.Equal(5, path.pointPath.Length);
            Assert.Equal(Vector3.zero, path.pointPath[0]);
            Assert.Equal(new Vector3(5, 2.5f, 0), path.pointPath[2]);
            Assert.Equal(new Vector3(10, 0, 0), path.pointPath[4]);

            GameObject pulse = new GameObject("Pulse");
            pulse.AddComponent<DOTweenScale>();
            game.Wait(0.5f);
            Assert.InRange(pulse.transform.localScale.x, 1.19f, 1.2f);
            pulse.SetActive(false);
            pulse.SetActive(true);
            Assert.Equal(Vector3.one, pulse.transform.localScale);

            PrestigeControl prestige = new GameObject("Prestige").AddComponent<PrestigeControl>();
            prestige.gameObject.SetActive(false);
            prestige.planeObj = new GameObject("Plane");
            prestige.lineParList = new[] { new GameObject("Line").AddComponent<ParticleSystem>() };
            prestige.gameObject.SetActive(true);
            Assert.Equal(-58f, prestige.planeObj.transform.localPosition.z);
            Assert.True(prestige.lineParList[0].isPlaying);
            game.Wait(8.1f);
            Assert.Equal(1032f, prestige.planeObj.transform.localPosition.z);

            GameObject effect = new GameObject("Effect");
            effect.SetActive(false);
            ParticleSystem sparks = Host.Scenes.Child(effect, "Sparks").AddComponent<ParticleSystem>();
            effect.AddComponent<Delay>().delayTime = 2f;
            effect.SetActive(true);
            effect.SetActive(false);
            effect.SetActive(true);
            Assert.Equal(2f, sparks.main.startDelay.constant);
        }
    }
}
