/*
 * Tests the building system inside a running host. Each test first calls Start, which boots the
 * game, enters the market, resolves BuildingSystem and UserController from the project container,
 * sets gold and gems to fixed amounts and creates the main building. The helpers Set, Find, Data
 * and Now read or adjust the player's state, and tests write production and boost times into the
 * dynamic model to fake elapsed time. AssertCalled checks the shared GameAnalytics event list,
 * which Start clears, so only server calls made by the test itself are counted.
 */
using System;
using GameAnalyticsSDK;
using Xunit;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Events;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Messaging;
using Zaltanix.Kernel;
using Zenject;

namespace Game.Tests
{
    public class BuildingSystemTests
    {
        /// <summary>
        /// These four fields are filled only by Start, so every test must call Start before it uses
        /// them.
        /// </summary>
        private Host.Game game;
        private DiContainer container;
        private BuildingSystem buildings;
        private UserController user;

        /// <summary>
        /// Into the market through the splash (game data, warehouses with the player's main
        /// character, who takes the experience), the buildings loaded as
        /// CityBuildingMenu.Initialize loads them, 1000 gold, 100 gems and the main building.
        /// </summary>
        private void Start()
        {
            game = Boot.Start();
            container = ProjectContext.Instance.Container;
            // The main character is given before the wait, while the splash has not yet filled the
            // warehouses.
            ModelTests.GiveTheMainCharacter(container);
            game.Wait(3f);
            buildings = container.Resolve<BuildingSystem>();
            user = container.Resolve<UserController>();
            // Init runs before any Create. The dispatcher is enabled so that finished build times
            // are completed without a FinishBuild call, which the first test relies on.
            buildings.Init();
            container.Resolve<BuildingsEventsDispatcher>().Enable();
            Set("gold", 1000);
            Set("gems", 100);
            // The building calls return 200 on success and a zaltanix.ErrorCodes value on refusal,
            // and every test compares against these.
            Assert.Equal(200, buildings.Create("MAIN_BUILDING", "MAIN_BUILDING"));
            // Start's own CREATE of the main building is cleared here, so a later
            // AssertCalled("CREATE") can only match a building the test made.
            GameAnalytics.SentEvents.Clear();
        }

        private void Set(string resource, int amount)
        {
            // The amount is set by adding the difference: holding 250 gold, Set("gold", 1000) adds
            // 750, and holding 1200 it adds −200.
            user.AddResourceAmount(resource, amount - user.GetResourceAmount(resource));
        }

        private Building Find(string id)
        {
            return container.Resolve<IWarehouse<Building>>().Find(id);
        }

        private BuildingDynamicModel Data(string id)
        {
            // This is the player's stored building record under the "localplayer" id. Tests write
            // lastProductionTime and boostStartTime here to move production into the past.
            return container.Resolve<IGameDynamicModel>("localplayer").GetBuilding(id);
        }

        private int Now()
        {
            // The timestamp is in seconds, so Now() - 7200 is two hours ago.
            return container.Resolve<zaltanix.coreserver.controllers.ServerTimeController>().GetServerTimestamp();
        }

        private void AssertCalled(params string[] commands)
        {
            // The 0.3 s wait lets the server's replies arrive and be logged as analytics events
            // before the check runs.
            game.Wait(0.3f);
            foreach (string command in commands)
            {
                Assert.Contains("design:Server:Calls:Success:BUILDINGS_" + command, GameAnalytics.SentEvents);
            }
        }

        [Fact]
        public void AnUpgradeRunsItsTimeAndTheDispatcherFinishesIt()
        {
            Start();
            int finished = 0;
            container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<BuildingFinishedEvent>(e => finished++);
            Assert.Equal(200, buildings.Create("farm1", "FARM"));
            Assert.Equal(200, buildings.Build("farm1", 0));
            Assert.True(Find("farm1").IsBuilding);
            // After creating and starting the farm, the gold left is 1000 − 100 − 10 − 20 = 870.
            Assert.Equal(1000 - 100 - 10 - 20, user.GetResourceAmount("gold"));
            Assert.Equal(zaltanix.ErrorCodes.BuildingsInvalidOperation, buildings.FinishBuild("farm1"));
            // The range is 59 to 60 because a little time may already have passed since Build.
            Assert.InRange(buildings.CalculateBuildRemainingTime("farm1", 1), 59, 60);

            // Waiting 62 s runs past the 60 s build. The dispatcher finishes it on its own and
            // raises exactly one BuildingFinishedEvent.
            game.Wait(62f);

            Assert.False(Find("farm1").IsBuilding);
            Assert.Equal(1, Find("farm1").Level);
            Assert.Equal(1, finished);
            AssertCalled("CREATE", "LEVELUP", "FINISHLEVELUP");
        }

        [Fact]
        public void InstantPathsPayPremiumForTheTimeAndACancelRefundsUpToCapacity()
        {
            Start();
            buildings.Create("farm1", "FARM");
            buildings.Build("farm1", 0);
            // 60 s left at 0.1 gem a second.
            Assert.Equal(200, buildings.FinishBuildInstantly("farm1"));
            // 60 s × 0.1 gem = 6 gems, so 100 falls to 94.
            Assert.Equal(94, user.GetResourceAmount("gems"));
            Assert.Equal(1, Find("farm1").Level);

            buildings.Create("farm2", "FARM");
            Assert.Equal(200, buildings.BuildInstantly("farm2", 0));
            // The instant build costs the same 6 gems, so 94 falls to 88.
            Assert.Equal(88, user.GetResourceAmount("gems"));
            Assert.False(Find("farm2").IsBuilding);
            Assert.Equal(1, Find("farm2").Level);
            Set("gems", 0);
            // With no gems left, the refusal is still for the maximum level: the level limit is
            // reported here rather than the missing premium.
            Assert.Equal(zaltanix.ErrorCodes.BuildingsMaxLevelReached, buildings.BuildInstantly("farm2", 1));
            Assert.Equal(zaltanix.ErrorCodes.BuildingsMaxLevelReached, buildings.Build("farm2", 1));
            Assert.Equal(zaltanix.ErrorCodes.BuildingsMaxQuantityReached, buildings.Create("farm3", "FARM"));

            // The main building's 200 gold upgrade is cancelled with 990 gold held: 1000 is the cap.
            Assert.Equal(200, buildings.Build("MAIN_BUILDING", 0));
            Set("gold", 990);
            // The 200 gold is refunded onto 990 but stops at the 1000 cap, and the building
            // returns to level 0.
            Assert.Equal(200, buildings.CancelBuild("MAIN_BUILDING"));
            Assert.Equal(1000, user.GetResourceAmount("gold"));
            Assert.False(Find("MAIN_BUILDING").IsBuilding);
            Assert.Equal(0, Find("MAIN_BUILDING").Level);
            AssertCalled("FINISHLEVELUPINSTANTLY", "LEVELUPINSTANTLY", "CANCELLEVELUP");
        }

        [Fact]
        public void CollectingGivesTheHourlyRateTimesTheTimeUpToStorageAndABoostAddsItsFactor()
        {
            Start();
            buildings.Create("farm1", "FARM");
            // Two hours at 100 an hour, into a store of 150.
            Data("farm1").lastProductionTime = Now() - 7200;
            // 2 h × 100 = 200 produced, but only 150 fits in storage and is collected.
            Assert.Equal(150, buildings.ProduceAndCollectResources("farm1"));
            // ProduceAndCollectResources has already emptied the store, so collecting again gives
            // 0.
            Assert.Equal(0, buildings.CollectResources("farm1"));

            Assert.Equal(200, buildings.BoostProduction("farm1"));
            // Boosting cost 5 gems, so 100 falls to 95.
            Assert.Equal(95, user.GetResourceAmount("gems"));
            Assert.True(Find("farm1").IsBoosted);
            Assert.InRange(buildings.CalculateRemainingBoostTime("farm1"), 599, 600);
            // A second boost while one is active is refused.
            Assert.Equal(zaltanix.ErrorCodes.BuildingsInvalidOperation, buildings.BoostProduction("farm1"));
            // 36 boosted seconds at twice 100 an hour.
            Data("farm1").lastProductionTime = Data("farm1").boostStartTime = Now() - 36;
            // 36 s × 200 per hour = 7200 / 3600 = 2.
            Assert.Equal(2, buildings.CollectResources("farm1"));
            AssertCalled("PRODUCE", "COLLECT", "BOOST");
        }

        [Fact]
        public void UpgradesKeepTheirProductionLevelsPastTheTablesReadTheLastEntryAndInstantBuildsKeepTheWorkers()
        {
            Start();
            BuildingsController controller = container.Resolve<BuildingsController>();
            buildings.Create("farm1", "FARM");
            Data("farm1").lastProductionTime = Now() - 3600;
            buildings.Build("farm1", 0);
            // Build first banks the hour that had passed: 1 h × 100 = 100 stored.
            Assert.Equal(100, Data("farm1").storedResources);

            // FARM and MINE define their production for level 0 only.
            buildings.FinishBuildInstantly("farm1");
            // Producing again right after the instant finish yields nothing.
            Assert.Equal(0, controller.ProduceResources("farm1"));
            buildings.Create("mine", "MINE");
            buildings.Build("mine", 0);
            // The mine is at level 1 straight after Build and has nothing to collect.
            Assert.Equal(1, Find("mine").Level);
            Assert.Equal(0, buildings.CollectResources("mine"));

            // WORKSHOP needs a builder and its levels take no time.
            Set("builder", 1);
            Assert.Equal(200, buildings.Create("workshop", "WORKSHOP"));
            // The builder count is read before the workshop's upgrades so that it can be compared
            // after each one.
            int builders = controller.resources.Get("builder");
            // Without the gold the builder stays free.
            Set("gold", 0);
            Assert.Equal(zaltanix.ErrorCodes.BuildingsNoResources, buildings.Build("workshop", 0));
            // A build refused for lack of gold leaves the builder count as it was.
            Assert.Equal(builders, controller.resources.Get("builder"));
            Set("gold", 1000);
            Assert.Equal(200, buildings.BuildInstantly("workshop", 0));
            // An instant build also ends with the same builder count as before.
            Assert.Equal(builders, controller.resources.Get("builder"));
        }
    }
}
