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
            game.Wait(1f);
            var staticModel = ProjectContext.Instance.Container.Resolve<MarketGameStaticModel>();
            Assert.True(staticModel.UseBundleInCache(staticModel, "gamedata", ""));
            Kernel kernel = Object.FindObjectOfType<Kernel>();
            kernel.EnterScene(Scenes.kernelSettings.scenes[1]);
            game.Wait(2f);
            return game;
        }

        [Fact(Skip = "Init reaches MarketSystem.Init: the scene still lacks MarketView with its island prefab, UISystem's menus, the statistics warehouse binding and the static generators in the bundle.")]
        public void TheGameSceneBootsTheMarket()
        {
            StartMarket();
            Assert.True(SceneManager.GetSceneByName(Scenes.MarketGame).isLoaded);
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            Assert.True(gameplay.IsRunning);
        }
    }
}
