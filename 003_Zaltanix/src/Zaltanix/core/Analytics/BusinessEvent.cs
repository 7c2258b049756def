/*
 * Immutable analytics record of a purchase: item type and id, a numeric price plus a display price
 * string, currency and screen. Receipt and signature are optional and stay null when left out.
 */
namespace Zaltanix.Core.Analytics {
    public class BusinessEvent : IEvent {
        public readonly string ItemType;
        public readonly string ItemId;
        public readonly float Price;
        public readonly string PriceString;
        public readonly string Currency;
        public readonly string Screen;
        public readonly string Receipt;
        public readonly string Signature;

        public BusinessEvent(string itemType, string itemId, float price, string priceString, string currency, string screen, string receipt = null, string signature = null) {
            ItemType = itemType;
            ItemId = itemId;
            Price = price;
            PriceString = priceString;
            Currency = currency;
            Screen = screen;
            Receipt = receipt;
            Signature = signature;
        }
    }
}
