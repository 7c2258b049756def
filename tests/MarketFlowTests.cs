using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.People;

namespace Game.Tests
{
    public class MarketFlowTests
    {
        private static Host.Game StartMarket()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            // The market's flow with no tutorial running: people walk faster during one.
            Object.FindObjectOfType<Zaltanix.IdleMarket.GameplaySystem>().TutorialSystem.FinishTutorial(Zaltanix.IdleMarket.Tutorial.ETutorial.Basic);
            return game;
        }

        [Fact]
        public void PlanesParkInFreeSlotsThenQueueThenDriveByAndTheirShoppersGetOut()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            ParkingController parking = market.parkingController;
            market.DisableCarSpawn();
            game.Wait(4f);
            int parked = parking.SurfaceTotalSlotsCount - parking.SurfaceAvailableSlotsCount;

            for (int car = parked; car < parking.SurfaceTotalSlotsCount + 3; car++)
            {
                market.CreateNormalCarWithPeople(2);
            }
            game.Wait(4f);

            Assert.Equal(0, parking.SurfaceAvailableSlotsCount);
            Assert.Equal(parking.SurfaceTotalSlotsCount, Object.FindObjectOfType<CarSystem>().CarsParkedCount);
            Assert.True(parking.HasCarsInQueue && !parking.HasAvailableQueueSlot);
            Assert.Equal(parking.SurfaceTotalSlotsCount + 2, Object.FindObjectsOfType<CarView>().Length);
            Assert.NotEmpty(Object.FindObjectsOfType<Man>());
        }

        [Fact]
        public void ShoppersPayTheirTicketAtTheCheckoutAndTheParkingPaysPerUsedSlot()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            game.Wait(25f);

            Assert.True(market.GetModel().customersServed > 0);
            Assert.True(market.parkingController.usedSlots > 0);
            Assert.Equal(market.parkingController.usedSlots * market.parkingController.GetParkingPrice(), market.parkingController.GetGoldPerSec());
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
            Assert.False(van.IsInteractable);
            game.Wait(3f);
            double money = market.GetModel().money;

            Assert.True(game.Click("MoneyVan"));
            Assert.Equal(1, market.GetStatistic("TRUCKS_COLLECTED"));
            Assert.True(market.GetModel().money > money);
            game.Wait(3f);
            Assert.False(van.gameObject.activeSelf);
        }
    }
}
