using System.IO;
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;

namespace Game.Tests
{
    public class EndToEndTests
    {
        [Fact(Skip = "Money comes from parked cars and from shoppers at the ticket booths: it waits for the cars and people of issue 8, and the level-up button for the UI of issue 10.")]
        public void TheHostRunsTheMarketFromTheFirstSceneAndARestartBringsItBack()
        {
            string dataPath = Boot.NewDataPath();
            Host.Game game = Boot.Start(dataPath);
            game.Wait(3f);
            StringWriter screen = new StringWriter();
            game.Execute("show MoneyLabel", screen);
            game.Wait(30f);
            game.Execute("show MoneyLabel", screen);
            string[] shown = screen.ToString().Trim().Split('\n');
            Assert.NotEqual(shown[0], shown[1]);

            MarketModel market = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            double money = market.money;
            Assert.True(Object.FindObjectOfType<MarketSystem>().LevelUpGenerator("FERRIS_WHEEL"));
            Assert.True(market.money < money);
            Object.FindObjectOfType<Zaltanix.IdleMarket.Saves.SaveSystem>().Save(false);

            Boot.Start(dataPath).Wait(3f);
            Assert.Equal(2, Object.FindObjectOfType<GameplaySystem>().GetMarketModel().zones["FERRIS_WHEEL"].level);
        }
    }
}
