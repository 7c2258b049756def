/*
 * Zenject factory base limited to CallBase types; calls nest a subclass of it as their Factory.
 */
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallCreator<T> : Factory<T> where T : CallBase
    {
    }
}
