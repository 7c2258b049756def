/*
 * Bus event that carries the market menu that was closed, for subscribers on the message bus.
 */
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class MenuClosedEvent : IMessageBusEvent
    {
        public MarketMenu Menu { get; }

        public MenuClosedEvent(MarketMenu menu) : base()
        {
            Menu = menu;
        }
    }
}
