/*
 * Registers the inspector-assigned ProjectContext as one shared instance so other objects can have
 * it injected.
 */
using Zenject;

public class DIZenjectInstaller : MonoInstaller<DIZenjectInstaller>
{
    public ProjectContext mainProjectContext;
    
    public override void InstallBindings()
    {
        Container.Bind<ProjectContext>().FromInstance(mainProjectContext).AsSingle();
    }
}
