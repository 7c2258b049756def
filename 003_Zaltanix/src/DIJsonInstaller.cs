/*
 * Supplies one shared JsonSystem wherever an IJsonSystem is injected.
 */
using zaltanix.json;
using Zenject;

public class DIJsonInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IJsonSystem>().To<JsonSystem>().AsSingle();
    }
}
