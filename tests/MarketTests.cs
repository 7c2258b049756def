using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Model;
using zaltanix.kernel;
using Zenject;
using Host;

namespace Game.Tests
{
    public class MarketTests
    {
        /// <summary>
        /// The host at "Market - Game" with the shipped data loaded.
        /// </summary>
        private static Host.Game StartMarket()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            return game;
        }

        [Fact]
        public void TheGameSceneBootsTheMarket()
        {
            StartMarket();
            Assert.True(SceneManager.GetSceneByName(Scenes.MarketGame).isLoaded);
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            Assert.True(gameplay.IsRunning);
        }
    }
}
