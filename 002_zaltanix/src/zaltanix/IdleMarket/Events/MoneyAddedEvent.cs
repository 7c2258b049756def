/*
 * Bus event with two amounts supplied by the sender: the change just added and the total money.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class MoneyAddedEvent : IMessageBusEvent
    {
        public readonly double DeltaAmount;
        public readonly double TotalAmount;

        public MoneyAddedEvent(double deltaAmount, double totalAmount) : base()
        {
            DeltaAmount = deltaAmount;
            TotalAmount = totalAmount;
        }
    }
}
