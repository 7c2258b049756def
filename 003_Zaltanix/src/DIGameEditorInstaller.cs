/*
 * Registers the inspector-assigned game editor settings asset as one shared instance in the
 * container.
 */
using zaltanix.gameeditor;
using Zenject;

public class DIGameEditorInstaller : MonoInstaller
{
    public GameEditorSettings settings;

    public override void InstallBindings()
    {
        Container.Bind<GameEditorSettings>().FromInstance(settings).AsSingle();
    }
}
