/*
 * Routes events to handlers through one dictionary keyed by event type. Subscribe and UnSubscribe
 * edit the handler list for T, and Notify calls the list of the event's runtime type in
 * subscription order.
 */
using System;
using System.Collections.Generic;

namespace Zaltanix.Messaging
{
    /// <summary>
    /// Handlers are called on a copy of the list, so a handler may subscribe or unsubscribe while
    /// the event is dispatched.
    /// </summary>
    public class MessageBus : IMessageBus
    {
        private readonly Dictionary<Type, List<Action<IMessageBusEvent>>> _handlers = new Dictionary<Type, List<Action<IMessageBusEvent>>>();

        public void Subscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            if (!_handlers.TryGetValue(typeof(T), out handlers))
            {
                handlers = new List<Action<IMessageBusEvent>>();
                _handlers.Add(typeof(T), handlers);
            }
            // Duplicates are allowed, so a handler subscribed twice is called twice for each
            // event.
            handlers.Add(handler);
        }

        public void UnSubscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            if (_handlers.TryGetValue(typeof(T), out handlers))
            {
                // Only the first occurrence is removed. An emptied list stays in the dictionary,
                // and an unknown type or handler is ignored.
                handlers.Remove(handler);
            }
        }

        public void Notify<T>(T busEvent) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            // The lookup uses the runtime type, not T, so an event passed as a base type reaches
            // only its concrete type's handlers. A null event throws here.
            if (_handlers.TryGetValue(busEvent.GetType(), out handlers))
            {
                foreach (Action<IMessageBusEvent> handler in handlers.ToArray())
                {
                    handler(busEvent);
                }
            }
        }

        /// <summary>
        /// Drops every subscription of every type.
        /// </summary>
        public void Clear()
        {
            _handlers.Clear();
        }
    }
}
