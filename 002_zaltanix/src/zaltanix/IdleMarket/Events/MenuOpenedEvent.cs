/*
 * Bus event that carries the market menu that was opened, for subscribers on the message bus.
 */
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class MenuOpenedEvent : IMessageBusEvent
    {
        public MarketMenu Menu { get; }

        public MenuOpenedEvent(MarketMenu menu) : base()
        {
            Menu = menu;
        }
    }
}
