using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// Creates a new call of any type and injects it, so it carries the session and the engine.
    /// </summary>
    public class CallFactory
    {
        [Inject]
        private DiContainer _container;

        public T Create<T>() where T : CallBase
        {
            return _container.Instantiate<T>();
        }
    }
}
