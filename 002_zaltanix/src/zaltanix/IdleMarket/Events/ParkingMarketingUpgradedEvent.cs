/*
 * Bus event that carries the new parking marketing level chosen by the sender.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class ParkingMarketingUpgradedEvent : IMessageBusEvent
    {
        public readonly int Level;

        public ParkingMarketingUpgradedEvent(int level) : base() 
        {
            Level = level;
        }
    }
}
