using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Events
{
    /// <summary>
    /// The client and the server disagree; the game restarts.
    /// </summary>
    public class SyncErrorEvent : IMessageBusEvent
    {
    }
}
