/*
 * Binds ChestSystem as a single instance under its own type and all of its interfaces. It also
 * binds a ChestFactory whose Create builds a new ChestModel through the container on each call.
 */
using zaltanix.chests;
using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIChestInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<ChestSystem>().To<ChestSystem>().AsSingle();
            Container.BindFactory<ChestModel, ChestFactory>().To<ChestModel>();
        }
    }
}
