/*
 * Binds BuildingsEventsDispatcher as one shared single instance under its own type, IInitializable
 * and ITickable. Zenject therefore calls its Initialize once at startup and its Tick every frame.
 */
using Zaltanix.Core.Game.Base.Events;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIBuildingsEventsDispatcher : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<IInitializable>().To<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<ITickable>().To<BuildingsEventsDispatcher>().AsSingle();
        }
    }
}
