using System;

namespace Zaltanix.Messaging
{
    /// <summary>
    /// Delivers an event to the handlers subscribed to its exact type.
    /// </summary>
    public interface IMessageBus
    {
        void Subscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent;

        void UnSubscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent;

        void Notify<T>(T busEvent) where T : IMessageBusEvent;
    }
}
