using Zaltanix.Messaging;

namespace zaltanix.coreserver.calls.receives
{
    /// <summary>
    /// Sent after every call that the server answered with ResultOK.
    /// </summary>
    public class OnCallBaseOk : IMessageBusEvent
    {
        public CallBase Call { get; private set; }

        public OnCallBaseOk(CallBase call)
        {
            Call = call;
        }
    }
}
