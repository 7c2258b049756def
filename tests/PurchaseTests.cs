/*
 * Checks that an in-app purchase through IInAppSystem stays in process until the store answers,
 * ends with result -1 and CANCEL when nothing pays, and ends with SUCCESS once GooglePlayStore is
 * told to pay the next purchase. The store's loaded SKU prices are checked first, and the second
 * purchase's receipt must carry the order id given to the store.
 */
using Prime31;
using Xunit;
using zaltanix.corebase;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using Zenject;
using Host;

namespace Game.Tests
{
    public class PurchaseTests
    {
        [Fact]
        public void AnInAppPurchaseEndsUnpaidUnlessTheBuyerPays()
        {
            Host.Game game = Boot.Start();
            game.Wait(0.5f);
            DiContainer container = ProjectContext.Instance.Container;
            INativeInAppSystem store = container.Resolve<INativeInAppSystem>();
            IInAppSystem inApps = container.Resolve<IInAppSystem>();
            Assert.True(store.areNativeInAppsLoaded);
            // The price is compared to three decimal places.
            Assert.Equal(0.99f, store.nativeInApps[Scenes.StoreSkus[0]].priceValue, 3);
            var gems = new InAppStaticModel { id = "GEMS_1", code = "GEMS", sku = Scenes.StoreSkus[0], resource1 = "gems", amount1 = 80, resource2 = "-", resource3 = "-" };
            CallInApp ended = null;

            inApps.Purchase(gems, "Shop", call => ended = call);
            // The result is read right after the call, before any frame runs, so the purchase ends
            // only in a later frame.
            Assert.Equal(PURCHASE_RESULT.IN_PROCESS, inApps.LastPurchaseResult);
            game.Wait(0.5f);

            Assert.Equal(-1, ended.result);
            Assert.Equal(PURCHASE_RESULT.CANCEL, store.lastPurchaseResult);
            Assert.Equal(PURCHASE_RESULT.CANCEL, inApps.LastPurchaseResult);

            // Arming the payment before the second purchase is what turns its result from CANCEL
            // to SUCCESS.
            GooglePlayStore.PayNextPurchase("GPA.0001");
            ended = null;
            inApps.Purchase(gems, "Shop", call => ended = call);
            game.Wait(0.5f);

            Assert.Equal(PURCHASE_RESULT.SUCCESS, store.lastPurchaseResult);
            Assert.Contains("GPA.0001", store.receipt);
            Assert.False((bool)store.isTestAccount);
        }
    }
}
