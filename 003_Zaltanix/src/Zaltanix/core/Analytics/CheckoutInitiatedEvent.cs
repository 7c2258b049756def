/*
 * Immutable analytics record of a checkout start, with item, price and currency.
 */
namespace Zaltanix.Core.Analytics
{
    public class CheckoutInitiatedEvent : IEvent
    {
        public readonly string itemType;
        public readonly string itemId;
        public readonly float price;
        public readonly string currency;
        /// <summary>
        /// Readonly and never assigned in the constructor, so every instance reports true.
        /// </summary>
        public readonly bool isPaymentInfoAvailable = true;

        public CheckoutInitiatedEvent(string newItemType, string newItemId, float newPrice, string newCurrency)
        {
            itemType = newItemType;
            itemId = newItemId;
            price = newPrice;
            currency = newCurrency;
        }
    }
}
