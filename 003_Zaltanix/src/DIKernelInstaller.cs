/*
 * Exposes the kernel's inspector-assigned objects, and the container itself, as injectable
 * instances.
 */
using zaltanix.corebase;
using zaltanix.kernel;
using Zenject;

public class DIKernelInstaller : MonoInstaller
{
    public KernelSettings settings;
    public RestartManager restartManager;
    public Kernel kernel;
    public GameSettings gameSettings;

    public override void InstallBindings()
    {
        // Binding the container under the id MainContainer lets objects ask for this specific
        // container by that id.
        Container.Bind<DiContainer>().WithId("MainContainer").FromInstance(Container).AsSingle();
        Container.Bind<KernelSettings>().FromInstance(settings).AsSingle();
        Container.Bind<Kernel>().FromInstance(kernel).AsSingle();
        Container.Bind<RestartManager>().FromInstance(restartManager).AsSingle();

        Container.Bind<GameSettings>().FromInstance(gameSettings);
    }
}
