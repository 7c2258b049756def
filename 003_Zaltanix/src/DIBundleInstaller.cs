/*
 * Makes AssetManager the single shared IAssetProvider, created eagerly at container start.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;

public class DIBundleInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IAssetProvider>().To<AssetManager>().AsSingle().NonLazy();
    }
}
