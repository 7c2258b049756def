/*
 * VIPSystem spawns VIP visitors and pays out their rewards. Tick advances a timer while the VIP
 * zone is open, and when the spawn delay has passed it creates a pooled helicopter with one VIP
 * passenger, closing the zone. Every passenger is given a reward at creation, drawn from the VIP
 * template for the current market evolution: money or gems, a tier, a money multiplier and the
 * delay before the next spawn; the gem amount arrives later from the server. Claiming pays each
 * passenger and sends the helicopter off; its exit callback returns the objects to the pool and
 * reopens the zone. Init must run before Tick, because it opens the zone and sets the first delay.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.video;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.VIP.Calls;
using UnityEngine;
using Zenject;
namespace Zaltanix.IdleMarket.VIP
{
    public class VIPSystem
    {
        #region Injection
        [Inject]
        protected PremiumResearchRuntimeModel premiumResearchRuntimeModel;
        [Inject]
        protected PeopleSystem peopleSystem;
        [Inject]
        protected TutorialSystem tutorialSystem;
        [Inject(Id = "gameplay")] protected GameObjectPool _gameplayPool;
        #endregion

        /// <summary>
        /// The persons are keyed by id. The helicopter passenger always uses id -1, so only one
        /// such entry can exist, and Dictionary.Add throws if an id is added twice.
        /// </summary>
        private readonly Dictionary<int, PeopleVIPController> _persons;
        private readonly Dictionary<int, CarVIPController> _cars;
        /// <summary>
        /// Only one helicopter is tracked at a time; DestroyHelicopter, MakeHelicopterLeave and
        /// ClaimHelicopterReward all act on this one.
        /// </summary>
        private VIPHelicopter _lastSpawnedHelicopter;
        [Inject]
        private IAnalyticsProvider _analytics;

        #region Properties
        /// <summary>
        /// False while any VIP person is registered; otherwise it is true once the timer has
        /// reached the current delay.
        /// </summary>
        public bool CanSpawnVIPClient
        {
            get
            {
                if(_persons.Count > 0) return false;
                return ElapsedTimeSinceLastSpawn >= NextSpawnDelay;
            }
        }
        
        /// <summary>
        /// Tick uses this check. _cars fills only through CreateCar, so for helicopters Tick is
        /// held back mainly by IsVIPZoneAvailable.
        /// </summary>
        public bool CanSpawnVIPCar
        {
            get
            {          
                bool isCloseTutorial = LogControl.Instance.isCloseTutorial;

                if (_cars.Count > 0) return false;
                return ElapsedTimeSinceLastSpawn >= NextSpawnDelay;
            }
        }

        /// <summary>
        /// False from CreateHelicopter until DestroyHelicopter. While it is false, Tick neither
        /// advances the timer nor spawns.
        /// </summary>
        public bool IsVIPZoneAvailable { get; private set; }
        /// <summary>
        /// Reset to zero in CreatePerson, not when the helicopter spawns.
        /// </summary>
        public float ElapsedTimeSinceLastSpawn { get; private set; }
        public int NewestVIPClientId { get; private set; }
        public int NewestVIPCarId { get; private set; }
        public float InitialSpawnDelay { get; private set; }
        public float NextSpawnDelay { get; private set; }
        protected UISystem UiSystem { get; private set; }
        protected MarketSystem MarketSystem { get; private set; }
        protected MarketGameStaticModel StaticModel { get; private set; }
        protected CarVIPController.Factory CarFactory { get; private set; }
        protected CallFactory CallFactory { get; private set; }
        protected VideoAdSystem VideoSystem { get; private set; }
        protected IAssertionSystem Assert { get; private set; }

        /// <summary>
        /// Looks up "VIP_&lt;evolution&gt;". If that template is missing, it walks the evolution
        /// down to 0 and then tries "VIP", so the result can still be null. For example, at
        /// evolution 5 with only VIP_3 defined, the loop tries 5, 4 and 3 and stops at VIP_3. Every
        /// read repeats the whole lookup.
        /// </summary>
        protected MoneyVanStaticModel VipTemplate
        {
            get
            {
                string templateId = $"VIP_{MarketSystem.GetModel().evolution}";
                DortanorLog.Log("获取时间累计奖励基础数据",templateId);
                var moneyvanStaticModel = StaticModel.GetMoneyVan(templateId);
                if(moneyvanStaticModel == null)
                {
                    Debug.LogError($"#VIP# No template found for {templateId}.Using the last defined one.");
                    // The loop stops at the first template it finds or when the evolution drops
                    // below zero.
                    for(int evolution = MarketSystem.GetModel().evolution;evolution >= 0 && moneyvanStaticModel == null; evolution--)
                    {
                        moneyvanStaticModel = StaticModel.GetMoneyVan($"VIP_{evolution}");
                    }
                    if(moneyvanStaticModel == null)
                    {
                        Debug.LogError("#VIP# No previous template found. Trying to use the default one.");
                        moneyvanStaticModel = StaticModel.GetMoneyVan("VIP");
                        if(moneyvanStaticModel == null)
                        {
                            Debug.LogError("#VIP# No template found for VIP car, not even the default one. WTF has happened?!");
                        }
                    }
                }

                return moneyvanStaticModel;
            }
        }
        #endregion

        #region Lifecycle
        /// <summary>
        /// StaticModel is cast with `as`, so a static model of another type leaves it null.
        /// </summary>
        public VIPSystem(UISystem uiSystem, MarketSystem marketSystem, IGameStaticModel staticModel, CarVIPController.Factory carFactory, CallFactory callFactory, VideoAdSystem videoSystem, IAssertionSystem assert)
        {
            UiSystem = uiSystem;
            MarketSystem = marketSystem;
            StaticModel = staticModel as MarketGameStaticModel;
            CarFactory = carFactory;
            CallFactory = callFactory;
            VideoSystem = videoSystem;
            Assert = assert;

            _persons = new Dictionary<int, PeopleVIPController>();
            _cars = new Dictionary<int, CarVIPController>();
        }

        /// <summary>
        /// Opens the zone and makes the first spawn wait initialSpawnDelay. The timer itself is not
        /// reset here.
        /// </summary>
        public void Init()
        {
            IsVIPZoneAvailable = true;
            InitialSpawnDelay = VipTemplate.initialSpawnDelay;
            NextSpawnDelay = InitialSpawnDelay;
        }

        public void Tick(float deltaTime)
        {
            if(!IsVIPZoneAvailable) return;

            // The timer counts only while no helicopter is out, so the delay is measured as time
            // the zone is open.
            ElapsedTimeSinceLastSpawn += deltaTime;
            
            // Spawn only Helicopters (VIP Cars)
            if(CanSpawnVIPCar)
            {
                CreateHelicopter();
            }
        }
        #endregion

        #region Helicopter
        /// <summary>
        /// The helicopter is taken from the gameplay pool and placed at the market's VIP spawn
        /// point. Person -1 is reused if still registered; otherwise a new one is created, which
        /// rolls its rewards and resets the timer. This method does not check IsVIPZoneAvailable
        /// itself; Tick does that before calling it.
        /// </summary>
        public VIPHelicopter CreateHelicopter()
        {  
            VIPHelicopter helicopter = _gameplayPool.Provide<VIPHelicopter>("VIPHelicopter");
            helicopter.transform.position = MarketSystem.VIPSpawnPoint.position;
            helicopter.Initialize();
            PeopleVIPController controller = _persons.ContainsKey(-1) ? _persons[-1] : CreatePerson(-1);
            helicopter.AddPassenger(controller);
            helicopter.EnterParking();
            // Closing the zone stops Tick from spawning a second helicopter until
            // DestroyHelicopter reopens it.
            IsVIPZoneAvailable = false;
            _lastSpawnedHelicopter = helicopter;
            return helicopter;
        }

        /// <summary>
        /// Does nothing when no helicopter is tracked. Otherwise it removes every passenger from
        /// the registry and the pool, resets and unloads the helicopter, and reopens the zone so
        /// the timer runs again.
        /// </summary>
        public void DestroyHelicopter()
        {
            DortanorLog.Log("DestroyHelicopter_删除飞船");
            VIPHelicopter helicopter = _lastSpawnedHelicopter;
            if (helicopter == null) return;
            // RemovePerson changes _persons, not the passengers list being looped over.
            foreach (PeopleVIPController people in helicopter.passengers)
            {
                RemovePerson(people.GetId());
            }

            _lastSpawnedHelicopter.ResetHVip();
            _gameplayPool.unloadObject(helicopter.gameObject);
            _lastSpawnedHelicopter = null;
            IsVIPZoneAvailable = true;
        }

        public void MakeHelicopterLeave()
        {
            // DestroyHelicopter runs through OnHelicopterLeaves when ExitParking invokes the
            // callback, not right away.
            _lastSpawnedHelicopter.ExitParking(OnHelicopterLeaves);
        }

        /// <summary>
        /// Pays every passenger from the helicopter's visual point, then sends it away; cleanup
        /// follows through the exit callback.
        /// </summary>
        public void ClaimHelicopterReward()
        {
            VIPHelicopter helicopter = _lastSpawnedHelicopter;
            foreach (PeopleVIPController people in helicopter.passengers)
            {
                ClaimClientReward(people, helicopter.WorldVisualPoint);
            }
            MakeHelicopterLeave();
        }

        // Callback
        void OnHelicopterLeaves()
        {
            DestroyHelicopter();
        }
        #endregion

        #region Client
        public bool IsVIPPerson(int id)
        {
            return _persons.ContainsKey(id);
        }

        public PeopleVIPController CreatePerson(int id)
        {
            // The tier is rolled once and shared by the money multiplier and the next spawn delay.
            // The reward type is rolled separately.
            var tier = SelectRandomRewardTier(VipTemplate);
            PeopleModel model = new PeopleModel
            {
                id = id,
                isVIP = true,

                reward = SelectRandomReward(VipTemplate),
                rewardVIPMoneyMultiplier = CalculateRandomVIPMoneyMultiplierReward(VipTemplate, tier)
            };
            // Stored cash is the multiplier times current production per second; for example,
            // multiplier 30 at 10 per second gives 300.
            model.accumulatedCash = model.rewardVIPMoneyMultiplier * MarketSystem.GetModel().TotalProductionPerSecond;
            PeopleVIPView view = CreatePersonView();
            PeopleVIPController controller = new PeopleVIPController(MarketSystem, model, view, peopleSystem, this);

            controller.Initialize();

            // Resetting here means the next delay counts from this person's creation, using the
            // delay for this person's tier.
            ElapsedTimeSinceLastSpawn = 0;
            NextSpawnDelay = CalculateRandomSpawnDelay(VipTemplate, tier);

            _persons.Add(id, controller);

            // Gem rewards ask the server for an amount. A reply of 0, which also stands for a
            // failed call, switches the reward to MoneyFromMissingGems. Until the answer arrives,
            // ClaimClientReward sees no positive gem count and pays money.
            if (model.reward == PeopleModel.RewardType.Gems)
            {
                AskServerToCalculateGemsRewardAmount(gemsAmount =>
                {
                    // If the reward has already been switched to money by the time the answer
                    // arrives, the server amount is dropped so the person is not paid twice.
                    bool wantedGemsButUsedMoney = model.reward == PeopleModel.RewardType.MoneyFromMissingGems;
                    bool receivedGemsFromServer = gemsAmount > 0;

                    if (wantedGemsButUsedMoney)
                    {
                        Debug.LogError("#VIP# Server took too much time to calculate gems and money has been used instead. Ignoring gems from server.");
                        model.rewardVIPGems = 0;
                    }
                    else if (receivedGemsFromServer) 
                    {
                        model.rewardVIPGems = gemsAmount;
                    }
                    else
                    {
                        model.reward = PeopleModel.RewardType.MoneyFromMissingGems;
                        model.rewardVIPGems = 0;
                    }
                });
            }

            NewestVIPClientId = id;
          
            return controller;
        }

        /// <summary>
        /// Returns null, with a log line, for an unknown id; callers must handle null.
        /// </summary>
        public PeopleVIPController FindPerson(int id)
        {
            _persons.TryGetValue(id, out PeopleVIPController person);

            if (person == null)
            {
                DortanorLog.Log("#VIP# Unable to find VIP person with id " + id);
            }

            return person;
        }
        
        public void RemovePerson(int id)
        {
            PeopleVIPController person = FindPerson(id);

            // A person without a view is left in the registry. Otherwise the entry is removed and
            // its view goes back to the gameplay pool.
            if (person == null || person.view == null) return;
            DortanorLog.Log("Removing VIP person " + id);
            _persons.Remove(id);
            _gameplayPool.unloadObject(person.view.gameObject);
        }

        /// <summary>
        /// Gems are paid only when the reward is Gems and a positive amount has arrived from the
        /// server. Money, MoneyFromMissingGems and not-yet-answered gem rewards all take the money
        /// path.
        /// </summary>
        public void ClaimClientReward(PeopleVIPController personController, Vector3 worldOriginPoint)
        {
            if (Assert.IsNotEqual(personController, null, "No VIP person found when claiming the VIP car rewards", EErrorMode.None))
            {
                if (personController.GetModel().reward == PeopleModel.RewardType.Gems && personController.GetModel().rewardVIPGems > 0)
                {
                    ClaimGemsReward(personController, worldOriginPoint);
                }
                else  // Money
                {
                    ClaimMoneyReward(personController, worldOriginPoint);
                }
            }
        }

        void ClaimGemsReward(PeopleVIPController personController, Vector3 worldOriginPoint)
        {
            // The gem count is read inside the success callback, so it is the value stored when
            // the claim call completes. Effects and analytics happen only on success.
            CallVIPGemsClaim call = CallFactory.Create<CallVIPGemsClaim>();
            call.Call(response =>
                {
                    int gems = personController.GetModel().rewardVIPGems;
                   
                   SendGemsAddedAnalytic(gems);

                    UiSystem.Effects.ShowGemsExplosion();
                    UiSystem.Effects.AddGemsAnimated(gems, worldOriginPoint);
                },
                response =>
                {
                   
                });
        }

        void ClaimMoneyReward(PeopleVIPController personController, Vector3 worldOriginPoint)
        {
            PeopleModel personModel = personController.GetModel();

            if (Assert.IsNotEqual(personModel, null, "No VIP person found when claiming the VIP car money rewards", EErrorMode.None))
            {
                // Money is worked out at claim time from current production, not from
                // accumulatedCash. Later production upgrades therefore raise the payout.
                double moneyReward = CalculateMoneyReward(personModel.rewardVIPMoneyMultiplier);

                UiSystem.Effects.ShowMoneyExplosion();
                PeopleView personView = personController.view;
                UiSystem.Effects.AddMoneyAnimated(moneyReward,worldOriginPoint);
            }
        }
        /// <summary>
        /// Random.Range with ints gives 0 to 99: a cashProbability of 30 yields money on 30 of 100
        /// rolls.
        /// </summary>
        static PeopleModel.RewardType SelectRandomReward(MoneyVanStaticModel vipTemplate)
        {
            float cashProbability = vipTemplate.cashProbability;
            int chance = Random.Range(0, 100);
            if(chance < cashProbability)
            {
                return PeopleModel.RewardType.Money;
            }
            else
            {
                return PeopleModel.RewardType.Gems;
            }
        }

        public void ExitMarket(int id)
        {
            PeopleVIPController vip = FindPerson(id);
            vip.GoToExit();
        }

        PeopleVIPView CreatePersonView()
        {
            
            return _gameplayPool.Provide<PeopleVIPView>("PeopleVIPView");
        }
        #endregion

        #region Car
        public bool IsVIPCar(int id)
        {
            return _cars.ContainsKey(id);
        }
        /// <summary>
        /// The car is registered under model.id, which is the given id; a duplicate id throws.
        /// </summary>
        public CarVIPController CreateCar(int id)
        {
            CarModel model = new CarModel(id) { isVIP = true };
            CarVIPView view = CreateCarView();
            CarVIPController controller = CarFactory.Create(model, view);

            Debug.Log("#VIP# Creating VIP car " + id);
            
            _cars.Add(model.id, controller);

            NewestVIPCarId = id;

            
            return controller;
        }

        /// <summary>
        /// Unknown ids are ignored. Occupants are removed from the person registry before the car
        /// entry itself.
        /// </summary>
        public void RemoveCar(int id)
        {
            CarVIPController carController = FindCar(id);

            if (carController == null) return;

            if (carController.Model != null && carController.Model.peopleInside != null)
            {
                foreach (PeopleController people in carController.Model.peopleInside)
                {
                    RemovePerson(people.GetId());
                }
            }

            Debug.Log("Removing VIP car " + id);
            _cars.Remove(id);
        }

        public CarVIPController FindCar(int id)
        {
            _cars.TryGetValue(id, out CarVIPController car);

            if (car == null)
            {
                Debug.Log("#VIP# Unable to find VIP car with id " + id);
            }

            return car;
        }
        
        public void ForceParkVIPCars()
        {
            foreach(CarVIPController car in _cars.Values)
            {
                car.ForcePark();
            }
        }

        /// <summary>
        /// Both checks return early on failure. Occupants that are not PeopleVIPController become
        /// null through `as` and are rejected by ClaimClientReward's check.
        /// </summary>
        public void ClaimCarReward(int carId)
        {
            CarVIPController car = FindCar(carId);

            if (!Assert.IsNotEqual(car, null, "No VIP car found when claiming the VIP car rewards.", EErrorMode.None)) return;
            if (!Assert.IsNotEqual(car.Model, null, "No VIP car model found when claiming the VIP car rewards.", EErrorMode.None)) return;
            
            foreach (PeopleController people in car.Model.peopleInside)
            {
                ClaimClientReward(people as PeopleVIPController, car.WorldVisualPoint);
            }

            // The occupants are cleared before the car exits the parking.
            car.RemovePeopleInside();
            car.ExitParking();
        }

        public void LeaveParking(int carId)
        {
            CarVIPController car = FindCar(carId);

            // An unknown id logs in FindCar and does nothing more.
            car?.ExitParking();
        }

        CarVIPView CreateCarView()
        {
            return _gameplayPool.Provide<CarVIPView>("CarVIPView");
        }
        #endregion

        #region Rewards
        /// <summary>
        /// For example, production 12.5 per second with multiplier 40 gives 500.
        /// </summary>
        public double CalculateMoneyReward(float multiplier)
        {
            return MarketSystem.GetModel().TotalProductionPerSecond*multiplier;
        }

        void AskServerToCalculateGemsRewardAmount(System.Action<int> onCalculated)
        {
            CallCalculateVIPGems call = CallFactory.Create<CallCalculateVIPGems>();
            call.Call(
                response =>
                {
                    // prizeGems is read from the call object after a successful response; a
                    // failure reports 0, which CreatePerson handles as missing gems.
                    onCalculated.Invoke(call.prizeGems);
                },
                response =>
                {
                    onCalculated.Invoke(0);
                });
        }

        /// <summary>
        /// Walks the template percentages as a running total. For probabilities [50, 30, 20], a
        /// roll of 65 fails at 50 and passes at 80, giving tier 1. If the values add up to less
        /// than 100 and the roll lands above the total, the last tier is returned.
        /// </summary>
        static int SelectRandomRewardTier(MoneyVanStaticModel vipTemplate)
        {
            int random = UnityEngine.Random.Range(0, 100);
            float probability = 0;
            for (int i = 0; i < vipTemplate.probabilities.Length; ++i)
            {
                probability += vipTemplate.probabilities[i];
                if (random < probability)
                {
                    return i;
                }
            }
            return vipTemplate.probabilities.Length - 1;
        }

        float CalculateRandomVIPMoneyMultiplierReward(MoneyVanStaticModel vipTemplate, int tier)
        {
            var min = vipTemplate.minAmount[tier];
            var max = vipTemplate.maxAmount[tier];
            // Unity's float Random.Range includes both ends, and the result is scaled by the
            // premium research multiplier. With min 10, max 20 and research 1.5, the multiplier
            // falls between 15 and 30.
            return UnityEngine.Random.Range(min, max)*premiumResearchRuntimeModel.rewardVipMultiplier;
        }

        static float CalculateRandomSpawnDelay(MoneyVanStaticModel vipTemplate, int tier)
        {
            var min = vipTemplate.minSpawnDelay[tier];
            var max = vipTemplate.maxSpawnDelay[tier];
            // Uniform between the tier's minimum and maximum delay, both ends included.
            return UnityEngine.Random.Range(min, max);
        }
        #endregion

        #region Analytics
        void SendGemsAddedAnalytic(int gemsAmount)
        {
            // Reports gems coming in, using the labels given, for the analytics provider.
            var evnt = new ResourceEvent(ResourceEvent.EType.IN, "VIDEO", "VIP_CAR", gemsAmount, "gems");
            _analytics.SendEvent(evnt);
        }
        #endregion
    }
}
