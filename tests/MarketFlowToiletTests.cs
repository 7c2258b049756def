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
        /// <summary>
        /// In plain play, once the player builds the restroom from its panel, shoppers leaving the
        /// rides by their chance take a stall, pay for the visit and go back.
        /// </summary>
        [Fact]
        public void ShoppersLeavingARideByTheirChanceTakeAToiletStallPayAndGoBack()
        {
            Host.Game game = Boot.StartMarket();
            game.Wait(60f);
            Assert.True(game.Click("TOILETButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("/Gameplay/UISystem/Canvas/Menus/RestroomMenu/UpgradeDisplayer/BuyButton"));
            GeneratorModel toilet = Object.FindObjectOfType<MarketSystem>().GetGeneratorModel("TOILET");
            Assert.Equal(1, toilet.level);
            WCModel stall = toilet.toiletWC[0];
            for (int second = 0; second < 600 && stall.phase != WCModel.ePhase.PRODUCING; second++)
            {
                game.Wait(1f);
            }
            PeopleModel shopper = stall.peopleDispatching.GetModel();
            Assert.Equal(PeopleModel.eStatus.WAY_TO_WC, shopper.status);
            double cash = shopper.accumulatedCash;

            game.Wait(toilet.CalculateWCDuration() + 0.5f);
            Assert.True(shopper.accumulatedCash > cash);
            Assert.NotEqual(PeopleModel.eStatus.WAY_TO_WC, shopper.status);
        }
    }
}
