/*
 * Registers the in-app purchase services. The Unity native purchase system, the purchase settings
 * and InAppSystem come from inspector-assigned objects, while the container constructs
 * InGameSystem itself.
 */
using zaltanix.inapp;
using Zenject;

public class DIInAppInstaller : MonoInstaller
{
    public InAppSettings settings;
    public InAppSystem inAppSystem;
    public NativeInAppSystemOther defaultInAppSystem;
    public NativeInAppSystemUnity unityInAppSystem;


    public override void InstallBindings()
    {

        // Requests for NativeInAppSystem or any of its interfaces resolve to the unityInAppSystem
        // object.
        Container.BindAllInterfacesAndSelf<NativeInAppSystem>().To<NativeInAppSystemUnity>().FromInstance(unityInAppSystem).AsSingle();
        Container.BindAllInterfacesAndSelf<InAppSettings>().To<InAppSettings>().FromInstance(settings).AsSingle();
        Container.BindAllInterfacesAndSelf<InAppSystem>().To<InAppSystem>().FromInstance(inAppSystem).AsSingle();
        Container.BindAllInterfacesAndSelf<InGameSystem>().To<InGameSystem>().AsSingle();
    }
}
