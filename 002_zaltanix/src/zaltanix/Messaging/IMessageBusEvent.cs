namespace Zaltanix.Messaging
{
    /// <summary>
    /// Marker for everything that travels on a message bus.
    /// </summary>
    public interface IMessageBusEvent
    {
    }
}
