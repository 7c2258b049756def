/*
 * Tests how item counts and levels are stored and paid for. EnterGame starts the host, waits for
 * the splash chain to reach the market game scene and returns that scene's container, so the
 * market and its coins exist before a purchase. The first test starts twice on one data path, so
 * the second start reads back what the first stored. The other two trace the order in which a
 * purchase takes materials, coins and diamonds, and how a short or unpaid purchase ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UTools;
using Xunit;
using zaltanix.kernel;
using Zenject;
using Host;

namespace Game.Tests
{
    public class PayLayerTests
    {
        /// <summary>
        /// The host at "Market - Game", whose context holds the data installer; its container.
        /// </summary>
        internal static DiContainer EnterGame()
        {
            // A new run of the program: nothing has set the data support yet.
            UDataSupport.Instance = null;
            Host.Game game = Boot.Start();
            // The splash's chain enters the game scene.
            game.Wait(3f);
            // Single throws unless exactly one scene context belongs to the market game scene, so
            // a chain that has not entered it within the three seconds fails here.
            return Object.FindObjectsOfType<SceneContext>().Single(context => context.gameObject.scene.name == Scenes.MarketGame).Container;
        }

        [Fact]
        public void CountsAndLevelsAreKeptEncodedAndUseCountRefusesWhenShort()
        {
            // The path is kept so the second start at 39 loads the same stored data.
            string data = Boot.NewDataPath();
            Boot.Start(data);
            DataManager.AddCount(DataID.MAJOR, 5);
            DataManager.AddLevel(DataID.MAJOR, 1);
            // Seven is more than the five held, so the use is refused and the count stays 5; the
            // use of 2 then leaves 3.
            Assert.False(DataManager.UseCount(DataID.MAJOR, 7));
            Assert.True(DataManager.UseCount(DataID.MAJOR, 2));
            // The stored count is not found under this plain key name.
            Assert.False(PlayerPrefs.HasKey("DataManagerC3"));

            Boot.Start(data);
            // After the restart the values read back are 5 - 2 = 3 and level 1.
            Assert.Equal((3, 1), (DataManager.GetCount(DataID.MAJOR), DataManager.GetLevel(DataID.MAJOR)));
            // With level 1 reached, the pay level reads 5 diamonds, the price the next test gives
            // for level 2.
            Assert.Equal(5, DataManager.GetPayLevel(DataID.MAJOR).priceInDiamond);
        }

        [Fact]
        public void APurchasePaysWithMaterialsThenCoinsThenDiamondsAndGivesTheItem()
        {
            // The coins live on the market, so this test needs the game scene entered, not only a
            // started host.
            EnterGame();
            DataManager.AddCount(DataID.MAJOR_HALF, 2);
            // Coins are the market's money.
            Boot.Market().money = 60;
            // Each payment's callback appends its success flag, in call order.
            List<bool> results = new List<bool>();

            // Level 1 costs two halves or 20 coins, ten diamonds 50 coins, level 2 five diamonds.
            DataManager.PayLevel(DataID.MAJOR, results.Add);
            DataManager.Pay(DataID.DIAMOND, UDealPayReason.Count, 10, results.Add);
            DataManager.PayLevel(DataID.MAJOR, results.Add);

            Assert.Equal(new[] { true, true, true }, results);
            // Traced: the two halves pay level 1 so coins stay 60; ten diamonds take 50 coins,
            // leaving 10; level 2 takes 5 of the 10 diamonds.
            Assert.Equal((0, 10.0, 5), (DataManager.GetCount(DataID.MAJOR_HALF), Boot.Market().money, DataManager.GetCount(DataID.DIAMOND)));
            Assert.Equal(2, DataManager.GetLevel(DataID.MAJOR));
        }

        [Fact]
        public void AShortPurchaseEndsWithItsCodeAndAChargeGivesOnlyWhenPaid()
        {
            EnterGame();
            // The code starts as 计费成功, so the assertion at 69 only passes if the callback ran and
            // set 金币不足.
            UPayResultCode code = UPayResultCode.计费成功;
            USDKUtils.UPay.Buy(null, DataID.DIAMOND, 10, -1, true, (result, price, type) => code = result.code, false);
            Assert.Equal(UPayResultCode.金币不足, code);

            List<bool> results = new List<bool>();
            DataManager.Pay(DataID.DIAMOND, UDealPayReason.Count, 80, results.Add);
            // Without a paid answer the charge gives nothing and the first result is false.
            Assert.Equal(0, DataManager.GetCount(DataID.DIAMOND));
            GMGSDK.AnswerPaid = true;
            DataManager.Pay(DataID.DIAMOND, UDealPayReason.Count, 80, results.Add);

            Assert.Equal(new[] { false, true }, results);
            Assert.Equal(80, DataManager.GetCount(DataID.DIAMOND));
            // Both Pay calls sent a charge, the unpaid one included.
            Assert.Equal(2, GMGSDK.Sent.Count(s => s.StartsWith("charge 1 ")));
        }
    }
}
