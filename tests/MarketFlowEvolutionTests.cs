/*
 * Plays a market until cars park, buys an evolution and checks the reset: no parked cars,
 * evolution 1, and a checkout rate equal to the SECURITY1 generator's production. The basic
 * tutorial is finished and a car with two people is spawned directly; a long wait afterwards shows
 * cars parking again.
 */
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;

namespace Game.Tests
{
    public class MarketFlowEvolutionTests
    {
        [Fact]
        public void AnEvolutionClearsThePlanesAndTheCheckoutsAndStartsTheMarketAgain()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            Object.FindObjectOfType<GameplaySystem>().TutorialSystem.FinishTutorial(ETutorial.Basic);
            CarSystem cars = Object.FindObjectOfType<CarSystem>();
            // Four seconds after this spawn at least one car must be parked, so the later zero
            // count comes from the evolution.
            market.CreateNormalCarWithPeople(2);
            game.Wait(4f);
            Assert.True(cars.CarsParkedCount > 0);

            market.BuyEvolution(1);
            game.Wait(0.5f);
            Assert.Equal(0, cars.CarsParkedCount);
            Assert.Equal(1, market.GetModel().evolution);
            // The new market's one checkout, counted once.
            Assert.Equal(market.GetGeneratorModel("SECURITY1").GetCurrentProduction(), Object.FindObjectOfType<CheckoutSystem>().GetCheckoutsClientPerMin());
            // Fifteen seconds after the evolution, the new market has parked cars again.
            game.Wait(15f);
            Assert.True(cars.CarsParkedCount > 0);
        }
    }
}
