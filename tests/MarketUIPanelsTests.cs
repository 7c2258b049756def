/*
 * Drives the market's menus by clicking buttons found by name or path. It reads the text that
 * Host.Game.Show dumps for a UI subtree and compares it with the models' state. Spent wraps one
 * buy click and measures its cost, and WaitFor polls on game time. The FSM test builds a PlayMaker
 * machine in code and injects its actions from the game scene's container before enabling it. The
 * gacha test restarts on the same data path to show the server kept the prize's level.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The screens' remaining jobs: a shop's and the restroom's panels, the UI actions of an FSM and
    /// the menus' themes, the manager's paid hire, the door's fifth video and a spin of the shop's
    /// machine.
    /// </summary>
    public class MarketUIPanelsTests
    {
        /// <summary>
        /// Path prefix shared by every menu under the gameplay canvas; the clicks and Find calls
        /// below append a menu and a button to it.
        /// </summary>
        private const string Menus = "/Gameplay/UISystem/Canvas/Menus/";
        /// <summary>
        /// Steps the game 0.1 s at a time until the condition holds or the given game seconds (10
        /// by default) pass, then returns the condition's last value. It counts game time only,
        /// unlike the wall-clock WaitFor in GameSystemsTests.
        /// </summary>
        private static bool WaitFor(Host.Game game, System.Func<bool> condition, float seconds = 10)
        {
            for (float waited = 0; waited < seconds && !condition(); waited += 0.1f)
            {
                game.Wait(0.1f);
            }
            return condition();
        }

        /// <summary>
        /// Clicks a buy button and gives back what it cost (the shops earn a little meanwhile).
        /// </summary>
        private static double Spent(Host.Game game, string button)
        {
            // The cost is money before minus money after one click. Shops earn during the click,
            // so the result can fall a little under the price, which is why callers check ranges
            // such as 195 to 200.
            double money = Boot.Market().money;
            Assert.True(game.Click(Menus + button));
            return money - Boot.Market().money;
        }

        [Fact]
        public void AShopsPanelsHireUpgradeTheQueueAndShowItsProductsAndTheRestroomsHireAndUpgrade()
        {
            Host.Game game = Boot.StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            GeneratorModel bakery = market.GetGeneratorModel("BAKERY");
            // 5000 covers every purchase below, so no click fails for lack of money.
            Boot.Market().money = 5000;
            Assert.True(game.Click("BAKERYButton"));
            game.Wait(0.5f);
            // Before the level up, the hire panel names level 1 as the requirement.
            Assert.Contains("DescriptionLabel \"Needs the Bakery at level 1\"", Host.Game.Show("HireDisplayer"));
            Assert.True(game.Click("LevelUpButton"));

            // Hiring costs up to 200 and brings the bakery to 2 employees.
            Assert.InRange(Spent(game, "SellingPointMenu/HireDisplayer/BuyButton"), 195, 200);
            Assert.Equal(2, bakery.TotalEmployees);
            // The next cashier needs level 10: the panel says so and its button is off.
            Assert.Contains("DescriptionLabel \"Needs the Bakery at level 10\"", Host.Game.Show("HireDisplayer"));
            // The disabled button stops a third hire, which needs level 10.
            Assert.False(GameObject.Find(Menus + "SellingPointMenu/HireDisplayer/BuyButton").GetComponent<Button>().interactable);

            // The queue upgrade costs up to 500 and raises MaxQueue to 6; the next one also waits
            // for level 10.
            Assert.InRange(Spent(game, "SellingPointMenu/QueueDisplayer/BuyButton"), 495, 500);
            Assert.Equal(6, bakery.MaxQueue);
            Assert.Contains("DescriptionLabel \"Needs the Bakery at level 10\"", Host.Game.Show("QueueDisplayer"));

            // Level 1 sells the bread; the third product, +50%, waits for level 10.
            string products = Host.Game.Show("ProductsDisplayer");
            // Splitting on the node name and skipping the text before the first match leaves one
            // string per product node, three in all.
            string[] nodes = products.Split("SellingPointProductListNode").Skip(1).ToArray();
            Assert.Equal(3, nodes.Length);
            // In the second node the locked background is inactive, so it is unlocked. The third
            // node shows the opposite: its unlocked background is inactive, with target level 10
            // and +50%.
            Assert.Contains("LockedBackground (inactive)", nodes[1]);
            Assert.Contains("TargetLevelLabel \"10\"", nodes[2]);
            Assert.Contains("MultiplierLabel \"+50%\"", nodes[2]);
            Assert.Contains("UnlockedBackground (inactive)", nodes[2]);

            GeneratorModel toilet = market.GetGeneratorModel("TOILET");
            Assert.True(game.Click("TOILETButton"));
            game.Wait(0.5f);
            // The restroom's first upgrade costs up to 100 and brings it to level 1. The hire
            // costs up to 150 and fills the capacity to 2/2.
            Assert.InRange(Spent(game, "RestroomMenu/UpgradeDisplayer/BuyButton"), 95, 100);
            Assert.Equal(1, toilet.level);
            Assert.InRange(Spent(game, "RestroomMenu/HireDisplayer/BuyButton"), 145, 150);
            Assert.Contains("ClientsCapacityLabel \"2/2\"", Host.Game.Show("RestroomMenu"));
            Assert.Contains("MaxReachedArea", Host.Game.Show(Menus + "RestroomMenu/HireDisplayer/PriceButton").Split('\n').First(line => line.Contains("MaxReachedArea")) + " active");
            // The MaxReachedArea line carries no inactive mark, so the maxed-out area is shown.
            Assert.DoesNotContain("(inactive)", Host.Game.Show(Menus + "RestroomMenu/HireDisplayer/PriceButton").Split('\n').First(line => line.Contains("MaxReachedArea")));
        }

        [Fact]
        public void TheUIActionsOfAnFsmHideAndDisableTheMenusAndEachMenuOpensOverItsTheme()
        {
            Host.Game game = Boot.StartMarket();
            UISystem ui = Object.FindObjectOfType<UISystem>();
            Image background = GameObject.Find("PrimaryBackgroundImage").GetComponent<Image>();
            Assert.True(game.Click("QuestButton"));
            game.Wait(0.5f);
            // Each menu sets its own sprite on the primary background: the quest menu blue, the
            // shop purple.
            Assert.Equal("gradient_blue", background.sprite.name);
            Assert.True(game.Click("ShopButton"));
            game.Wait(1f);
            Assert.Equal("gradient_purple", background.sprite.name);

            // The object stays inactive until every action has been injected, so the machine only
            // starts with injected actions at the SetActive(true) below.
            PlayMakerFSM fsm = new GameObject("UIActions").AddComponent<PlayMakerFSM>();
            fsm.gameObject.SetActive(false);
            Fsm machine = new Fsm { Name = "UIActions" };
            // Menu hides the current menu and waits for its animation. Header hides the header
            // over 0.3 s and disables and hides the main menu. Wait idles until a Back event, and
            // Back enables the main menu again.
            machine.AddState("Menu", new HideCurrentMenu { waitForAnimation = true }).AddTransition(FsmEvent.FinishedName, "Header");
            machine.AddState("Header", new HideHeaderMenu { duration = 0.3f, waitForAnimation = true }, new DisableMainMenu(), new HideMainMenu())
                .AddTransition(FsmEvent.FinishedName, "Wait");
            machine.AddState("Wait").AddTransition("Back", "Back");
            machine.AddState("Back", new EnableMainMenu());
            fsm.Fsm = machine;
            // As a tutorial's controller does: PlayMaker makes the actions, the container injects them.
            DiContainer container = Object.FindObjectsOfType<SceneContext>().Single(context => context.gameObject.scene.name == Host.Scenes.MarketGame).Container;
            foreach (FsmState state in machine.States)
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    container.Inject(action);
                }
            }
            fsm.gameObject.SetActive(true);
            game.Wait(0.1f);
            // After 0.1 s the current menu is already gone, but the machine is still in Menu,
            // waiting for the hide animation.
            Assert.Null(ui.CurrentMenu);
            Assert.Equal("Menu", fsm.ActiveStateName);
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Wait"));
            game.Wait(0.5f);
            // GameObject.Find sees only active objects, so these nulls mean the header and the
            // background area are inactive or gone.
            Assert.Null(GameObject.Find("Header"));
            Assert.False(ui.GetMainMenu().IsVisible);
            Assert.False(ui.IsMainMenuActive);
            Assert.Null(GameObject.Find("PrimaryBackgroundArea"));
            CanvasGroup mainMenu = ui.GetMainMenu().GetComponent<CanvasGroup>();
            // DisableMainMenu leaves the main menu's CanvasGroup non-interactable.
            Assert.False(mainMenu.interactable);

            // Back restores interaction but does not show the menu; ShowMainMenu is still needed
            // before IsMainMenuActive turns true.
            fsm.SendEvent("Back");
            game.Wait(0.1f);
            Assert.True(mainMenu.interactable);
            ui.ShowMainMenu();
            game.Wait(0.5f);
            Assert.True(ui.IsMainMenuActive);
        }

        [Fact]
        public void InThePaidBuildTheManagerIsHiredForItsCoinsAndWithoutThemTheTopUpChargeEndsUnpaid()
        {
            Host.Game game = Boot.Start();
            // The build flavour is set on the first scene's LogControl before the game scene wakes.
            LogControl.Instance.isVideoVersion = false;
            game.Wait(3f);
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            Assert.True(game.Click("GeneralManagerOffButton"));
            game.Wait(0.5f);
            // In the paid build the manager menu has no video button.
            Assert.Null(GameObject.Find(Menus + "GeneralManagerMenu/VideoButton"));
            Assert.True(game.Click(Menus + "GeneralManagerMenu/BuyButton"));
            game.Wait(1.5f);
            // Without enough money, the buy sends a charge request, hires no manager and opens a
            // label popup, which is hidden before the next try.
            Assert.Contains(GMGSDK.Sent, sent => sent.StartsWith("charge 4 "));
            Assert.False(market.HasGeneralManager);
            Assert.NotNull(GameObject.Find("LabelPopup"));
            Object.FindObjectOfType<UISystem>().Popups.HideCurrentPopup();
            game.Wait(0.5f);

            // With 60 money the buy succeeds. Money ends between 10 and 40, the menu closes, and
            // the manager time starts at its maximum.
            market.GetModel().money = 60;
            Assert.True(game.Click(Menus + "GeneralManagerMenu/BuyButton"));
            game.Wait(1.5f);
            Assert.True(market.HasGeneralManager);
            Assert.InRange(market.GetMoney(), 10, 40);
            Assert.Null(GameObject.Find("GeneralManagerMenu"));
            Assert.Equal(market.MaxTimePremiumManager, market.GeneralManagerTime);
        }

        [Fact]
        public void TheFifthDoorVideoEarnsTheQualitySealItsGemsAndTheGoldDoor()
        {
            Host.Game game = Boot.StartMarket();
            Assert.Null(GameObject.Find("GoldDoor"));
            Assert.True(game.Click("QualitySealButton"));
            game.Wait(0.5f);
            // Four videos give 4/5 and no gold door yet. The fifth sets the gold door count to 1
            // and the diamond count to 100, shows the door, and removes both the menu and its
            // button.
            for (int video = 0; video < 4; video++)
            {
                Assert.True(game.Click(Menus + "QualitySealMenu/VideoButton"));
            }
            Assert.Contains("\"4/5\"", Host.Game.Show("QualitySealMenu"));
            Assert.Equal(0, DataManager.GetCount(DataID.GOLD_DOOR));
            Assert.True(game.Click(Menus + "QualitySealMenu/VideoButton"));
            game.Wait(2f);
            Assert.Equal(1, DataManager.GetCount(DataID.GOLD_DOOR));
            Assert.Equal(100, DataManager.GetCount(DataID.DIAMOND));
            Assert.NotNull(GameObject.Find("GoldDoor"));
            Assert.Null(GameObject.Find("QualitySealMenu"));
            Assert.Null(GameObject.Find("QualitySealButton"));
        }

        [Fact]
        public void TheShopsMachineSpinsThroughTheServerItsRevealPlaysToTheEndAndTheServerKeepsThePrizesLevel()
        {
            // The path is kept so the final StartMarket(device) starts again on the same saved
            // data.
            string device = Boot.NewDataPath();
            Host.Game game = Boot.StartMarket(device);
            var exceptions = PlayerDataTests.Exceptions();
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            // Ten diamonds make the gacha's purchase button interactable.
            DataManager.SetCount(DataID.DIAMOND, 10);
            Assert.True(game.Click("ShopButton"));
            game.Wait(1f);
            Assert.True(game.Click("GachaButton1"));
            game.Wait(0.5f);
            Assert.True(GameObject.Find(Menus + "ShopMenu/GachaInfoView/PurchaseButton").GetComponent<Button>().interactable);
            Assert.True(game.Click(Menus + "ShopMenu/GachaInfoView/PurchaseButton"));
            Assert.True(WaitFor(game, () => gameplay.IsGachaAnimationActive));
            // The machine's spin, drawn by the server, is what the reveal shows.
            var gacha = Object.FindObjectOfType<Zaltanix.IdleMarket.Gacha.GachaAnimationController>();
            // The first prize the reveal holds is the one the server drew.
            Assert.Equal("QUALITY_SEAL", gacha.GetPrize(0).json);
            Assert.Contains("gacha_machine", Host.Game.Show("GachaShopCamera"));

            // A tap ends the reveal; the server answered the research the prize's fragment levelled up.
            PlayMakerFSM fsm = (PlayMakerFSM)Host.Scenes.Get(gacha, "_playMaker");
            // The reveal waits in the Wait state until a tap on the background button ends it.
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Wait"));
            Assert.True(game.Click("_backgroundButton"));
            Assert.True(WaitFor(game, () => !gameplay.IsGachaAnimationActive));
            // When the reveal ends, the UI's main menu flag is back on.
            Assert.True((bool)Host.Scenes.Get(gameplay.UiSystem, "_isMainMenuEnabled"));
            Assert.Empty(exceptions);
            // The prize levelled the QUALITY_SEAL research to 1, and the restart on the same data
            // path still reads level 1.
            Assert.Equal(1, PlayerDataTests.Player.GetPremiumResearch("QUALITY_SEAL").level);
            Boot.StartMarket(device);
            Assert.Equal(1, PlayerDataTests.Player.GetPremiumResearch("QUALITY_SEAL").level);
        }
    }
}
