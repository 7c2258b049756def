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
        /// From the first scene through the SDK, the kernel and the splash into the market, driven
        /// as a player: the money label grows, a shop's level-up button spends it, and after quitting
        /// the next run on the same device brings the market back.
        /// </summary>
        [Fact]
        public void TheHostRunsTheMarketFromTheFirstSceneAndARestartBringsItBack()
        {
            string dataPath = Boot.NewDataPath();
            Host.Game game = Boot.Start(dataPath);
            StringWriter screen = new StringWriter();
            game.Execute("wait 5", screen);
            game.Execute("show MoneyLabel", screen);
            game.Execute("wait 60", screen);
            game.Execute("show MoneyLabel", screen);
            MarketModel market = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            double earned = market.money;
            game.Execute("click FERRIS_WHEELButton", screen);
            game.Execute("click LevelUpButton", screen);
            game.Execute("show MoneyLabel", screen);

            string[] shown = screen.ToString().Trim().Split('\n');
            Assert.NotEqual(shown[0], shown[1]);
            Assert.Equal("clicked LevelUpButton", shown[3].Trim());
            Assert.True(market.money < earned);
            Assert.Equal(2, market.zones["FERRIS_WHEEL"].level);
            Assert.False(game.Execute("quit", screen));

            Boot.Start(dataPath).Wait(5f);
            MarketModel loaded = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            Assert.Equal(2, loaded.zones["FERRIS_WHEEL"].level);
            Assert.True(loaded.money >= market.money - 1);
        }
    }
}
