/*
 * Exposes the ColorLibrary object assigned in the inspector as IColorLibrary; consumers receive
 * that exact instance.
 */
using Zaltanix.Core.Game.Utils;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIColorLibraryInstaller : MonoInstaller
    {
        public ColorLibrary colorLibrary;

        public override void InstallBindings()
        {
            Container.Bind<IColorLibrary>().To<ColorLibrary>().FromInstance(colorLibrary).AsSingle();
        }
    }
}
