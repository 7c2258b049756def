/*
 * Makes the inspector-assigned IronSource ad settings and video ad system injectable, each bound
 * as one shared instance.
 */
using zaltanix.video;
using Zenject;

public class DIVideoAdInstaller : MonoInstaller
{
    public IronSourceSettings IronSourceSettings;
    public VideoAdSystem videoAdSystem;

    public override void InstallBindings()
    {      
        Container.Bind<IronSourceSettings>().FromInstance(IronSourceSettings).AsSingle();
        Container.Bind<VideoAdSystem>().FromInstance(videoAdSystem).AsSingle();
    }
}
