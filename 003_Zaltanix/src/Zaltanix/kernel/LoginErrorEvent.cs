/*
 * Message-bus event carrying the result and error code of a failed login or registration, as
 * raised by TaskLoginOrRegister.
 */
using Zaltanix.Messaging;
using zaltanix.coreserver;

namespace zaltanix.kernel
{
    public struct LoginErrorEvent : IMessageBusEvent
    {
        public int result;
        public int errorCode;

        public LoginErrorEvent(int newResult,int newErrorCode)
        {
            result = newResult;
            errorCode = newErrorCode;
        }
    }
}
