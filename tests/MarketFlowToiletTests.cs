using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Toilets;

namespace Game.Tests
{
    public class MarketFlowToiletTests
    {
        [Fact]
        public void ShoppersLeavingACabinByTheirChanceTakeAToiletStallForItsTimeAndGoBack()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            market.GetModel().money = 1000;
            Assert.True(market.LevelUpGenerator("TOILET") && market.LevelUpGenerator("BAKERY"));
            // Every bakery customer leaves the cabin for the restroom.
            market.GetGeneratorModel("BAKERY").wcChance = 1;
            GeneratorModel toilet = market.GetGeneratorModel("TOILET");
            WCModel stall = toilet.toiletWC[0];
            for (int second = 0; second < 90 && stall.phase != WCModel.ePhase.PRODUCING; second++)
            {
                game.Wait(1f);
            }
            PeopleModel shopper = stall.peopleDispatching.GetModel();
            Assert.Equal(PeopleModel.eStatus.WAY_TO_WC, shopper.status);

            game.Wait(toilet.CalculateWCDuration() + 0.5f);
            Assert.Contains(shopper.status, new[] { PeopleModel.eStatus.WAY_TO_PARKING, PeopleModel.eStatus.EXIT, PeopleModel.eStatus.EXIT_BRIDGE });
        }
    }
}
