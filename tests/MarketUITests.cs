/*
 * Checks the market's main menu, its bars and its popups through named clicks on a booted market.
 * Each test starts a fresh market, may set money or counts directly, clicks, and advances time
 * with Wait. It then reads the UISystem's current menu, the model, DataManager counts or labels
 * printed by Host.Game.Show. The menu test also listens on the message bus for opened and closed
 * menus, and the payment tests check what the SDK was sent while nothing is granted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using Zenject;

namespace Game.Tests
{
    public class MarketUITests
    {
        [Fact]
        public void TheMainMenuShowsTheMoneyAndAZoneTapOpensItsScreenWhoseButtonLevelsItUp()
        {
            Host.Game game = Boot.StartMarket();
            Assert.True(Object.FindObjectOfType<UISystem>().IsMainMenuActive);
            Boot.Market().money = 1000;
            game.Wait(0.1f);
            // Only the leading 1 after the opening quote is matched, whatever short form 1000 is
            // printed in.
            Assert.Contains("\"1", Host.Game.Show("MoneyLabel"));

            Assert.True(game.Click("BAKERYButton"));
            game.Wait(0.5f);
            // The label shows the level before a slash, starting at 0.
            Assert.Contains("LevelLabel \"0/", Host.Game.Show("SellingPointMenu"));
            Assert.True(game.Click("LevelUpButton"));
            Assert.Equal(1, Object.FindObjectOfType<MarketSystem>().GetGeneratorModel("BAKERY").level);
            // The level is paid out of the 1000.
            Assert.True(Boot.Market().money < 1000);
            Assert.Contains("LevelLabel \"1/", Host.Game.Show("SellingPointMenu"));
        }

        [Fact]
        public void EachMainMenuButtonOpensItsScreenAndTheBarClosesItWithTheMenuEvents()
        {
            Host.Game game = Boot.StartMarket();
            var events = new List<string>();
            IMessageBus bus = ProjectContext.Instance.Container.Resolve<IMessageBus>();
            bus.Subscribe<MenuOpenedEvent>(e => events.Add("open " + ((MenuOpenedEvent)e).Menu.name));
            bus.Subscribe<MenuClosedEvent>(e => events.Add("close " + ((MenuClosedEvent)e).Menu.name));
            UISystem ui = Object.FindObjectOfType<UISystem>();

            // Screens open one after another without a return to the main menu, so each click must
            // close the screen before it.
            var screens = new Dictionary<string, string>
            {
                { "QuestButton", "QuestsMenu" }, { "StatsButton", "OfficeManagerMenu" }, { "GeneralManagerOffButton", "GeneralManagerMenu" },
                { "QualitySealButton", "QualitySealMenu" }, { "PrestigeButton", "EvolutionMenu" }, { "TOILETButton", "RestroomMenu" },
            };
            string previous = null;
            foreach (var screen in screens)
            {
                Assert.True(game.Click(screen.Key));
                game.Wait(0.5f);
                Assert.Equal(screen.Value, ui.CurrentMenu.name);
                Assert.NotNull(GameObject.Find(screen.Value));
                // Opening and closing are checked through the bus events as well as in the scene.
                Assert.Contains("open " + screen.Value, events);
                if (previous != null)
                {
                    Assert.Null(GameObject.Find(previous));
                    Assert.Contains("close " + previous, events);
                }
                previous = screen.Value;
            }
            // The main-shop button closes the last screen and leaves no current menu.
            Assert.True(game.Click("MainShopBtn"));
            game.Wait(1f);
            Assert.Null(ui.CurrentMenu);
            Assert.Contains("close " + previous, events);
            Assert.True(ui.IsMainMenuActive);
        }

        [Fact]
        public void OnePopupAtATimeASecondIsDropped()
        {
            Host.Game game = Boot.StartMarket();
            PopupsSystem popups = Object.FindObjectOfType<UISystem>().Popups;
            Assert.Null(GameObject.Find("BinaryChoicePopup"));
            // The label popup is shown first, and the binary choice requested while it is visible
            // never appears.
            popups.ShowLabelPopup("ERROR_TITLE", "ERROR_DESCRIPTION");
            game.Wait(0.5f);
            popups.ShowBinaryChoicePopup("A", "B");
            game.Wait(0.5f);
            Assert.NotNull(GameObject.Find("LabelPopup"));
            Assert.Null(GameObject.Find("BinaryChoicePopup"));
            Assert.True(popups.HasPopupVisible);
        }
        [Fact]
        public void TheBarTabsOpenTheShopTheResearchesAndTheMultiplierWhoseButtonsBuyUpgradeAndWatch()
        {
            Host.Game game = Boot.StartMarket();
            UISystem ui = Object.FindObjectOfType<UISystem>();

            Assert.True(game.Click("ShopButton"));
            game.Wait(1f);
            Assert.Equal("ShopMenu", ui.CurrentMenu.name);
            Assert.True(game.Click("PurchaseButton2"));
            game.Wait(0.5f);
            // A purchase with no payment grants no diamonds.
            Assert.Equal(0, DataManager.GetCount(DataID.DIAMOND));

            // Exactly 5 diamonds, the cost of the research level below, which leaves 0.
            DataManager.SetCount(DataID.DIAMOND, 5);
            Assert.True(game.Click("ToolsButton"));
            game.Wait(1f);
            Assert.Equal("PremiumResearchesMenu", ui.CurrentMenu.name);
            Assert.Contains("LevelValueLabel \"0\"", Host.Game.Show("PremiumResearchesMenu"));
            Assert.True(game.Click("UpgradeButton2"));
            // The research level is read back from DataManager under its id.
            Assert.Equal(1, DataManager.GetLevel(6001));
            Assert.Equal(0, DataManager.GetCount(DataID.DIAMOND));
            Assert.Contains("LevelValueLabel \"1\"", Host.Game.Show("PremiumResearchesMenu"));

            Assert.True(game.Click("MultiplyButton"));
            game.Wait(1f);
            Assert.Equal("MultiplierMenu", ui.CurrentMenu.name);
            Assert.Contains("DurationLabel \"+4h\"", Host.Game.Show("MultiplierMenu"));
        }

        [Fact]
        public void TheQualitySealForRealMoneyEndsUnpaidAndGivesNothing()
        {
            Host.Game game = Boot.StartMarket();
            Assert.True(game.Click("QualitySealButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("BuyButton"));
            game.Wait(0.5f);
            // A charge request is sent, yet neither GOLD_DOOR nor diamonds are granted, and the
            // seal button stays on the main menu.
            Assert.Contains(GMGSDK.Sent, sent => sent.StartsWith("charge 3 "));
            Assert.Equal(0, DataManager.GetCount(DataID.GOLD_DOOR));
            Assert.Equal(0, DataManager.GetCount(DataID.DIAMOND));
            Assert.True(game.Click("MainShopBtn"));
            game.Wait(1f);
            Assert.NotNull(GameObject.Find("QualitySealButton"));
        }

        [Fact]
        public void SettingsOpensTheFAQAndThePlayersSaleOpensFromItsButtonAndEndsUnpaid()
        {
            Host.Game game = Boot.StartMarket();
            UISystem ui = Object.FindObjectOfType<UISystem>();
            Assert.True(game.Click("SettingsButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("FaqButton"));
            game.Wait(0.5f);
            Assert.NotNull(GameObject.Find("FaqPopup"));
            // The FAQ popup is hidden before the CloseButton click.
            ui.Popups.HideCurrentPopup();
            Assert.True(game.Click("CloseButton"));
            game.Wait(0.5f);

            // The player's sale, as the login gives it.
            DiContainer container = ProjectContext.Instance.Container;
            Assert.True(game.Click("SaleButton"));
            game.Wait(0.5f);
            Assert.Equal("SaleMenu", ui.CurrentMenu.name);
            // The sale menu shows a +200 offer.
            Assert.Contains("+200", Host.Game.Show("SaleMenu"));
            Assert.True(game.Click("BuyButton"));
            game.Wait(1f);
            // Buying ends in a label popup with no diamonds paid, and SALE_1 stays in the player's
            // model.
            Assert.NotNull(GameObject.Find("LabelPopup"));
            Assert.Equal(0, DataManager.GetCount(DataID.DIAMOND));
            Assert.NotNull(container.Resolve<MarketGameDynamicModel>("localplayer").GetSale("SALE_1"));
        }
    }
}
