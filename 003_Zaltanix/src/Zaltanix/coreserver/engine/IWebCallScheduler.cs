using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
    /// <summary>
    /// Decides in which order the engine sends the calls that wait.
    /// </summary>
    public interface IWebCallScheduler
    {
        int Count { get; }

        void Schedule(CallBase call);

        CallBase Next();
    }
}
