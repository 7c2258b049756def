/*
 * Tests that start a live market through Host.Game, let real time pass with game.Wait and then
 * read its state from scene objects found by type. Each test begins with StartMarket, so it plays
 * with the Basic tutorial finished. Most tests poll or wait a fixed span and then assert counts,
 * statuses or money, so their timings are part of what they check.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.People;

namespace Game.Tests
{
    public class MarketFlowTests
    {
        /// <summary>
        /// Shared setup: lets three seconds pass before the scene is searched for GameplaySystem,
        /// then finishes the Basic tutorial.
        /// </summary>
        private static Host.Game StartMarket()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            // The market's flow with no tutorial running: people walk faster during one.
            Object.FindObjectOfType<Zaltanix.IdleMarket.GameplaySystem>().TutorialSystem.FinishTutorial(Zaltanix.IdleMarket.Tutorial.ETutorial.Basic);
            return game;
        }

        [Fact]
        public void PlanesParkOnTheSurfaceThenUndergroundThenQueueThenDriveByAndAQueuedPlaneEntersOnTheServersSecond()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            ParkingController parking = market.parkingController;
            // With spawning off, the parking fills only with the cars this test creates, so the
            // slot arithmetic below holds.
            market.DisableCarSpawn();
            market.GetModel().money = 1000;
            // The fifth employee opens the underground level: a new parking has one.
            for (int level = 1; level < 5; level++) Assert.True(market.LevelUpGenerator("PARKING"));
            game.Wait(4f);
            int slots = parking.SurfaceTotalSlotsCount + parking.UndergroundTotalSlotsCount;
            Assert.Equal(6, parking.UndergroundTotalSlotsCount);
            // Planes already parked are the slots not free; with 16 slots and 13 free, 3 are
            // parked.
            int parked = slots - parking.SurfaceAvailableSlotsCount - parking.UndergroundAvailableSlotsCount;

            // Tops up to three planes beyond every slot, so with 16 slots and 3 parked it creates
            // 16 more and 19 planes exist in all.
            for (int car = parked; car < slots + 3; car++)
            {
                market.CreateNormalCarWithPeople(2);
            }
            game.Wait(4f);

            Assert.Equal(0, parking.SurfaceAvailableSlotsCount + parking.UndergroundAvailableSlotsCount);
            Assert.True(parking.HasCarsInQueue && !parking.HasAvailableQueueSlot);
            // The sixth employee adds six underground slots; the six planes parked there keep theirs.
            market.GetModel().money += 1000;
            Assert.True(market.LevelUpGenerator("PARKING"));
            Assert.Equal(6, parking.UndergroundAvailableSlotsCount);
            // One view fewer than the slots + 3 planes made: that one is not in a slot or the
            // queue.
            Assert.Equal(slots + 2, Object.FindObjectsOfType<CarView>().Length);
            Assert.NotEmpty(Object.FindObjectsOfType<Man>());

            // A plane whose shoppers are back leaves, and a queued one takes its slot.
            for (int second = 0; second < 60 && !parking.HasAvailableQueueSlot; second++)
            {
                game.Wait(1f);
            }
            // Fails if sixty seconds pass with no queue slot freed.
            Assert.True(parking.HasAvailableQueueSlot);
            // On the server's next seconds no plane waits while a slot is free.
            game.Wait(2f);
            // Either every slot is taken or nothing waits in the queue.
            Assert.True(parking.SurfaceAvailableSlotsCount + parking.UndergroundAvailableSlotsCount == 0 || !parking.HasCarsInQueue);
        }

        [Fact]
        public void ShoppersPayTheirTicketAtTheCheckoutAndTheParkingPaysPerUsedSlot()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            game.Wait(25f);

            Assert.True(market.GetModel().customersServed > 0);
            Assert.True(market.parkingController.usedSlots > 0);
            // Parking income must equal used slots times the per-slot price exactly, checked on
            // the same frame as the count.
            Assert.Equal(market.parkingController.usedSlots * market.parkingController.GetParkingPrice(), market.parkingController.GetGoldPerSec());
        }

        [Fact]
        public void AShopperWhoWaitsPastTheLimitWithNoShopVisitedLeavesAngry()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            market.GetModel().money = 1000;
            Assert.True(market.LevelUpGenerator("BAKERY"));
            // Shops whose queues are full take nobody from the waiting zone.
            foreach (GeneratorModel zone in market.GetModel().zones.Values.Where(zone => !zone.isCheckout))
            {
                // With zero queue room in every non-checkout zone, a shopper has nowhere to go but
                // the waiting zone.
                zone.maxPeopleInQueue = 0;
            }
            PeopleController waiting = null;
            for (int second = 0; second < 60 && waiting == null; second++)
            {
                game.Wait(1f);
                // Maps each view to its controller by Id, skipping views with none, and takes the
                // first shopper in WAITING status.
                waiting = Object.FindObjectsOfType<PeopleView>().Select(view => market.PeopleSystem.GetControllerFor(view.Id))
                    .FirstOrDefault(p => p != null && p.GetModel().status == PeopleModel.eStatus.WAITING);
            }
            Assert.NotNull(waiting);
            // Not angry before the limit; the wait below adds one second of margin past
            // maxTimeInWaitingZone.
            Assert.False(waiting.GetPeopleView().isAngle);

            game.Wait(MarketConfigurationStaticModel.maxTimeInWaitingZone + 1f);
            Assert.True(waiting.GetPeopleView().isAngle);
            // Any of the three leaving statuses passes, since how far the shopper has walked
            // depends on timing.
            Assert.Contains(waiting.GetModel().status, new[] { PeopleModel.eStatus.WAY_TO_PARKING, PeopleModel.eStatus.EXIT, PeopleModel.eStatus.EXIT_BRIDGE });
        }

        [Fact]
        public void NoShopperIsCreatedPastTheCapOnLiveShoppers()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            market.DisableCarSpawn();
            PeopleSystem people = market.PeopleSystem;
            int created = 0;
            // Creates shoppers until one call returns null; that count must be at least one and at
            // most MAX_SIMULATENOUS_PEOPLE.
            while (people.CreateNormalClient() != null)
            {
                created++;
            }
            Assert.InRange(created, 1, people.MAX_SIMULATENOUS_PEOPLE);
            // Once the cap is reached, a further call still gives no shopper.
            Assert.Null(people.CreateNormalClient());
            // The market plays on: the next frame runs with the cap reached.
            game.Wait(0.1f);
        }

        [Fact]
        public void AClickedMoneyVanPaysCountsTheTruckAndLeaves()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            // A player past the first tutorial, whose end unlocks the input that the game's start locks.
            gameplay.TutorialSystem.UnlockInput();
            // Vans come on their timer only with LogControl's debug switch; the tutorial spawns them as here.
            MoneyVanView van = gameplay.MoneyVanSystem.SpawnVan();
            // A freshly spawned van ignores clicks; the three-second wait lets it become
            // clickable.
            Assert.False(van.IsInteractable);
            game.Wait(3f);
            double money = market.GetModel().money;

            Assert.True(game.Click("MoneyVan"));
            // Exactly one truck is counted, since this is the only van spawned.
            Assert.Equal(1, market.GetStatistic("TRUCKS_COLLECTED"));
            Assert.True(market.GetModel().money > money);
            game.Wait(3f);
            // Three seconds after payment the van's object has been deactivated.
            Assert.False(van.gameObject.activeSelf);
        }
    }
}
