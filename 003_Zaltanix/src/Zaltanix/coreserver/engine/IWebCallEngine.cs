/*
 * Takes a call for sending; WebCallJsonEngine queues it and posts it in turn.
 */
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
    public interface IWebCallEngine
    {
        void Send(CallBase call);
    }
}
