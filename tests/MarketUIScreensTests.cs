/*
 * Drives a booted market through clicks and simulated time to check what its screens do after they
 * open. Each test starts a fresh market with Boot.StartMarket and may set money or counters on the
 * model directly. It then clicks objects by name or full path and advances game time with Wait.
 * Results are checked on the model, on bus events and on labels that Host.Game.Show prints as a
 * name followed by quoted text, so a renamed object or a changed format breaks the matched
 * fragments. Several checks allow a range because shops keep earning and timers keep running while
 * time passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Boosters.Bus;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The screens' own jobs past opening them: the videos of the x2 tab, the bus offer and the
    /// manager, the next island, the office's tabs and the quests' rewards that fly to the header.
    /// </summary>
    public class MarketUIScreensTests
    {
        /// <summary>
        /// Full path used where a button is reached through its menu rather than by its bare name.
        /// </summary>
        private const string Menus = "/Gameplay/UISystem/Canvas/Menus/";

        [Fact]
        public void TheMultipliersVideoStartsTheX2TimeOnTheMainMenuAndMoreVideosStackUpToTheCap()
        {
            Host.Game game = Boot.StartMarket();
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            // No marker exists before any video, so its appearance below comes from the video.
            Assert.Null(GameObject.Find("MultiplierMarkerActive"));
            Assert.True(game.Click("MultiplyButton"));
            game.Wait(1f);
            Assert.True(game.Click("VideoButton"));
            game.Wait(1.5f);
            // 4 h is 14400 s, and the range leaves room for the time that has run since the video
            // started.
            Assert.InRange(gameplay.GetVideoMultiplierTimeLeft(), 14390, 14400);
            Assert.Contains("TimeLeftLabel \"4h\"", Host.Game.Show("MultiplierMenu"));
            // The multiplier menu prints the duration as 4h, while the main menu counts down in
            // hours and minutes, so about 14398 s reads 03:59.
            Assert.Contains("MultiplierTimeLeftLabel \"03:59\"", Host.Game.Show("MainMenu"));
            Assert.NotNull(GameObject.Find("MultiplierMarkerActive"));

            // 4 h more stacks to just under the 8 h cap; the third video is cut to the cap.
            Assert.True(game.Click("VideoButton"));
            Assert.True(game.Click("VideoButton"));
            // 8 h is 28800 s, and with no wait between the clicks the value sits at or just below
            // the cap.
            Assert.InRange(gameplay.GetVideoMultiplierTimeLeft(), 28790, 28800);
        }

        [Fact]
        public void TheBusOfferComesAfterItsDelayItsVideoBringsTheBusAndClosingTheNextOfferDismissesIt()
        {
            Host.Game game = Boot.StartMarket();
            var events = new List<string>();
            IMessageBus bus = ProjectContext.Instance.Container.Resolve<IMessageBus>();
            // Events are kept as text in order, so the first entry can be told apart from later
            // ones further down.
            bus.Subscribe<BoosterStartedEvent>(e => events.Add("started " + ((BoosterStartedEvent)e).BoosterType));
            bus.Subscribe<BoosterDismissedEvent>(e => events.Add("dismissed " + ((BoosterDismissedEvent)e).BoosterType));
            Assert.Null(GameObject.Find("BusBoosterButton"));
            // No offer shows at the start, and 59 s of game time passes the delay before the first
            // bus offer.
            game.Wait(59f);

            Assert.True(game.Click("BusBoosterButton"));
            game.Wait(0.5f);
            string offer = Host.Game.Show("BonusDescriptionLabel");
            // Takes the number after the first '+' up to the next space, so the description must
            // carry the offer as '+N ...'.
            int visitors = int.Parse(offer.Substring(offer.IndexOf('+') + 1).Split(' ')[0]);
            // The offered visitors stay within 30 to 59.
            Assert.InRange(visitors, 30, 59);
            // Visitors on screen before the bus, used as the baseline for measuring the unloading.
            int before = Object.FindObjectsOfType<PeopleView>().Length;
            Assert.True(game.Click("WatchVideoButton"));
            game.Wait(0.5f);
            // Watching the video starts the Bus booster once and removes the offer button.
            Assert.Equal(new[] { "started Bus" }, events);
            Assert.Null(GameObject.Find("BusBoosterButton"));
            Assert.NotNull(GameObject.Find("BusBoosterView"));
            // The bus carries the amount offered and lets its visitors off once it has landed.
            Assert.Equal(visitors, Object.FindObjectOfType<SceneContext>().Container.Resolve<BusBoosterSystem>().FindModel("BUS_0").PeopleInsideCount);
            // Samples the visitor count every second for 30 s and keeps the peak, so a later fall
            // in the count does not matter.
            int most = 0;
            for (int i = 0; i < 30; i++)
            {
                game.Wait(1f);
                most = Mathf.Max(most, Object.FindObjectsOfType<PeopleView>().Length);
            }
            Assert.True(most > before + 5);

            // Waits up to 150 s for the next offer, stopping as soon as its button exists.
            for (int i = 0; i < 150 && GameObject.Find("BusBoosterButton") == null; i++)
            {
                game.Wait(1f);
            }
            Assert.True(game.Click("BusBoosterButton"));
            game.Wait(0.5f);
            // Closing the popup by its full path declines this offer instead of watching it.
            Assert.True(game.Click("/Gameplay/UISystem/Canvas/Popups/WatchVideoForBoosterPopup/CloseButton"));
            game.Wait(0.5f);
            Assert.Contains("dismissed Bus", events);
            // Every entry after the first is checked, so the declined offer started no second bus.
            Assert.DoesNotContain("started Bus", events.GetRange(1, events.Count - 1));
            Assert.Null(GameObject.Find("BusBoosterButton"));
        }

        [Fact]
        public void EachManagerVideoAddsTwoHoursOfOfflineTimeUpToTen()
        {
            Host.Game game = Boot.StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            // The menu opens with 2 h of offline time before any video is watched.
            Assert.True(game.Click("GeneralManagerOffButton"));
            game.Wait(0.5f);
            Assert.Contains("OffloneTimeText \"2", Host.Game.Show("GeneralManagerMenu"));
            Assert.True(game.Click("VideoButton"));
            Assert.Contains("OffloneTimeText \"4", Host.Game.Show("GeneralManagerMenu"));
            // GeneralManagerTime is in seconds, so 4 h is 14400.
            Assert.Equal(4 * 3600, market.GeneralManagerTime);

            // At 2 h each, four more videos would reach 12 h, but the total stops at 10 h.
            for (int video = 0; video < 4; video++)
            {
                Assert.True(game.Click("VideoButton"));
            }
            Assert.Contains("OffloneTimeText \"10", Host.Game.Show("GeneralManagerMenu"));
            Assert.Equal(10 * 3600, market.GeneralManagerTime);
            // Videos extend the offline time without setting HasGeneralManager.
            Assert.False(market.HasGeneralManager);
        }

        [Fact]
        public void TheNextIslandIsBoughtOnlyWithItsPriceAndEvolvesTheMarketFromAFreshStart()
        {
            Host.Game game = Boot.StartMarket();
            // Just under the 100K price checked below.
            Boot.Market().money = 99000;
            Assert.True(game.Click("PrestigeButton"));
            game.Wait(0.5f);
            Assert.Contains("EarnsMultiplierLabel \"+100%\"", Host.Game.Show("EvolutionWidget"));
            Assert.Contains("BuyPrice \"100K\"", Host.Game.Show("EvolutionWidget"));
            // Buying with too little money leaves evolution at 0.
            Assert.True(game.Click("BuyButton"));
            game.Wait(0.5f);
            Assert.Equal(0, Boot.Market().evolution);

            // Returns to the main menu so the prestige button can be clicked again.
            Assert.True(game.Click("MainShopBtn"));
            game.Wait(0.5f);
            Boot.Market().money = 150000;
            Assert.True(game.Click("PrestigeButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("BuyButton"));
            // 12 s covers the move to the evolved market.
            game.Wait(12f);
            Assert.Equal(1, Boot.Market().evolution);
            // The new market starts over with under 1000 money, and the multiplier of 2 matches
            // the +100% shown before.
            Assert.True(Boot.Market().money < 1000);
            Assert.Equal(2, Boot.Market().evolutionMultiplier);
            Assert.True(Object.FindObjectOfType<UISystem>().IsMainMenuActive);
        }

        [Fact]
        public void TheOfficeShowsTheStatsStartsTheFreeCampaignPickedAndLevelsAShopsResearchItsMoneyAffords()
        {
            Host.Game game = Boot.StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            Boot.Market().money = 1000;
            // Levels the bakery directly rather than through its screen, before the office is
            // opened.
            market.LevelUpGenerator("BAKERY", true);
            Assert.True(game.Click("StatsButton"));
            game.Wait(0.5f);
            // The three areas are joined so that one search covers all their printed labels.
            string stats = Host.Game.Show("StatsArea") + Host.Game.Show("StatsSummary") + Host.Game.Show("StatsProductsList");
            // Ride profit is printed with no decimals and a /min suffix, and the expected text is
            // built the same way from the model.
            Assert.Contains("RideProfitLabel \"" + Boot.Market().CalculateRidesProfits().ToString("0") + "/min\"", stats);
            int shops = market.GetModel().zones.Values.Count(zone => zone.isShop && zone.IsBuilt);
            // Splitting on the label's opening counts its occurrences, since n labels give n+1
            // pieces, and there is one star row for each built shop.
            Assert.Equal(shops, stats.Split("StarsLabel \"").Length - 1);

            Assert.True(game.Click("MarketingTabButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("RADIOTabButton"));
            // The radio campaign offers +50% visitors.
            Assert.Contains("BonusVisitorsLabel \"+50%\"", Host.Game.Show("MarketingTab"));
            double money = Boot.Market().money;
            Assert.True(game.Click("FreeCampaignButton"));
            game.Wait(1.5f);
            Assert.Equal(MarketingStaticModel.MarketingType.RADIO, Boot.Market().lastMarketingId);
            // The free campaign costs nothing, so money can only have risen from earnings.
            Assert.True(Boot.Market().money >= money);
            // After 1.5 s a 30-minute timer reads 00:29:5x, so only the prefix is matched.
            Assert.Contains("MarketingTimerLabel \"00:29:5", Host.Game.Show("MainMenu"));

            Assert.True(game.Click("ImprovementsTabButton"));
            game.Wait(0.5f);
            string upgrade = Menus + "OfficeManagerMenu/ImprovementsTab/BackeryResearch/UpgradeButton";
            money = Boot.Market().money;
            Assert.True(game.Click(upgrade));
            Assert.Equal(1, market.GetGeneratorModel("BAKERY").researchLevel);
            // The first research level costs 500, so money ends within 5 of the old balance minus
            // 500, the slack coming from earnings.
            Assert.InRange(Boot.Market().money - (money - 500), 0, 5);
            Assert.Contains("LevelLabel \"1\"", Host.Game.Show("BackeryResearch"));

            // The next level costs 1000: without it the button changes nothing.
            Boot.Market().money = 990;
            Assert.True(game.Click(upgrade));
            Assert.Equal(1, market.GetGeneratorModel("BAKERY").researchLevel);
            Assert.True(Boot.Market().money >= 990);
        }

        [Fact]
        public void AClaimedQuestsRewardFliesToTheHeaderAndIsPaidOnceThenTheNextTaskShows()
        {
            Host.Game game = Boot.StartMarket();
            Boot.Market().money = 1000;
            // Levelling the bakery completes the first quest, which then shows 1/1.
            Assert.True(game.Click("BAKERYButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("LevelUpButton"));
            game.Wait(1.5f);
            Assert.True(game.Click("QuestButton"));
            game.Wait(0.5f);
            Assert.Contains("QuestProgressLabel \"1/1\"", Host.Game.Show("QuestsMenu"));
            Assert.True(game.Click(Menus + "QuestsMenu/ClaimButton"));
            game.Wait(0.5f);
            // Claiming starts the flight to the header, and after 0.5 s the diamonds are not
            // counted yet.
            Assert.Equal(0, DataManager.GetCount(DataID.DIAMOND));
            game.Wait(1f);
            // Once the flight ends, the 5 diamonds are paid and the header shows them.
            Assert.Equal(5, DataManager.GetCount(DataID.DIAMOND));
            Assert.Contains("GemsLabel \"5\"", Host.Game.Show("Header"));

            // Another bakery level completes the next task, whose title and 100-coin reward are
            // checked before claiming.
            Assert.True(game.Click("BAKERYButton"));
            game.Wait(0.5f);
            Assert.True(game.Click("LevelUpButton"));
            game.Wait(1.5f);
            Assert.True(game.Click("QuestButton"));
            game.Wait(0.5f);
            Assert.Contains("QuestTitle \"Upgrade the bakery\"", Host.Game.Show("QuestsMenu"));
            Assert.Contains("QuestRewardLabel \"100\"", Host.Game.Show("QuestsMenu"));
            double money = Boot.Market().money;
            Assert.True(game.Click(Menus + "QuestsMenu/ClaimButton"));
            game.Wait(1.5f);
            // The shops earn a little meanwhile; the 100 coins come once.
            Assert.InRange(Boot.Market().money - money, 100, 150);
            // The header prints money in the format of ToShortUnitWithUnits.
            Assert.Contains("MoneyLabel \"" + Boot.Market().money.ToShortUnitWithUnits() + "\"", Host.Game.Show("Header"));
        }

        [Fact]
        public void TheMainScreensShowTheirTextsNotTheirKeys()
        {
            Host.Game game = Boot.StartMarket();
            // Enough money for the ferris wheel to level, so its bonus text appears below.
            Boot.Market().money = 5000;
            Assert.True(Object.FindObjectOfType<MarketSystem>().LevelUpGenerator("FERRIS_WHEEL"));
            var keys = new List<string>();
            var shown = new List<string>();
            // Each button is clicked in turn and the whole canvas is read, so the main menu's
            // texts and the opened screen's texts are all checked.
            foreach (string button in new[] { "BAKERYButton", "TOILETButton", "ShopButton", "GachaButton1", "ToolsButton", "QuestButton", "StatsButton", "GeneralManagerOffButton", "QualitySealButton", "PrestigeButton", "SaleButton" })
            {
                Assert.True(game.Click(button));
                game.Wait(1f);
                Transform canvas = GameObject.Find("/Gameplay/UISystem/Canvas").transform;
                // Reads both TextMesh Pro texts and legacy UI texts.
                IEnumerable<string> texts = canvas.GetComponentsInChildren<TMPro.TMP_Text>().Select(label => label.text).Concat(canvas.GetComponentsInChildren<UnityEngine.UI.Text>().Select(label => label.text));
                shown.AddRange(texts);
                // A key is an all-caps word of two or more characters with digits or underscores,
                // or lower-case words joined by underscores, and null texts count as empty. Each
                // hit is tagged with its button, so a failure names the screen.
                keys.AddRange(texts.Where(text => Regex.IsMatch(text ?? "", "^([A-Z][A-Z0-9_]+|[a-z]+_[a-z_0-9]+)$")).Select(key => button + ": " + key));
            }
            Assert.Empty(keys);
            // These checks show that real texts were read, not only that no key was.
            Assert.Contains("The ferris wheel earns 25% more", shown);
            Assert.Contains("Customers walk 10% faster", shown);
            Assert.Contains("2x value", shown);
        }
    }
}
