/*
 * Bus event that carries the upgraded generator and the level number passed by the sender.
 */
using Zaltanix.IdleMarket.Generators;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class ProductUpgradedEvent : IMessageBusEvent
    {
        /// <summary>
        /// Read-only properties, so every subscriber sees the values given at construction.
        /// </summary>
        public GeneratorControllerBase Generator { get; }
        public int Level { get; }

        public ProductUpgradedEvent(GeneratorControllerBase generator, int level) : base()
        {
            Generator = generator;
            Level = level;
        }
    }
}
