/*
 * Wires the gameplay scene's services into Zenject. Objects assigned in the inspector are bound
 * with FromInstance, so every consumer gets that exact scene object. Plain service classes are
 * bound AsSingle, giving one shared instance per container; those marked NonLazy are built as soon
 * as the container is built rather than on first injection. Factories are registered for car
 * controllers, VIP car controllers and generator models, and for two arena server calls. The
 * remaining call classes are bound without a scope, so Zenject creates a new instance for each
 * injection.
 */
using Zaltanix.IdleMarket.Calls;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PathFinding;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.Toilets;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.UnitWalk;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket
{
    public class DIGameplayInstaller : MonoInstaller<DIGameplayInstaller>
    {
        [SerializeField]
        private GameplaySystem _gameplaySystem;
        [SerializeField]
        private GameObjectPool _gameplayPool;
        [SerializeField]
        private UISystem _uiSystem;
        [SerializeField]
        private CheckoutSystem _checkoutSystem;
        [SerializeField]
        private CarSystem _carSystem;
        [SerializeField]
        private MarketSystem _marketSystem;
        [SerializeField]
        private MoneyVanSystem _moneyVanSystem;
        [SerializeField]
        private EpicResearchCamera _epicResearchCamera;
        [SerializeField]
        private GachaShopCamera _gachaShopCamera;
        [SerializeField]
        private ToiletSystem _toiletSystem;
        
        public override void InstallBindings()
        {
            Container.Bind<GameplaySystem>().FromInstance(_gameplaySystem);
            // NonLazy makes this system exist from scene start even if nothing injects it yet.
            Container.Bind<PeopleSystem>().AsSingle().NonLazy();
            Container.Bind<VIPSystem>().AsSingle().NonLazy();
            Container.Bind<PathFindingSystem>().AsSingle().NonLazy();
            // Bound under the id "gameplay", so only injections that ask for that id receive this
            // pool; an injection of GameObjectPool without the id does not match this binding.
            Container.Bind<GameObjectPool>().WithId("gameplay").FromInstance(_gameplayPool);
            //UI
            Container.Bind<MarketSystem>().FromInstance(_marketSystem);
            Container.Bind<MarketAnalytics>().AsSingle();
            Container.Bind<SelectSystem>().AsSingle();
            Container.Bind<UISystem>().FromInstance(_uiSystem);
            Container.Bind<CheckoutSystem>().FromInstance(_checkoutSystem);
            Container.Bind<CarSystem>().FromInstance(_carSystem);
            Container.Bind<MoneyVanSystem>().FromInstance(_moneyVanSystem);
            Container.Bind<ToiletSystem>().FromInstance(_toiletSystem);
            Container.Bind<QuestController>().AsSingle();
            Container.Bind<UnitWalkSystem>().AsSingle();
            Container.Bind<MarketingSystem>().AsSingle();
            Container.Bind<PremiumResearchController>().AsSingle();
            Container.Bind<PremiumResearchRuntimeModel>().AsSingle();
            Container.Bind<Boosters.BoostersSystem>().AsSingle();
            Container.Bind<Boosters.Bus.BusBoosterSystem>().AsSingle();
            Container.Bind<Boosters.Shops.ShopsBoosterSystem>().AsSingle();
            Container.Bind<Boosters.Checkouts.CheckoutsBoosterSystem>().AsSingle();

            // CarController.Factory.Create takes a CarModel and a CarView and returns a new
            // CarController with those two values plus its container dependencies injected.
            Container.BindFactory<CarModel, CarView, CarController, CarController.Factory>();
            Container.BindFactory<CarModel, CarVIPView, CarVIPController, CarVIPController.Factory>();
            // GeneratorModel.Factory.Create takes the static generator data and the MarketModel it
            // belongs to, and builds one GeneratorModel per call.
            Container.BindFactory<GeneratorStaticModel, MarketModel, GeneratorModel, GeneratorModel.Factory>();
            
            
            Container.Bind<CallLevelUpPremium>();
            Container.Bind<VIP.Calls.CallCalculateVIPGems>();
            Container.Bind<CallConsumeBoost>();
            Container.Bind<CallClaimVideoPrize>();
            Container.Bind<CallClaimVideoGacha>();
            Container.Bind<CallMultiplyEarnings>();
            Container.Bind<CallRefreshSession>();
            Container.Bind<zaltanix.gacha.GachaSpinSystem>().AsSingle();
            
            //Arena related
            Container.Bind<CallArenaSpinLaunch>();
            // FactoryArenaSpinLaunch produces CallSpinLaunch objects with no extra arguments;
            // NonLazy creates the factory when the container is built.
            Container
                .BindFactory<zaltanix.coreserver.calls.gachas.CallSpinLaunch, CallArenaSpinLaunch.FactoryArenaSpinLaunch>()
                .NonLazy();
            Container.Bind<CallArenaPurchaseSale>();
            // Same pattern as the spin launch: FactoryArenaPurchaseSale produces CallPurchaseSale
            // objects, and the factory is built eagerly.
            Container
                .BindFactory<Core.Game.Server.Calls.InApp.Sales.CallPurchaseSale, CallArenaPurchaseSale.FactoryArenaPurchaseSale>()
                .NonLazy();
            Container.Bind<ReviewSystem>().AsSingle().NonLazy();
            // FromInstance with AsSingle yields the one serialized camera object to every
            // consumer.
            Container.Bind<EpicResearchCamera>().FromInstance(_epicResearchCamera).AsSingle();
            Container.Bind<GachaShopCamera>().FromInstance(_gachaShopCamera).AsSingle();
        }
    }
}
