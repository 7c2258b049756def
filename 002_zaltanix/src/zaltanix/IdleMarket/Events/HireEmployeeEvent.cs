/*
 * Bus event that carries the generator an employee was hired for, exposed through its base
 * controller type.
 */
using Zaltanix.IdleMarket.Generators;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class HireEmployeeEvent : IMessageBusEvent
    {
        public GeneratorControllerBase Generator { get; }

        public HireEmployeeEvent(GeneratorController generator) : base()
        {
            Generator = generator;
        }
    }
}
