/*
 * Binds CoreInBoxSystem as a single instance. NonLazy makes the container build it at startup even
 * if nothing requests it.
 */
using Zaltanix.Core.Game.Base.Systems;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIInboxSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CoreInBoxSystem>().AsSingle().NonLazy();
        }
    }
}
