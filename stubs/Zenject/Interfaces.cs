// Stand-in for Zenject's lifecycle and factory interfaces (the real package is not available here).
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface IFactory<TValue>
    {
    }
}
