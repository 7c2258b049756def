using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;

namespace Game.Tests
{
    public class MarketUITests
    {
        private static Host.Game StartMarket()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            return game;
        }

        private static MarketModel Market()
        {
            return Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
        }

        [Fact]
        public void TheMainMenuShowsTheMoneyAndAZoneTapOpensItsScreenWhoseButtonLevelsItUp()
        {
            Host.Game game = StartMarket();
            Assert.True(GameObject.Find("EnterTasks").GetComponent<zaltanix.taskmanager.TaskManager>().bootCompleted);
            Assert.NotNull(GameObject.Find("MainMenu"));
            Market().money = 1000;
            game.Wait(0.1f);
            System.Console.WriteLine(Host.Game.Show("UISystem"));
            Assert.Contains("\"1", Host.Game.Show("MoneyLabel"));

            Assert.True(game.Click("BAKERYButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("LevelUpButton"));
            Assert.Equal(1, Object.FindObjectOfType<MarketSystem>().GetGeneratorModel("BAKERY").level);
            Assert.True(Market().money < 1000);
        }
    }
}
