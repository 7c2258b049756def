/*
 * Bus event carrying the evolution number given by the sender when the market evolves.
 */
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class MarketEvolvedEvent : IMessageBusEvent
    {
        public readonly int evolution;

        public MarketEvolvedEvent(int evolution) : base()
        {
            this.evolution = evolution;
        }
    }
}
