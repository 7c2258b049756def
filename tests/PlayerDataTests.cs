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
    /// The player's data that the server answers: the main character, the sale and the quests of a
    /// new player, and the refused old version (a spin's research levels and the resources are
    /// tested with the shop's machine and the VIP airship).
    /// </summary>
    public class PlayerDataTests
    {
        private static DiContainer Container => ProjectContext.Instance.Container;

        internal static MarketGameDynamicModel Player => Container.Resolve<MarketGameDynamicModel>("localplayer");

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
