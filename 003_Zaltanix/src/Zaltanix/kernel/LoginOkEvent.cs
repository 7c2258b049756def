/*
 * Empty message-bus event; subscribers react to its type alone.
 */
using Zaltanix.Messaging;

namespace zaltanix.kernel
{
    public struct LoginOkEvent : IMessageBusEvent
    {
    }
}
