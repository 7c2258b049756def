/*
 * Wraps the injected bus and one static bus. Plain subscriptions go to the injected bus, global
 * ones go to the static bus, and Notify publishes to both.
 */
using System;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.Kernel
{
    /// <summary>
    /// Notify reaches the subscribers of the container's own bus and those of the one global bus
    /// that every controller shares.
    /// </summary>
    public class MessageBusController : IMessageBusGlobalSubscriber
    {
        private static readonly MessageBus _globalBus = new MessageBus();

        [Inject] private IMessageBus _bus;

        public void Subscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            _bus.Subscribe<T>(handler);
        }

        public void UnSubscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            _bus.UnSubscribe<T>(handler);
        }

        public void Notify<T>(T busEvent) where T : IMessageBusEvent
        {
            _bus.Notify(busEvent);
            // A handler subscribed on both buses for the same event type runs twice per Notify.
            _globalBus.Notify(busEvent);
        }

        public void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            _globalBus.Subscribe<T>(handler);
        }

        public void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            _globalBus.UnSubscribe<T>(handler);
        }

        public void ClearAll()
        {
            // Only the global bus is cleared; the injected bus keeps its subscriptions.
            _globalBus.Clear();
        }
    }
}
