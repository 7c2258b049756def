using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Tutorial;

namespace Game.Tests
{
    public class MarketFlowReturnTests
    {
        /// <summary>
        /// A new market with its tutorials done is left, and started again an hour later (a server
        /// whose clock is an hour ahead).
        /// </summary>
        private static Host.Game ComeBackAnHourLater()
        {
            string dataPath = Boot.NewDataPath();
            Host.Game game = Boot.StartMarket(dataPath);
            foreach (ETutorial tutorial in Host.Scenes.TutorialAwaits.Keys) Object.FindObjectOfType<GameplaySystem>().TutorialSystem.Complete(tutorial);
            Assert.False(game.Execute("quit", new System.IO.StringWriter()));

            int later = Boot.FreePort();
            Boot.StartServer(later, 3600);
            game = Host.Game.Start(dataPath, later);
            game.Wait(3f);
            return game;
        }

        /// <summary>
        /// The player comes back an hour later (a server whose clock is an hour ahead): the market
        /// places parked planes and shoppers at once instead of starting empty.
        /// </summary>
        [Fact]
        public void ComingBackAfterTimeAwayPlacesParkedPlanesAndTheirShoppersAtOnce()
        {
            ComeBackAnHourLater();
            Assert.True(Object.FindObjectOfType<CarSystem>().CarsParkedCount > 0);
            Assert.NotEmpty(Object.FindObjectsOfType<Man>());
        }

        /// <summary>
        /// An hour away, the welcome back says what the market earned and for how long, in the
        /// language file's words; closing it pays the money, and a video's toast is a text too.
        /// </summary>
        [Fact]
        public void TheWelcomeBackAfterAnHourAwaySaysTheMoneyEarnedAndTheTimeAndTheToastsAreTexts()
        {
            Host.Game game = ComeBackAnHourLater();
            double earned = Boot.Market().moneyPending;
            string popup = Host.Game.Show("LabelPopup");
            Assert.Contains("TitleLabel \"Welcome back!\"", popup);
            Assert.Matches("DescriptionLabel \"Your market earned " + Regex.Escape(earned.ToShortUnitWithUnits()) + " in the (59m \\d+s|1h) you were away.\"", popup);
            double money = Boot.Market().money;
            Assert.True(game.Click("CloseButton"));
            game.Wait(2f);
            Assert.True(Boot.Market().money - money >= earned);

            Assert.True(game.Click("MultiplyButton"));
            game.Wait(1f);
            Assert.True(game.Click("VideoButton"));
            Assert.Contains("\"Reward received!\"", Host.Game.Show("Tips"));
        }
    }
}
