/*
 * Data-free message bus event; receivers react to its type alone.
 */
using Zaltanix.Messaging;

namespace Game.Scripts.Events
{
    public struct GameReturnsFromBackgroundEvent : IMessageBusEvent
    {
    }
}
