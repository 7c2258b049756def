/*
 * Marker event with no data, sent when a customer starts checking out.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleCheckoutStartedEvent : IMessageBusEvent
    {
        public PeopleCheckoutStartedEvent() : base() { }
    }
}
