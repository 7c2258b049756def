using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.UI.Popups;
using zaltanix.core.model.character;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The player's data that the server answers: a spin's research levels, the main character,
    /// the sale and the quests of a new player, and the refused old version.
    /// </summary>
    public class PlayerDataTests
    {
        private const string Menus = "/Gameplay/UISystem/Canvas/Menus/";

        private static DiContainer Container => ProjectContext.Instance.Container;

        private static MarketGameDynamicModel Player => Container.Resolve<MarketGameDynamicModel>("localplayer");

        private static bool WaitFor(Host.Game game, System.Func<bool> condition, float seconds = 10)
        {
            for (float waited = 0; waited < seconds && !condition(); waited += 0.1f)
            {
                game.Wait(0.1f);
            }
            return condition();
        }

        /// <summary>
        /// The exceptions logged from now on.
        /// </summary>
        internal static List<string> Exceptions()
        {
            var logged = new List<string>();
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception) logged.Add(stackTrace);
            };
            return logged;
        }

        [Fact]
        public void ASpinBoughtInTheShopPlaysItsRevealToTheEndAndTheServerKeepsTheResearchLevels()
        {
            string device = Boot.NewDataPath();
            Host.Game game = Boot.StartMarket(device);
            List<string> exceptions = Exceptions();
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            DataManager.SetCount(DataID.DIAMOND, 10);
            Assert.True(game.Click("ShopButton"));
            game.Wait(1f);
            Assert.True(game.Click("GachaButton1"));
            game.Wait(0.5f);
            Assert.True(game.Click(Menus + "ShopMenu/GachaInfoView/PurchaseButton"));
            Assert.True(WaitFor(game, () => gameplay.IsGachaAnimationActive));

            PlayMakerFSM fsm = (PlayMakerFSM)Host.Scenes.Get(Object.FindObjectOfType<Zaltanix.IdleMarket.Gacha.GachaAnimationController>(), "_playMaker");
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Wait"));
            Assert.True(game.Click("_backgroundButton"));
            Assert.True(WaitFor(game, () => !gameplay.IsGachaAnimationActive));
            Assert.True((bool)Host.Scenes.Get(gameplay.UiSystem, "_isMainMenuEnabled"));
            Assert.Empty(exceptions);
            Assert.Equal(1, Player.GetPremiumResearch("QUALITY_SEAL").level);

            Boot.StartMarket(device);
            Assert.Equal(1, Player.GetPremiumResearch("QUALITY_SEAL").level);
        }

        [Fact]
        public void ANewPlayerStartsWithNoExceptionWithTheMainCharacterTheSaleAndTheQuestsOfTheGameData()
        {
            Host.Game game = Boot.Start();
            List<string> exceptions = Exceptions();
            game.Wait(3f);
            Assert.Empty(exceptions);
            Assert.Equal("HERO", Container.Resolve<IWarehouse<Character>>().Find("MAIN_PLAYER").TemplateId);
            // The sales are the last store that TaskInitWarehouses fills.
            Assert.NotNull(Container.Resolve<IWarehouse<ISale>>().Find("SALE_1").InApp);
            Assert.Equal(new[] { "SERVE_CUSTOMERS", "REACH_MONEY", "BUILD_BAKERY" }, ((DiContainer)Host.Scenes.Get(Object.FindObjectOfType<GameplaySystem>(), "_container")).Resolve<QuestController>().ActiveQuests.Select(q => q.currentQuestId));
        }

        [Fact]
        public void AServerWithAHigherMinimumVersionShowsTheNewVersionPopupOnTheSplash()
        {
            int port = Boot.FreePort();
            Boot.StartServer(port, 0, "0.2");
            Host.Game.Start(Boot.NewDataPath(), port).Wait(3f);
            Assert.True(Object.FindObjectsOfType<NewVersionPopup>(true).Single().gameObject.activeSelf);
        }
    }
}
