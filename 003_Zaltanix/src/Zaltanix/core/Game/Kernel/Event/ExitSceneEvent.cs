using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Kernel.Event
{
    /// <summary>
    /// Sent when the game leaves a scene, so what was loaded for that scene can be cleaned.
    /// </summary>
    public class ExitSceneEvent : IMessageBusEvent
    {
    }
}
