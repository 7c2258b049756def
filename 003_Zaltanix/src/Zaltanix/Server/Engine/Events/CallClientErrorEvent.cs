using System;
using Zaltanix.Messaging;

namespace Zaltanix.Server.Engine.Events
{
    /// <summary>
    /// An answer came that the client could not read: empty, a proxy page, or bad JSON.
    /// </summary>
    public class CallClientErrorEvent : IMessageBusEvent
    {
        public zaltanix.coreserver.calls.CallBase Call { get; private set; }
        public Exception Exception { get; private set; }
        public string Reply { get; private set; }

        public CallClientErrorEvent(zaltanix.coreserver.calls.CallBase call, Exception exception, string reply = "")
        {
            this.Call = call;
            this.Exception = exception;
            this.Reply = reply;
        }
    }
}
