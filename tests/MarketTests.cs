/*
 * Drives the market game end to end through the Host harness. Each test boots the host into the
 * market scene with Boot.StartMarket, then reads and changes the live state returned by
 * Boot.Market() and the MarketSystem found in the scene, and moves game time forward with
 * game.Wait or the WaitFor polling helper. The checks cover the scene flow, money and elapsed
 * time, level-ups, hires, research, parking upgrades, ride and shopper phases, offline production,
 * ratings, statistics with achievements and analytics, and local notifications. Where costs
 * matter, a test first sets money to a fixed amount, so each purchase is paid or refused by a
 * known amount.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Frameworks.Achievements.Systems;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.LocalNotification;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Saves;
using zaltanix.coreserver.controllers;
using zaltanix.kernel;
using Zenject;
using Host;

namespace Game.Tests
{
    public class MarketTests
    {
        /// <summary>
        /// The host from its first scene through the splash into "Market - Game".
        /// </summary>
        [Fact]
        public void TheSplashEntersTheGameWhereInitBootsEverySystemAndUpdateTicksThem()
        {
            Host.Game game = Boot.StartMarket();
            // The kernel's current scene must be the market game and the splash scene must no
            // longer be loaded, so the splash has handed over instead of staying open beside the
            // game.
            Assert.Equal(Scenes.MarketGame, Object.FindObjectOfType<Kernel>().currentScene.sceneName);
            Assert.False(SceneManager.GetSceneByName(Scenes.Splash).isLoaded);
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            Assert.True(gameplay.IsRunning);
            // There is one generator controller for each zone listed in Scenes.Zones.
            Assert.Equal(Scenes.Zones.Length, Boot.Market().generatorControllers.Count);
            // The task manager on the EnterTasks object must report its boot as finished before
            // the market state below is read.
            Assert.True(GameObject.Find("EnterTasks").GetComponent<zaltanix.taskmanager.TaskManager>().bootCompleted);

            // The reading is taken before one second of frames and compared with a tolerance of
            // 0.1 either way. For example, 10.0 before and 11.02 after gives 1.02, which is inside
            // [0.9, 1.1].
            float elapsed = (float)Boot.Market().elapsedTime;
            game.Wait(1f);
            Assert.InRange(Boot.Market().elapsedTime - elapsed, 0.9, 1.1);
        }

        [Fact]
        public void MoneyGrowsFromTheMarketAndTheHeaderShowsIt()
        {
            Host.Game game = Boot.StartMarket();
            double money = Boot.Market().money;
            // Show returns the text the named label displays. It is captured before the ten
            // seconds, so a changed text afterwards proves that the header follows the money.
            string shown = Host.Game.Show("MoneyLabel");
            game.Wait(10f);
            Assert.True(Boot.Market().money > money);
            Assert.NotEqual(shown, Host.Game.Show("MoneyLabel"));
        }

        [Fact]
        public void ALevelUpSpendsItsCostBuildsTheShopAndSavesAndTooLittleMoneyRefuses()
        {
            Host.Game game = Boot.StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            // A fixed balance makes the deduction exact. If BuildCost were 100, the balance would
            // have to end at 900.
            Boot.Market().money = 1000;
            double cost = market.GetGeneratorModel("BAKERY").BuildCost;

            Assert.True(market.LevelUpGenerator("BAKERY"));
            Assert.Equal(1000 - cost, Boot.Market().money);
            Assert.Equal(1, market.GetGeneratorModel("BAKERY").level);
            // The first bakery build raises shopsBuilded to 2.
            Assert.Equal(2, Boot.Market().shopsBuilded);
            // The save in PlayerPrefs under SAVE_KEY already holds the new count as JSON. The
            // level-up therefore saves without a separate Save call.
            Assert.Contains("\"shopsBuilded\":2", PlayerPrefs.GetString(SaveSystem.SAVE_KEY));

            // With no money, the same level-up returns false and the level stays at 1.
            Boot.Market().money = 0;
            Assert.False(market.LevelUpGenerator("BAKERY"));
            Assert.Equal(1, market.GetGeneratorModel("BAKERY").level);
        }

        [Fact]
        public void TheSavedMarketComesBackAfterARestartOfTheHost()
        {
            // Both boots share one fresh data path, so the second start finds what the first one
            // saved.
            string dataPath = Boot.NewDataPath();
            Boot.StartMarket(dataPath);
            Boot.Market().money = 1234;
            Boot.Market().zones["FERRIS_WHEEL"].level = 7;
            // Save(false) writes the state before the host is started again on the same path.
            Object.FindObjectOfType<SaveSystem>().Save(false);

            Boot.StartMarket(dataPath);
            Assert.Equal(7, Boot.Market().zones["FERRIS_WHEEL"].level);
            // Money is only required to be at least 1234, which leaves room for earnings after the
            // restart.
            Assert.True(Boot.Market().money >= 1234);
        }

        /// <summary>
        /// This property is evaluated on every access, so it finds the MarketSystem of whichever
        /// market is loaded at the time.
        /// </summary>
        private static MarketSystem MarketSystem => Object.FindObjectOfType<MarketSystem>();

        private static DiContainer Container => Object.FindObjectOfType<SceneContext>().Container;

        [Fact]
        public void ThePauseButtonStopsTheMarketAndASecondClickResumesIt()
        {
            Host.Game game = Boot.StartMarket();
            // The first click on the pause button pauses the market.
            Assert.True(game.Click("PauseButton"));
            double elapsed = Boot.Market().elapsedTime;
            double money = Boot.Market().money;
            game.Wait(5f);
            // Across five seconds of pause, neither elapsedTime nor money moves. The pause
            // therefore stops the simulation as well as the clock.
            Assert.Equal(elapsed, Boot.Market().elapsedTime);
            Assert.Equal(money, Boot.Market().money);

            // A second click on the same button resumes the market.
            Assert.True(game.Click("PauseButton"));
            // The first shoppers pay some seconds after the start.
            game.Wait(15f);
            Assert.True(Boot.Market().elapsedTime > elapsed && Boot.Market().money > money);
        }

        [Fact]
        public void HiringResearchAndTheParkingsCamerasAndSecurityPayApplyTheirBonusAndRefuseWhenShort()
        {
            Boot.StartMarket();
            MarketSystem market = MarketSystem;
            GeneratorModel wheel = market.GetGeneratorModel("FERRIS_WHEEL");
            Boot.Market().money = 10000;
            // The hire price is read before buying so the deduction can be compared exactly. The
            // count goes from the wheel's one starting employee to 2.
            double hire = wheel.GetCostNextEmployee();
            market.BuyEmployeeToGenerator("FERRIS_WHEEL");
            Assert.Equal(10000 - hire, Boot.Market().money);
            Assert.Equal(2, wheel.TotalEmployees);

            double research = wheel.NextLevelResearchCost;
            int queue = wheel.MaxQueue;
            Assert.True(market.LevelUpResearch("FERRIS_WHEEL"));
            Assert.Equal(10000 - hire - research, Boot.Market().money);
            // One research level raises MaxQueue by exactly 2.
            Assert.Equal(queue + 2, wheel.MaxQueue);

            // Level 10 of the wheel gives its production bonus of 2.
            double production = wheel.GetCurrentProduction();
            while (wheel.level < 10) Assert.True(market.LevelUpGenerator("FERRIS_WHEEL"));
            // The loop makes nine level-ups, from 1 to 10, and the expected production is the
            // start value × 1.1^9 × 2. For a start of 10, that is about 47.16, compared to 6
            // decimals.
            Assert.Equal(production * System.Math.Pow(1.1, 9) * 2, wheel.GetCurrentProduction(), 6);

            // The parking price is read before the upgrades so the 30% rise can be checked.
            double price = market.parkingController.GetParkingPrice();
            double money = Boot.Market().money;
            Assert.True(market.BuyParkingCameras());
            // A second camera purchase is refused, so each parking upgrade can be bought only
            // once. The balance shows cameras costing 500 and security 800.
            Assert.False(market.BuyParkingCameras());
            Assert.True(market.BuyParkingSecurity());
            Assert.Equal(money - 500 - 800, Boot.Market().money);
            Assert.Equal(price * 1.3, market.parkingController.GetParkingPrice(), 6);

            // BuyEmployeeToGenerator returns nothing, so with zero money the unchanged research
            // level and employee count are what show the refusals.
            Boot.Market().money = 0;
            Assert.False(market.LevelUpResearch("FERRIS_WHEEL"));
            market.BuyEmployeeToGenerator("FERRIS_WHEEL");
            Assert.Equal(1, wheel.researchLevel);
            Assert.Equal(2, wheel.TotalEmployees);
        }

        /// <summary>
        /// Runs frames until the condition holds or the seconds pass.
        /// </summary>
        private static bool WaitFor(Host.Game game, float seconds, System.Func<bool> condition)
        {
            // Polls in steps of 0.1 s while the condition is false. If the condition already holds
            // on entry, no frame runs. The condition is checked again after the loop, so it can
            // still be met on the final step.
            for (float t = 0; t < seconds && !condition(); t += 0.1f) game.Wait(0.1f);
            return condition();
        }

        [Fact]
        public void ARideSellsItsTicketsSeatsItsQueueRunsAndUnloadsAndTheShootingGallerysEmployeesServeOnTheirOwn()
        {
            Host.Game game = Boot.StartMarket();
            MarketSystem market = MarketSystem;
            Boot.Market().money = 1000;
            // Built shops: from now on each shopper visits one shop before the checkout.
            Assert.True(market.LevelUpGenerator("FERRIS_WHEEL"));
            Assert.True(market.LevelUpGenerator("BAKERY"));
            // The wheel's first employee is followed through a whole ride.
            EmployeeModel wheel = market.GetGeneratorModel("FERRIS_WHEEL").shopEmployees[0];
            Assert.True(WaitFor(game, 90f, () => wheel.phase == EmployeeModel.ePhase.PRODUCING && wheel.peopleDispatching.Count > 0));
            // The riders are copied while the ride runs, so the later status checks still see this
            // group after the live collection changes.
            var riders = wheel.peopleDispatching.ToList();
            // Every seated rider already counts as attended while the ride is still producing.
            Assert.True(market.GetStatistic("ATTENDEDCUSTOMERS_FERRIS_WHEEL") >= riders.Count);
            // Riders keep the WAY_TO_EMPLOYEE status for as long as the ride runs.
            Assert.All(riders, rider => Assert.Equal(Zaltanix.IdleMarket.People.PeopleModel.eStatus.WAY_TO_EMPLOYEE, rider.GetModel().status));

            Assert.True(WaitFor(game, 15f, () => wheel.phase != EmployeeModel.ePhase.PRODUCING));
            // Within 3 s of the employee leaving PRODUCING, every rider from the copy must have
            // moved off WAY_TO_EMPLOYEE.
            Assert.True(WaitFor(game, 3f, () => riders.All(rider => rider.GetModel().status != Zaltanix.IdleMarket.People.PeopleModel.eStatus.WAY_TO_EMPLOYEE)));

            // The shooting gallery gets its own controller type. Its first employee must reach
            // PRODUCING with no player action. The failure message carries the phase, the attended
            // count and the queue length.
            Assert.IsType<GeneratorControllerShootingGallery>(market.FindController("SHOOTING_GALLERY"));
            EmployeeModel gallery = market.GetGeneratorModel("SHOOTING_GALLERY").shopEmployees[0];
            Assert.True(WaitFor(game, 90f, () => gallery.phase == EmployeeModel.ePhase.PRODUCING), "gallery " + gallery.phase + " " + market.GetStatistic("ATTENDEDCUSTOMERS_SHOOTING_GALLERY") + " q " + market.GetGeneratorModel("SHOOTING_GALLERY").peopleQueue.Count);
        }

        [Fact]
        public void TimeAwayEarnsTheShopsRidesInTheManagersWindowAndTwiceInTheVideoWindow()
        {
            Boot.StartMarket();
            MarketSystem market = MarketSystem;
            // This is a server timestamp in seconds, so each window below subtracts multiples of
            // 3600 from it.
            int now = Container.Resolve<ServerTimeController>().GetServerTimestamp();
            double hour = market.SimulateMarketProduction(now - 3600, now);
            double threeHours = market.SimulateMarketProduction(now - 3 * 3600, now);
            // Saving five hours under this key lets all three hours earn. With an hour worth 100,
            // threeHoursManaged is 300, against 205 without the key.
            SaveDataManager.SaveData("HIREVIDEOCIUNT", 5 * 3600);
            double threeHoursManaged = market.SimulateMarketProduction(now - 3 * 3600, now);
            // A video power-up that ends now doubles the past hour, so an hour worth 100 becomes
            // 200.
            Boot.Market().finishVideoPowerUpTimestamp = now;
            double hourWithVideo = market.SimulateMarketProduction(now - 3600, now);
            // Past the manager's two hours the shooting gallery earns one customer's 5 more.
            Assert.True(hour > 0);
            Assert.Equal(2 * hour + 5, threeHours);
            Assert.Equal(3 * hour, threeHoursManaged);
            Assert.Equal(2 * hour, hourWithVideo);
        }

        [Fact]
        public void ShopsRateOneToFiveStarsByLevelStaffAndResearchAndTheGeneralRatingAveragesTheMarket()
        {
            Boot.StartMarket();
            MarketSystem market = MarketSystem;
            GeneratorModel wheel = market.GetGeneratorModel("FERRIS_WHEEL");
            // The general rating is read before the wheel is changed, so the difference afterwards
            // is the wheel's own share.
            float general = market.GetGeneralRating();
            // At the start, the wheel rates the minimum of 1 star.
            Assert.Equal(1f, market.ShopRatingSystem.CalculateRating(wheel));

            wheel.level = 26;
            wheel.employeesBought = 1;
            wheel.researchLevel = 1;
            // Level 26 with one bought employee and one research level gives exactly 3.02 stars as
            // a float.
            Assert.Equal(3.02f, market.ShopRatingSystem.CalculateRating(wheel));

            wheel.level = wheel.MaxLevel;
            wheel.employeesBought = 2;
            wheel.researchLevel = wheel.MaxResearchLevel;
            // The maximum level, two employees and the maximum research reach the top value of 5
            // stars.
            Assert.Equal(5f, market.ShopRatingSystem.CalculateRating(wheel));
            // The parking, the wheel, the shooting gallery and the checkouts: the wheel's 4 stars more.
            Assert.Equal(general + 1f, market.GetGeneralRating(), 3);
        }

        [Fact]
        public void ABuildCountsItsStatisticUnlocksItsAchievementSendsItsProgressOnceAndACheckoutCountsItsMoneyOnce()
        {
            Boot.StartMarket();
            MarketSystem market = MarketSystem;
            // Authenticates the local user before the build. The callback ignores the result.
            Social.localUser.Authenticate(signedIn => { });
            // Clears the recorded analytics events, so Assert.Single only sees events sent by this
            // test.
            GameAnalytics.SentEvents.Clear();
            Boot.Market().money = 1000;
            Assert.True(market.LevelUpGenerator("BAKERY"));
            Assert.Equal(1, market.GetStatistic("BUILD_BAKERY"));
            Assert.True(Container.Resolve<IAchievementSystem>().IsUnlocked("BAKERY"));
            // The first build sends exactly one progression-start event, naming market 0, the
            // bakery and 0.
            Assert.Single(GameAnalytics.SentEvents, "progression:Start:MARKET_0:BAKERY:0");

            // Built again (as in the next market of an evolution): counted, but its progress is not sent again.
            market.GetGeneratorModel("BAKERY").level = 0;
            Assert.True(market.LevelUpGenerator("BAKERY"));
            Assert.Equal(2, market.GetStatistic("BUILD_BAKERY"));
            Assert.Single(GameAnalytics.SentEvents, "progression:Start:MARKET_0:BAKERY:0");

            // A car with one parked shopper is created and its first person's id is taken. The
            // shopper is dispatched so that PeopleSystem has a value to pay at checkout.
            int shopper = market.CreateNewCarWithPeopleParked(1)[0].GetModel().id;
            market.PeopleDispatched(shopper, 10, false);
            double value = market.PeopleSystem.GetValueFor(shopper);
            double money = Boot.Market().money;
            int reached = market.GetStatistic("REACH_MONEY");
            market.Checkout(shopper);
            Assert.Equal(money + value, Boot.Market().money);
            // REACH_MONEY takes the sum truncated to an int. For example, 100 plus a value of 12.7
            // gives 112.
            Assert.Equal((int)(reached + value), market.GetStatistic("REACH_MONEY"));

            // Taking money lowers the balance and is no earning.
            money = Boot.Market().money;
            // The statistic is set to 7 first, so any change made by TakeMoneyAmount would show.
            market.SetStatistic("REACH_MONEY", 7);
            market.TakeMoneyAmount(500);
            Assert.Equal(money - 500, Boot.Market().money);
            Assert.Equal(7, market.GetStatistic("REACH_MONEY"));
        }

        [Fact]
        public void TheLocalNotificationsRemindOfTheManagerTheVideoMultiplierAndTheCampaignWhenEachEnds()
        {
            Boot.StartMarket();
            // The video ends 600 s after the server time and the marketing campaign 300 s after
            // it.
            int now = Container.Resolve<ServerTimeController>().GetServerTimestamp();
            Boot.Market().finishVideoPowerUpTimestamp = now + 600;
            Boot.Market().finishMarketingTimestamp = now + 300;
            // Container.Instantiate builds the generator with its dependencies injected. The
            // notifications come back in the fixed order manager, video multiplier, marketing.
            var notifications = Container.Instantiate<MarketLocalNotificationGenerator>().GenerateNotifications();

            Assert.Equal(new[] { "MANAGER", "VIDEO_MULTIPLIER", "MARKETING_TITLE" }, notifications.Select(n => n.trackingType));
            // The manager reminder uses GeneralManagerTime as its delay. The other two count down
            // to their timestamps, so one second of elapsed time is allowed: 600 s ahead may read
            // 599.
            Assert.Equal(MarketSystem.GeneralManagerTime, notifications[0].delay);
            Assert.InRange(notifications[1].delay, 599, 600);
            Assert.InRange(notifications[2].delay, 299, 300);
            // The subtitle is the language text for MANAGER_TITLE under NATIVE.
            Assert.Equal(Language.Get("MANAGER_TITLE", "NATIVE"), notifications[0].subtitle);
        }
    }
}
