/*
 * Registers the market's static and dynamic models, the scene's SaveSystem, and factories for the
 * save, load and in-app claim calls with the Zenject container. Both models are single, non-lazy
 * instances.
 */
namespace Zaltanix.IdleMarket.Model
{
  using Zaltanix.IdleMarket.Calls;
  using Zaltanix.IdleMarket.Parking;
  using Zaltanix.IdleMarket.Parking.MoneyVans;
  using Zaltanix.IdleMarket.Saves;
  using UnityEngine;
  using Zenject;

  public class DiMarketDataInstaller : MonoInstaller
  {
    public SaveSystem saveSystem;

    public override void InstallBindings()
    {
      Container.BindAllInterfacesAndSelf<MarketGameStaticModel>()
        .To<MarketGameStaticModel>().AsSingle().NonLazy();

      Container.BindAllInterfacesAndSelf<MarketGameDynamicModel>()
        .WithId("localplayer")
        .To<MarketGameDynamicModel>().AsSingle().NonLazy();

      // Resolves the "localplayer" instance, so injections with or without that id share one
      // dynamic model.
      Container.BindAllInterfacesAndSelf<MarketGameDynamicModel>()
        .To<MarketGameDynamicModel>().FromResolve("localplayer");

      Container
        .Bind<SaveSystem>()
        .FromInstance(saveSystem)
        .AsSingle();

      Container
        .BindFactory<CallSaveData, CallSaveData.Factory>()
        .NonLazy();
      Container
        .BindFactory<CallLoadData, CallLoadData.Factory>()
        .NonLazy();
      Container
        .BindFactory<CallClaimInapp, CallClaimInapp.Factory>()
        .NonLazy();
    }
  }
}
