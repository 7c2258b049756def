using Zaltanix.Messaging;

namespace Zaltanix.Server.Engine.Events
{
    /// <summary>
    /// The server answered with an error code, or could not be reached (ConnectionError).
    /// </summary>
    public class CallServerErrorEvent : IMessageBusEvent
    {
        public zaltanix.coreserver.calls.CallBase Call { get; private set; }
        public int ErrorCode { get; private set; }
        public string ErrorId { get; private set; }
        public string Reply { get; private set; }

        public CallServerErrorEvent(zaltanix.coreserver.calls.CallBase call, int errorCode, string errorId, string reply = "")
        {
            this.Call = call;
            this.ErrorCode = errorCode;
            this.ErrorId = errorId;
            this.Reply = reply;
        }
    }
}
