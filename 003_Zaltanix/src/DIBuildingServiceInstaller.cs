/*
 * Registers the building service's server call types with the Zenject container so other objects
 * can ask for them. Each call type gets two registrations: a plain binding, so it can be injected
 * directly, and a binding for its nested Factory class, so callers can create fresh instances on
 * demand. The two groups list the same eleven calls.
 */
using zaltanix.coreserver.calls.buildingservice;
using Zenject;

public class DIBuildingServiceInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // No scope is given, so these bindings are transient: every injection point that asks for
        // one of these types gets its own new instance.
        Container.Bind<CallCreateMainBuilding>();
        Container.Bind<CallCreate>();
        Container.Bind<CallCreateInstantly>();
        Container.Bind<CallCancelLevelUp>();
        Container.Bind<CallLevelUp>();
        Container.Bind<CallLevelUpInstantly>();
        Container.Bind<CallFinishLevelUp>();
        Container.Bind<CallFinishLevelUpInstantly>();
        Container.Bind<CallProduce>();
        Container.Bind<CallCollect>();
        Container.Bind<CallBoost>();

        // NonLazy makes the container build each factory when it starts rather than on first
        // request. Each factory then creates a new call instance every time it is asked.
        Container.BindFactory<CallCreateMainBuilding, CallCreateMainBuilding.Factory>().NonLazy();
        Container.BindFactory<CallCreate, CallCreate.Factory>().NonLazy();
        Container.BindFactory<CallCreateInstantly, CallCreateInstantly.Factory>().NonLazy();
        Container.BindFactory<CallCancelLevelUp, CallCancelLevelUp.Factory>().NonLazy();
        Container.BindFactory<CallLevelUp, CallLevelUp.Factory>().NonLazy();
        Container.BindFactory<CallLevelUpInstantly, CallLevelUpInstantly.Factory>().NonLazy();
        Container.BindFactory<CallFinishLevelUp, CallFinishLevelUp.Factory>().NonLazy();
        Container.BindFactory<CallFinishLevelUpInstantly, CallFinishLevelUpInstantly.Factory>().NonLazy();
        Container.BindFactory<CallProduce, CallProduce.Factory>().NonLazy();
        Container.BindFactory<CallCollect, CallCollect.Factory>().NonLazy();
        Container.BindFactory<CallBoost, CallBoost.Factory>().NonLazy();
    }
}
