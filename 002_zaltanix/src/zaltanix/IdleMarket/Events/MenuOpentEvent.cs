using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    /// <summary>
    /// Carries the menu that was opened.
    /// </summary>
    public class MenuOpentEvent : IMessageBusEvent
    {
        public MarketMenu Menu { get; }

        public MenuOpentEvent(MarketMenu menu) : base()
        {
            Menu = menu;
        }
    }
}
