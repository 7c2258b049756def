/*
 * Marker event with no data, sent when a customer starts buying a product.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleBuyProductStartedEvent : IMessageBusEvent
    {
        public PeopleBuyProductStartedEvent() : base() { }
    }
}
