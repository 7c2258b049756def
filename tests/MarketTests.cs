using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Saves;
using zaltanix.kernel;
using Host;

namespace Game.Tests
{
    public class MarketTests
    {
        /// <summary>
        /// The host from its first scene through the splash into "Market - Game".
        /// </summary>
        private static Host.Game StartMarket(string dataPath = null)
        {
            Host.Game game = Boot.Start(dataPath);
            game.Wait(3f);
            return game;
        }

        private static MarketModel Market()
        {
            return Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
        }

        [Fact]
        public void TheSplashEntersTheGameWhereInitBootsEverySystemAndUpdateTicksThem()
        {
            Host.Game game = StartMarket();
            Assert.Equal(Scenes.MarketGame, Object.FindObjectOfType<Kernel>().currentScene.sceneName);
            Assert.False(SceneManager.GetSceneByName(Scenes.Splash).isLoaded);
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            Assert.True(gameplay.IsRunning);
            Assert.Equal(Scenes.Zones.Length, Market().generatorControllers.Count);
            Assert.True(GameObject.Find("EnterTasks").GetComponent<zaltanix.taskmanager.TaskManager>().bootCompleted);

            float elapsed = (float)Market().elapsedTime;
            game.Wait(1f);
            Assert.InRange(Market().elapsedTime - elapsed, 0.9, 1.1);
        }

        [Fact]
        public void MoneyGrowsFromTheMarketAndTheHeaderShowsIt()
        {
            Host.Game game = StartMarket();
            double money = Market().money;
            string shown = Host.Game.Show("MoneyLabel");
            game.Wait(10f);
            Assert.True(Market().money > money);
            Assert.NotEqual(shown, Host.Game.Show("MoneyLabel"));
        }

        [Fact]
        public void ALevelUpSpendsItsCostBuildsTheShopAndSavesAndTooLittleMoneyRefuses()
        {
            Host.Game game = StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            Market().money = 1000;
            double cost = market.GetGeneratorModel("BAKERY").BuildCost;

            Assert.True(market.LevelUpGenerator("BAKERY"));
            Assert.Equal(1000 - cost, Market().money);
            Assert.Equal(1, market.GetGeneratorModel("BAKERY").level);
            Assert.Equal(1, Market().shopsBuilded);
            Assert.Contains("\"shopsBuilded\":1", PlayerPrefs.GetString(SaveSystem.SAVE_KEY));

            Market().money = 0;
            Assert.False(market.LevelUpGenerator("BAKERY"));
            Assert.Equal(1, market.GetGeneratorModel("BAKERY").level);
        }

        [Fact]
        public void TheSavedMarketComesBackAfterARestartOfTheHost()
        {
            string dataPath = Boot.NewDataPath();
            StartMarket(dataPath);
            Market().money = 1234;
            Market().zones["FERRIS_WHEEL"].level = 7;
            Object.FindObjectOfType<SaveSystem>().Save(false);

            StartMarket(dataPath);
            Assert.Equal(7, Market().zones["FERRIS_WHEEL"].level);
            Assert.True(Market().money >= 1234);
        }
    }
}
