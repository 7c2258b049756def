/*
 * Makes the inspector-assigned task manager settings asset injectable as a single shared instance.
 */
using zaltanix.taskmanager;
using Zenject;

public class DITaskManagerInstaller : MonoInstaller
{
    public TaskManagerSettings settings;

    public override void InstallBindings()
    {
        Container.Bind<TaskManagerSettings>().FromInstance(settings).AsSingle();
    }
}
