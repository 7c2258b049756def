/*
 * Bus event that carries the view of the money van that was claimed, for message bus subscribers.
 */
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class MoneyVanClaimedEvent : IMessageBusEvent
    {
        public MoneyVanView VanView { get; }

        public MoneyVanClaimedEvent(MoneyVanView moneyVanView) : base()
        {
            VanView = moneyVanView;
        }
    }
}
