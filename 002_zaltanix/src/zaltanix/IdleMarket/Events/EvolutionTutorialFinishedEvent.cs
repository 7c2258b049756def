/*
 * Marker event with no data; the evolution sequence sends it in its final step.
 */
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class EvolutionTutorialFinishedEvent : IMessageBusEvent
    {
        public EvolutionTutorialFinishedEvent() : base() { }
    }
}
