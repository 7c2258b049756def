// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GoogleSkuInfo
    {
        public string title;
        public string price;
        public string type;
        public string description;
        public string productId;
        public string priceCurrencyCode;
        public long priceAmountMicros;
    }

    public class GooglePurchase
    {
        public string packageName;
        public string orderId;
        public string productId;
        public string developerPayload;
        public string type;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;
        public string signature;
        public string originalJson;
    }

    /// <summary>
    /// The plugin's calls. As on a device, every answer comes back later, through
    /// GoogleIABManager's events on a following frame.
    /// </summary>
    public static class GoogleIAB
    {
        public static bool loggingEnabled { get; private set; }

        /// <summary>
        /// Only the flag is stored and nothing here writes a log, whereas the plugin turns on its
        /// native logging.
        /// </summary>
        public static void enableLogging(bool shouldEnable)
        {
            loggingEnabled = shouldEnable;
        }

        public static void init(string publicKey)
        {
            // The public key is not used and billing is always reported supported; on a device the
            // plugin checks with Google Play and can raise billingNotSupportedEvent instead.
            GoogleIABManager.Deliver(() => GoogleIABManager.billingSupportedEvent?.Invoke());
        }

        public static void queryInventory(string[] skus)
        {
            var found = new List<GoogleSkuInfo>();
            foreach (string sku in skus ?? new string[0])
            {
                if (GooglePlayStore.products.TryGetValue(sku, out GoogleSkuInfo info)) found.Add(info);
            }
            var owned = new List<GooglePurchase>(GooglePlayStore.owned.Values);
            GoogleIABManager.Deliver(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(owned, found));
        }

        /// <summary>
        /// Nobody pays: the purchase dialog is closed unpaid, unless a test asked the store to pay
        /// this one.
        /// </summary>
        public static void purchaseProduct(string sku)
        {
            purchaseProduct(sku, "");
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!GooglePlayStore.products.ContainsKey(sku))
            {
                GoogleIABManager.Deliver(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Item unavailable (response: 4:Item Unavailable)", 4));
                return;
            }
            if (GooglePlayStore.owned.ContainsKey(sku))
            {
                GoogleIABManager.Deliver(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Item already owned (response: 7:Item Already Owned)", 7));
                return;
            }
            string orderId = GooglePlayStore.nextPaidOrder;
            if (orderId == null)
            {
                GoogleIABManager.Deliver(() => GoogleIABManager.purchaseFailedEvent?.Invoke("User canceled (response: -1005:User cancelled)", -1005));
                return;
            }
            GooglePlayStore.nextPaidOrder = null;
            string json = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0,\"developerPayload\":\"" + developerPayload + "\"}";
            // The signature is left empty and packageName and purchaseTime are unset; a purchase
            // from Google Play carries its package, its purchase time and a signature of
            // originalJson.
            var purchase = new GooglePurchase
            {
                orderId = orderId, productId = sku, developerPayload = developerPayload, type = "inapp",
                purchaseState = 0, purchaseToken = Guid.NewGuid().ToString("N"), originalJson = json, signature = ""
            };
            GooglePlayStore.owned[sku] = purchase;
            GoogleIABManager.Deliver(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
        }

        public static void consumeProduct(string sku)
        {
            if (GooglePlayStore.owned.TryGetValue(sku, out GooglePurchase purchase))
            {
                GooglePlayStore.owned.Remove(sku);
                GoogleIABManager.Deliver(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
            }
            else
            {
                GoogleIABManager.Deliver(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned (response: 8:Item not owned)"));
            }
        }
    }

    /// <summary>
    /// The plugin's event receiver: answers queued by GoogleIAB are raised on the next frame.
    /// </summary>
    public class GoogleIABManager : MonoBehaviour
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<GooglePurchase> purchaseSucceededEvent;
        public static Action<string, int> purchaseFailedEvent;
        public static Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;

        private static GoogleIABManager _instance;
        private readonly Queue<Action> _pending = new Queue<Action>();

        internal static void Deliver(Action answer)
        {
            if (_instance == null)
            {
                GameObject manager = new GameObject("GoogleIABManager");
                DontDestroyOnLoad(manager);
                _instance = manager.AddComponent<GoogleIABManager>();
            }
            _instance._pending.Enqueue(answer);
        }

        private void Update()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++)
            {
                _pending.Dequeue()();
            }
        }
    }

    /// <summary>
    /// The store's side (what the Play Console and the buyer would decide), set by the host and
    /// by tests.
    /// </summary>
    public static class GooglePlayStore
    {
        internal static readonly Dictionary<string, GoogleSkuInfo> products = new Dictionary<string, GoogleSkuInfo>();
        internal static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
        internal static string nextPaidOrder;

        public static void Reset()
        {
            products.Clear();
            owned.Clear();
            nextPaidOrder = null;
            GoogleIABManager.billingSupportedEvent = null;
            GoogleIABManager.billingNotSupportedEvent = null;
            GoogleIABManager.queryInventorySucceededEvent = null;
            GoogleIABManager.queryInventoryFailedEvent = null;
            GoogleIABManager.purchaseSucceededEvent = null;
            GoogleIABManager.purchaseFailedEvent = null;
            GoogleIABManager.consumePurchaseSucceededEvent = null;
            GoogleIABManager.consumePurchaseFailedEvent = null;
        }

        public static void AddProduct(string sku, string title, long priceAmountMicros, string currencyCode)
        {
            products[sku] = new GoogleSkuInfo
            {
                productId = sku, title = title, description = title, type = "inapp", priceCurrencyCode = currencyCode,
                priceAmountMicros = priceAmountMicros,
                price = (priceAmountMicros / 1000000.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + currencyCode
            };
        }

        /// <summary>
        /// The next purchase is paid, as a buyer would pay it: only a test may call this.
        /// </summary>
        public static void PayNextPurchase(string orderId)
        {
            nextPaidOrder = orderId;
        }
    }
}
