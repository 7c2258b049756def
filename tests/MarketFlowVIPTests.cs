using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.VIP;

namespace Game.Tests
{
    public class MarketFlowVIPTests
    {
        [Fact]
        public void TheVIPAirshipArrivesOnItsTimerAndAfterAClickAndTheVideoPaysTheServersGemsAndLeaves()
        {
            Host.Game game = Boot.Start();
            var exceptions = PlayerDataTests.Exceptions();
            game.Wait(3f);
            // A player past the first tutorial, whose end unlocks the input.
            TutorialSystem tutorials = Object.FindObjectOfType<GameplaySystem>().TutorialSystem;
            tutorials.FinishTutorial(ETutorial.Basic);
            tutorials.UnlockInput();
            game.Wait(50f);
            Assert.Null(Object.FindObjectOfType<VIPHelicopter>());
            // VIP_0: the first airship after start_time (60 s), then 21 s of flight and landing.
            game.Wait(30f);
            VIPHelicopter airship = Object.FindObjectOfType<VIPHelicopter>();
            Assert.True(airship.HasGemsAsReward);
            int gems = DataManager.GetCount((int)DataType.GEMS);

            Assert.True(game.Click("VIPAirship"));
            WatchVIPVideoPopup popup = Object.FindObjectOfType<WatchVIPVideoPopup>();
            Assert.True(popup.IsVisible);
            Assert.True(game.Click("WatchVideoButton"));
            game.Wait(2f);
            Assert.Equal(gems + airship.GemsRewardAmount, DataManager.GetCount((int)DataType.GEMS));
            // The gems' fly-in ends at the HUD with no exception.
            Assert.Contains("GemsLabel \"" + (gems + airship.GemsRewardAmount) + "\"", Host.Game.Show("Header"));
            Assert.Empty(exceptions);
            Assert.False(popup.IsVisible);
            game.Wait(12f);
            Assert.False(airship.gameObject.activeSelf);
        }
    }
}
