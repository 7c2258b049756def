using System.IO;
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;

namespace Game.Tests
{
    public class EndToEndTests
    {
        /// <summary>
        /// Money does not grow yet (cars and shoppers, issue 8): the money is set as MarketTests
        /// does, then the player levels a shop up through its screen and the header shows the spend.
        /// </summary>
        [Fact]
        public void TheHostRunsTheMarketFromTheFirstSceneAndARestartBringsItBack()
        {
            string dataPath = Boot.NewDataPath();
            Host.Game game = Boot.Start(dataPath);
            game.Wait(3f);
            MarketModel market = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            market.money = 100000;
            game.Wait(0.1f);
            StringWriter screen = new StringWriter();
            game.Execute("show MoneyLabel", screen);
            game.Execute("click FERRIS_WHEELButton", screen);
            game.Execute("click LevelUpButton", screen);
            game.Execute("wait 0.1", screen);
            game.Execute("show MoneyLabel", screen);
            string[] shown = screen.ToString().Trim().Split('\n');
            Assert.Equal("clicked LevelUpButton", shown[2].Trim());
            Assert.NotEqual(shown[0], shown[3]);
            Assert.True(market.money < 100000);
            Object.FindObjectOfType<Zaltanix.IdleMarket.Saves.SaveSystem>().Save(false);

            Boot.Start(dataPath).Wait(3f);
            Assert.Equal(2, Object.FindObjectOfType<GameplaySystem>().GetMarketModel().zones["FERRIS_WHEEL"].level);
        }
    }
}
