/*
 * Checks the SDK layer under the market: the scene flow at boot, the data tables in UDataManager
 * with their managers, SaveDataManager's storage, and charges and pay options through
 * USDKUtils.UPay, with the SDK calls recorded in GMGSDK.Sent. Every test boots with Boot.Start
 * except one, which enters the game scene through PayLayerTests.EnterGame to resolve the managers
 * from that container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UTools;
using Xunit;
using zaltanix.kernel;
using Host;

namespace Game.Tests
{
    public class SDKLayerTests
    {
        [Fact]
        public void TheFirstSceneInitialisesTheSDKAndItsInitLoadsMarketStart()
        {
            Host.Game game = Boot.Start();

            Assert.NotNull(Object.FindObjectOfType<UAldenia>());
            Assert.NotNull(UJavaInterface.self);
            Assert.Contains("init", GMGSDK.Sent);
            // After boot, MarketStart is loaded and the start scene is gone, while the SDK objects
            // from the first scene are still found.
            Assert.True(SceneManager.GetSceneByName(Scenes.MarketStart).isLoaded);
            Assert.False(SceneManager.GetSceneByName(Scenes.Start).isLoaded);
            Assert.NotNull(Object.FindObjectOfType<Kernel>());
            Assert.NotNull(Object.FindObjectOfType<USDKLinker>());
        }

        [Fact]
        public void TheTablesLoadIntoTheirClassesWithRawStringsAndPairs()
        {
            Boot.Start();

            // The untyped GetValueById returns the entry as a base value, so it is cast here; the
            // generic overload returns the class directly.
            UDataItem coin = (UDataItem)UDataManager.GetValueById(2);
            Assert.Equal("item_coin", coin.describe);
            Assert.Equal(3, UDataManager.GetValueById<UDataItem>(3).id);
            // Find matches a column by its raw string, so the shop id is passed as the text
            // "5000".
            Assert.Equal(new[] { 3 }, UDataManager.Find<UDataItem>(UDataItem.shopId_商店ID, "5000").Select(i => i.id));
            UDataRole hero = UDataManager.GetValueById<UDataRole>(1000);
            // Pair columns load as int arrays, for example skillBox [2000, 3000].
            Assert.Equal(new[] { 2000, 3000 }, hero.skillBox);
            Assert.Equal(10f, hero.attack);
            Assert.Equal(1.5f, hero.attackInc);
            Assert.Equal(UDataType.未定义, UDataUtils.GetDataTypeById(1000));
            Assert.Equal(5001, new UMgrShop().GetDataForId(5001).id);
            // An id that is not in the shop table gives null.
            Assert.Null(new UMgrShop().GetDataForId(5003));
            List<int> shown = new List<int>();
            new UMgrResearch().LoopData((research, i, n) => { shown.Add(research.id); return false; });
            // Returning false from the callback continues the loop. The entries come in the order
            // 6002, 6001, 6003, 6004, not sorted by id.
            Assert.Equal(new[] { 6002, 6001, 6003, 6004 }, shown);
        }

        [Fact]
        public void TheGameSceneSetsTheDataSupportAndBindsTheTableManagers()
        {
            Zenject.DiContainer game = PayLayerTests.EnterGame();

            // Entering the game installs DataSupport as UDataSupport.Instance.
            Assert.IsType<DataSupport>(UDataSupport.Instance);
            Assert.Equal(5000, game.Resolve<UMgrShop>().GetDataForId(5000).id);
            int first = 0;
            // Returning true stops the loop after the first entry, so first stays 6002.
            game.Resolve<UMgrResearch>().LoopData((research, i, n) => { first = research.id; return true; });
            Assert.Equal(6002, first);
            UMgrTask tasks = game.Resolve<UMgrTask>();
            // Two resolves return the same UMgrTask, so the manager is bound as a single instance.
            Assert.Same(tasks, game.Resolve<UMgrTask>());
            tasks.Init(Object.FindObjectOfType<Zaltanix.IdleMarket.Market.MarketSystem>());
            Assert.Equal(8001, tasks.currTask.id);
        }

        [Fact]
        public void SavedValuesReadBackUnderEncodedKeys()
        {
            Boot.Start();

            SaveDataManager.SaveData("best", 42);
            SaveDataManager.SaveData("name", "shop");
            SaveDataManager.SaveData("rate", 0.5f);

            Assert.Equal(42, SaveDataManager.GetIntData("best"));
            Assert.Equal("shop", SaveDataManager.GetStrData("name"));
            Assert.Equal(0.5f, SaveDataManager.GetFloatData("rate"));
            // A missing key returns the default that was passed, here 7.
            Assert.Equal(7, SaveDataManager.GetIntData("missing", 7));
            // The values read back by their plain names, but PlayerPrefs has no key "best", so
            // they are stored under encoded keys.
            Assert.False(PlayerPrefs.HasKey("best"));
        }

        [Fact]
        public void AChargeAnswersUnpaidUnlessTheTestSetsItPaid()
        {
            Boot.Start();
            List<bool> results = new List<bool>();

            USDKUtils.UPay.DoCharge(1, true, 1, 0, results.Add);
            // The first charge answers unpaid and adds nothing to TotalPay.
            Assert.Equal(0f, USDKUtils.UPay.TotalPay);
            GMGSDK.AnswerPaid = true;
            USDKUtils.UPay.DoCharge(1, true, 1, 0, results.Add);

            Assert.Equal(new[] { false, true }, results);
            Assert.Equal(6f, USDKUtils.UPay.TotalPay);
            // After AnswerPaid is set, the second charge answers true and TotalPay reaches 6. Both
            // charges were sent with the prefix "charge 1 ".
            Assert.Equal(2, GMGSDK.Sent.Count(s => s.StartsWith("charge 1 ")));
        }

        [Fact]
        public void PayConfigFindsTheOptionForTheCountOrLevelAndShowsItsPrice()
        {
            // The prices are language texts: the kernel's locale task loads them in the first frames.
            Boot.Start().Wait(0.5f);

            UPayItem buy = USDKUtils.UPay.GetPayConfigItem(3, 1, UDealPayReason.Count, false);
            Assert.Equal(50, buy.priceInCoin);
            // The text is compared exactly; it only exists once the locale task has loaded during
            // the wait above.
            Assert.Equal("购买 1个需要50金币;   ￥18(计费点4)", buy.ToString());
            Assert.Equal(5, USDKUtils.UPay.GetPayConfigItem(3, 2, UDealPayReason.Level, false).priceInDiamond);
            UPayItem max = USDKUtils.UPay.GetPayConfigItem(3, 5, UDealPayReason.MaxLevel, false);
            Assert.Equal(12f, max.priceInRMB);
            // PriceUtil.GetPrice formats a priceInRMB of 12 as "￥12".
            Assert.Equal("￥12", PriceUtil.GetPrice(max));
            // Level 3 of option 3 has no entry, so the lookup gives null.
            Assert.Null(USDKUtils.UPay.GetPayConfigItem(3, 3, UDealPayReason.Level, false));
            Assert.Equal(80, USDKUtils.UPay.GetPayConfigItem(1, 500, UDealPayReason.Count, false).count);
        }
    }
}
