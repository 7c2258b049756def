/*
 * Marker event with no data, sent when a radio tab is selected.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class RadioTabSelectedEvent : IMessageBusEvent
    {
        public RadioTabSelectedEvent() : base()
        { 
        }
    }
}
