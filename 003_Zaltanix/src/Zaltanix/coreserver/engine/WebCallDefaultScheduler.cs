using System.Collections.Generic;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
    /// <summary>
    /// Sends the calls one after the other, in the order they were made.
    /// </summary>
    public class WebCallDefaultScheduler : IWebCallScheduler
    {
        private readonly Queue<CallBase> _calls = new Queue<CallBase>();

        public int Count
        {
            get { return _calls.Count; }
        }

        public void Schedule(CallBase call)
        {
            _calls.Enqueue(call);
        }

        public CallBase Next()
        {
            return _calls.Dequeue();
        }
    }
}
