/*
 * Plays new markets through the screens and the data manager. One test waits 90 s for the shooting
 * gallery to count served customers while the ferris wheel is still at level 0. One test steps
 * frame by frame through boot and two sync-error restarts, checking car spawning against the car
 * visuals. One test redeems a code for coins and then pays for diamonds with the market's money.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.Kernel;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// A new player's market, played from the screens with only wait, click and show.
    /// </summary>
    public class MarketNewPlayerTests
    {
        [Fact]
        public void AFreshMarketsShootingGalleryServesShoppers()
        {
            Host.Game game = Boot.StartMarket();
            game.Wait(90f);
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            Assert.Equal(0, market.GetGeneratorModel("FERRIS_WHEEL").level);
            Assert.True(market.GetStatistic("ATTENDEDCUSTOMERS_SHOOTING_GALLERY") > 0);
        }

        /// <summary>
        /// From the start and through two sync-error restarts, no plane can spawn while the
        /// decorations (the planes' looks) are missing, one decorations scene stays loaded and only
        /// the live camera hears the gestures.
        /// </summary>
        [Fact]
        public void NoPlaneSpawnsBeforeTheDecorationsAndRestartsKeepOneDecorationsScene()
        {
            // Pass 0 is the plain boot, and passes 1 and 2 each start with a SyncErrorEvent. Every
            // pass runs 5 s one frame at a time. On each frame, either the visuals exist, there is
            // no market yet, or car spawning is off.
            Host.Game game = Boot.Start();
            for (int restart = 0; restart < 3; restart++)
            {
                if (restart > 0) ProjectContext.Instance.Container.Resolve<IMessageBusGlobalSubscriber>().Notify(new SyncErrorEvent());
                for (float waited = 0; waited < 5; waited += Host.Game.FrameTime)
                {
                    game.Wait(Host.Game.FrameTime);
                    MarketSystem market = Object.FindObjectOfType<MarketSystem>();
                    Assert.True(Object.FindObjectOfType<CustomCarVisuals>() != null || market == null || !market.IsCarSpawnEnabled);
                }
            }
            // After the restarts exactly one CustomCarVisuals object is left.
            Assert.Single(Object.FindObjectsOfType<CustomCarVisuals>());
            // Reflection reads EasyTouch's private static On_SwipeStart delegate. The next assert
            // needs exactly one handler, and its target must be the live CameraInputHandler.
            var swipeStart = (System.Delegate)typeof(HedgehogTeam.EasyTouch.EasyTouch).GetField("On_SwipeStart", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            Assert.Same(Object.FindObjectOfType<Zaltanix.IdleMarket.Utils.CameraInputHandler>(), Assert.Single(swipeStart.GetInvocationList()).Target);
            Assert.True(GameObject.Find("TaskLoadDecorations").GetComponent<zaltanix.taskmanager.Task>().completed);
        }

        [Fact]
        public void CoinsFromACodeAreTheMarketsMoneyAndPayForDiamonds()
        {
            Boot.StartMarket();
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            // The redeem control reads the code from its input field's text, and the COINS entry
            // set here is what it finds.
            GMGUser.CDKeys["COINS"] = new List<string> { "1_2_100" };
            RedeemCodeControl redeem = new GameObject("Redeem").AddComponent<RedeemCodeControl>();
            redeem.txt = new GameObject("Code").AddComponent<TMPro.TMP_InputField>();
            redeem.txt.text = "COINS";
            double money = market.GetMoney();

            // Per the assert, redeeming adds 100 to the market's money.
            redeem.OnClickCode();
            Assert.Equal(money + 100, market.GetMoney());
            bool paid = false;
            // Paying for 10 diamonds takes 50 of the market's money, so money ends at the start
            // plus 100 minus 50 and the diamond count reads 10.
            DataManager.Pay(DataID.DIAMOND, UDealPayReason.Count, 10, result => paid = result);

            Assert.True(paid);
            Assert.Equal(money + 50, market.GetMoney());
            Assert.Equal(10, DataManager.GetCount(DataID.DIAMOND));
        }
    }
}
