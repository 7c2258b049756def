using System;
using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
    /// <summary>
    /// A bus whose global subscriptions outlive the scene that made them, until ClearAll.
    /// </summary>
    public interface IMessageBusGlobalSubscriber : IMessageBus
    {
        void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent;

        void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent;

        void ClearAll();
    }
}
