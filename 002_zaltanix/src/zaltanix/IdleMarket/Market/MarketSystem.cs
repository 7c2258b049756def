/*
 * Runs one market at runtime. It keeps the MarketModel passed to Init and moves purchases, money,
 * customer queues and visuals between that model, the per-zone generator controllers and the
 * injected systems. Most members read _model, so Init must run first. RefreshGeneratorControllers
 * fills the zone-to-controller map that LevelUpGenerator, Tick, the offline simulation and the
 * rating code look up by zone id. Money changes are written straight to the model and announced on
 * the message bus. Statistics are packed into PlayerPrefs integers and reported to mgrTask.
 * SimulateMarketProduction estimates earnings for a time span away and then places customers
 * directly in shops, checkouts and the waiting zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Frameworks.Achievements.Systems;
using Zaltanix.IdleMarket.BuildAnimation;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.PathFinding;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Quests;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.ShopRating;
using Zaltanix.IdleMarket.Toilets;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.Messaging;
using zaltanix.corebase.user;
using UnityEngine;
using Zenject;




namespace Zaltanix.IdleMarket.Market
{
    public class MarketSystem:MonoBehaviour
    {
        /// <summary>
        /// Init switches this timer's GameObject off, so it starts hidden whatever state the scene
        /// saved it in.
        /// </summary>
        [SerializeField] private Timer _timer;
        [SerializeField] private MarketView _view;
        [SerializeField] public MarketVisualFeedbackSystem VisualFeedback;
        [SerializeField] private BuildAnimationController _buildAnimationController;

        /// <summary>
        /// The "localplayer" Id makes Zenject inject the binding registered under that id rather
        /// than an unnamed one of the same type.
        /// </summary>
        [Inject(Id = "localplayer")]
        protected MarketGameDynamicModel GameDynamicModel { get; private set; }
        [Inject(Id = "localplayer")]
        protected UserModel UserModel { get; private set; }
        [Inject]
        protected IMessageBus MessageBus { get; private set; }
        [Inject]
        private MarketGameStaticModel _marketStaticModel;
        [Inject]
        private AudioSystem _audioSystem;
        [Inject]
        private IAchievementSystem _achievementSystem;
        [Inject]
        public PeopleSystem PeopleSystem;
        [Inject(Id = "gameplay")]
        private GameObjectPool _gameplayPool;
        [Inject]
        private CheckoutSystem _checkoutSystem;
        [Inject]
        private PathFindingSystem _pathFindingSystem;
        [Inject]
        private CarSystem _carSystem;
        [Inject]
        private SaveSystem _saveSystem;
        [Inject]
        private QuestController _questController;
        [Inject]
        private PremiumResearchRuntimeModel _premiumResearchModel;
        [Inject]
        protected UISystem _uiSystem;
        [Inject]
        public PremiumResearchesBackup researchesBackup;
        [Inject]
        private ReviewSystem _reviewSystem;
        [Inject]
        private TutorialSystem _tutorialSystem;
        [Inject]
        private UMgrTask mgrTask;

        /// <summary>
        /// Gates whether PopulateMarket fills parking. RefreshDecorations clears it while
        /// decorations load and sets it again when they finish.
        /// </summary>
        public bool IsCarSpawnEnabled { get; private set; }
        /// <summary>
        /// Assigned only in Init. Every query and purchase below dereferences it, so none of them
        /// may be called before Init.
        /// </summary>
        private MarketModel _model;
        /// <summary>
        /// Looked up again on every access from the current model.evolution, so it follows
        /// evolution changes without any caching.
        /// </summary>
        public MarketEvolutionModel EvolutionModel => _marketStaticModel.GetMarketEvolutionFor(_model.evolution);
        public Transform VIPSpawnPoint => _view.VIPSpawnPoint;
        public MarketView View => _view;
        public ParkingController parkingController => _model.parkingController;
        public ShopRatingSystem ShopRatingSystem { get; private set; }

        /// <summary>
        /// Both manager durations are in seconds. Init passes FREE_MANAGER_TIME to
        /// CalculateEarnedMoneyByDuration, which multiplies by production per second. 36000 is ten
        /// hours and 7200 is two hours.
        /// </summary>
        public const int PRO_MANAGER_TIME = 36000;
        public const int FREE_MANAGER_TIME = 7200;
        /// <summary>
        /// Prefix for the PlayerPrefs key of every statistic. For example, "REACH_MONEY" is stored
        /// under "STATISTIC_REACH_MONEY".
        /// </summary>
        private const string STATISTIC_KEY = "STATISTIC_";
        /// <summary>
        /// Highest value a statistic can hold. SetStatistic shifts the value left by 3 bits, and
        /// 268435455 &lt;&lt; 3 = 2147483640, which still fits below int.MaxValue (2147483647).
        /// </summary>
        private const int STATISTIC_MAX = 268435455;

        public bool IsSubscribedToEvents { get; private set; }

        /// <summary>
        /// Length in seconds of the offline window that SimulateMarketProduction treats as covered
        /// by a manager. Outside the video version it is 36000 with a manager and 7200 without one,
        /// each scaled by the research offline multiplier. With a multiplier of 1.5 that gives
        /// 54000 or 10800.
        /// </summary>
        public int GeneralManagerTime
        {
            get
            {
                if (!LogControl.Instance.isVideoVersion)
                    return HasGeneralManager ? MaxTimePremiumManager : MaxTimeNoManager;
                else
                {
                    
                    // The video version reads a saved duration instead, defaulting to
                    // FREE_MANAGER_TIME, and floors it after scaling. A saved 7200 with a 1.25
                    // multiplier yields 9000.
                    return Mathf.FloorToInt(SaveDataManager.GetIntData("HIREVIDEOCIUNT", FREE_MANAGER_TIME) * _premiumResearchModel.offlineMultiplier);
                    
                }
            }
        }

        public int MaxTimeNoManager => Mathf.FloorToInt(FREE_MANAGER_TIME * _premiumResearchModel.offlineMultiplier);
        public int MaxTimePremiumManager => Mathf.FloorToInt(PRO_MANAGER_TIME * _premiumResearchModel.offlineMultiplier);
        /// <summary>
        /// A manager counts as present when the MANAGER count in DataManager is above zero.
        /// RefreshMarketVisuals uses this to show or hide the manager in the office.
        /// </summary>
        public bool HasGeneralManager => DataManager.GetCount((int)DataType.MANAGER) > 0;
        public int PeoplePurchasingInMarketCount => PeopleSystem.PeoplePurchasingCount;
        /// <summary>
        /// True when at least one zone is an unbuilt shop that is unlocked and affordable with
        /// current money. Tick evaluates it every frame to drive the manager notification, scanning
        /// all zones each time.
        /// </summary>
        public bool CanBuildNewShop
        {
            get
            {
                foreach (GeneratorModel gm in _model.zones.Values)
                {
                    if (gm.isShop && !gm.IsBuilt && IsShopUnlocked(gm.id) && _model.money >= gm.BuildCost) return true;
                }
                return false;
            }
        }

        public bool CanBuildBakery
        {
            get
            {
                // Uses the indexer rather than TryGetValue, so the "FERRIS_WHEEL" zone must exist
                // in the model.
                var unlockedBakeryGen = _model.zones["FERRIS_WHEEL"];
                return _model.money >= unlockedBakeryGen.BuildCost;
            }
        }

        public int MaxEvolutionLevel => _marketStaticModel.EvolutionCounts - 1;
        public int MaxShops => _marketStaticModel.GetMaxShopCount(_model.evolution);

        /// <summary>
        /// The next evolution must exist and the current money must cover its cost. With
        /// EvolutionCounts = 5, MaxEvolutionLevel is 4, so a market at evolution 4 asks for level 5
        /// and gets false before any cost is read.
        /// </summary>
        public bool CanEvolveMarket
        {
            get
            {
                int nextEvolution = GetModel().evolution + 1;
                if (nextEvolution > MaxEvolutionLevel) return false;
                if (nextEvolution >= _marketStaticModel.EvolutionCounts) return false;
                double cost = GetEvolutionCost(nextEvolution);
                if (GetModel().money < cost) return false;

                return true;
            }
        }

        /// <summary>
        /// Order matters. The model is stored and its shops cache built before the view reads it.
        /// The evolution multiplier is rebuilt before anything uses production. ShopRatingSystem is
        /// created only after _model exists, because its constructor receives this system.
        /// </summary>
        public void Init(MarketModel model)
        {
            IsCarSpawnEnabled = true;
            _model = model;
            _model.CreateShopsCache();
            _view.Init(model);
            // Starts from 1 and multiplies in every level from 0 up to and including the current
            // one. With level multipliers 1, 2 and 3 at evolution 2, the result is 6. BuyEvolution
            // does not recompute this, so the product reflects the evolution as of the last Init.
            _model.evolutionMultiplier = 1;
            for(int i = 0;i <= _model.evolution;i++) {
                _model.evolutionMultiplier *= _marketStaticModel.GetMarketEvolutionFor(i).multiplier;
            }
            _questController.Initialize();
            _timer.gameObject.SetActive(false);
            // A negative balance is replaced with two hours of production (FREE_MANAGER_TIME
            // seconds at TotalProductionPerSecond) instead of being clamped to zero.
            if (_model.money < 0)
            {
                DortanorLog.Error("#Market# Found money lower than 0. This should not happen. Resetting money. Simulating 2 hours of production.");
                _model.money = CalculateEarnedMoneyByDuration(FREE_MANAGER_TIME);
            }

            ShopRatingSystem = new ShopRatingSystem(this);
            ShopRatingSystem.Initialize();
            _buildAnimationController.Initialize();
            // GameStartedEvent is sent only after the model, view, quests, rating system and build
            // animation are ready, so listeners can query this system during the event.
            MessageBus.Notify(new GameStartedEvent());
            mgrTask.Init(this);
        }


        /// <summary>
        /// Only toggles IsSubscribedToEvents. A second call runs UnSubscribeToEvents first, so the
        /// flag always ends up true.
        /// </summary>
        public void SubscribeToEvents()
        {
            if (IsSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }

            IsSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (IsSubscribedToEvents)
            {
                IsSubscribedToEvents = false;
            }
        }

        #region Queries
        public Dictionary<int, PeopleModel>.ValueCollection GetPeopleList()
        {
            return _model.people.Values;
        }

        public void EnableCarSpawn()
        {
            IsCarSpawnEnabled = true;
        }

        public void DisableCarSpawn()
        {
            IsCarSpawnEnabled = false;
        }

        public double GetMoney()
        {
            return _model.money;
        }

        /// <summary>
        /// Returns the counter that LevelUpGenerator increments when a shop reaches level 1. It is
        /// not recounted from the zones.
        /// </summary>
        public int GetAvaiableZones()
        {
            return _model.shopsBuilded;
        }

        /// <summary>
        /// The level is clamped into [0, MaxEvolutionLevel] before the lookup. For example, -1
        /// reads level 0, and a level above the maximum reads the last evolution.
        /// </summary>
        public double GetEvolutionMultiplier(int evolutionLevel)
        {
            int clampedEvolutionLevel = Mathf.Clamp(evolutionLevel, 0, MaxEvolutionLevel);
            return _marketStaticModel.GetMarketEvolutionFor(clampedEvolutionLevel).multiplier;
        }

        /// <summary>
        /// Uses the same clamp as GetEvolutionMultiplier. The static price is multiplied by the
        /// premium research cost multiplier and then passed to the rounding helper with 3 as its
        /// figure count, so the displayed cost and the CanEvolveMarket check use the same value.
        /// </summary>
        public double GetEvolutionCost(int evolutionLevel)
        {
            int clampedEvolutionLevel = Mathf.Clamp(evolutionLevel, 0, MaxEvolutionLevel);

            return DoubleExtensions.RoundToMostSignificantFigures(_marketStaticModel.GetMarketEvolutionFor(clampedEvolutionLevel).price * _premiumResearchModel.evolutionCostMultiplier, 3);
        }

        public MarketModel GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Returns null for an unknown zone id instead of throwing. FindModel below does the same
        /// lookup.
        /// </summary>
        public GeneratorModel GetGeneratorModel(string zone)
        {
            GeneratorModel ret = null;
            _model.zones.TryGetValue(zone, out ret);
            return ret;
        }
        public GeneratorModel FindModel(string id)
        {
            _model.zones.TryGetValue(id, out var ret);
            return ret;
        }
        /// <summary>
        /// Controllers exist only for zones that RefreshGeneratorControllers has processed. Before
        /// that call this returns null even for valid zone ids.
        /// </summary>
        public GeneratorControllerBase FindController(string id)
        {
            _model.generatorControllers.TryGetValue(id, out var ret);
            return ret;
        }
        public GeneratorViewBase FindView(string id)
        {
            GeneratorControllerBase controller = FindController(id);
            if (controller == null) return null;
            return controller.View;
        }

        /// <summary>
        /// An unknown shop id counts as not built.
        /// </summary>
        public bool IsShopBuilt(string shopId)
        {
            GeneratorModel genMd = GetGeneratorModel(shopId);
            return genMd?.IsBuilt ?? false;
        }

        /// <summary>
        /// Decides by arena, not by build state: a known shop whose arena is at or below the
        /// model's currentArena returns true even when its level is still 0.
        /// </summary>
        public bool HasShopBeenBuilded(string shopId)
        {
            GeneratorModel genMd = GetGeneratorModel(shopId);
            if (genMd == null) return false;
            return genMd.arena <= GetModel().currentArena;
        }

        /// <summary>
        /// A shop is unlocked when its evolution requirement is met and the previous selling point,
        /// as found by the model, is built. If no previous selling point exists, the ?? true makes
        /// it unlocked. For example, the first shop in the chain only needs the evolution check.
        /// </summary>
        public bool IsShopUnlocked(string shopId)
        {
            GeneratorModel genMd = GetGeneratorModel(shopId);
            if (IsShopLockedByEvolution(genMd)) return false;
            GeneratorModel lastBuiltSellingPoint = _model.FindPreviousBuiltSellingPoint(genMd);

            return lastBuiltSellingPoint?.IsBuilt ?? true;
        }


        public bool IsShopLockedByEvolution(string shopId)
        {
            GeneratorModel genMd = GetGeneratorModel(shopId);
            return IsShopLockedByEvolution(genMd);
        }

        /// <summary>
        /// A null shop is reported as not locked, so callers passing an unknown id fall through to
        /// their other checks.
        /// </summary>
        public bool IsShopLockedByEvolution(GeneratorModel shop)
        {
            if (shop == null) return false;

            // Locked while MinEvolutionNeeded is above the current evolution. A shop needing
            // evolution 2 stays locked at evolution 1 and unlocks once the market reaches
            // evolution 2.
            return shop.MinEvolutionNeeded > _model.evolution;
        }

        public GeneratorModel GetParkingModel()
        {
            return _model.parkingModel;
        }
        #endregion
        #region Genrators

        /// <summary>
        /// Spends money to raise a zone by one level and returns false with nothing changed when
        /// the zone is evolution-locked or unaffordable. The zone id must exist in both zones and
        /// generatorControllers, because both are read with the indexer. On success it updates
        /// statistics and saves on a first build, plays visuals, and sends the event that matches
        /// the zone kind: parking, checkout or product.
        /// </summary>
        public bool LevelUpGenerator(string zone, bool updateVisuals = true)
        {
            GeneratorModel model = _model.zones[zone];
            GeneratorControllerBase sb = _model.generatorControllers[zone];
            int prevLevel = model.level;
            // Reads the PlayerPrefs flag for this zone before anything changes. When the flag is
            // 1, the build animation further down is not played.
            bool wasJustBuilt = PlayerPrefs.GetInt("ANALYTICS/SHOPS/IS_BUILT/" + zone) == 1;

            double priceToLevelUp = 0;
            // Raises currentArena to this zone's arena before the affordability check, so the
            // arena can advance even when the level-up itself fails.
            _model.currentArena = Math.Max(_model.currentArena, model.arena);
            // Parking is priced like hiring an employee. Every other zone uses the level-up price
            // for its current level.
            priceToLevelUp = zone == "PARKING" ? model.GetCostNextEmployee() : model.GetLevelUpPriceForLevel(prevLevel);


            if (!IsShopLockedByEvolution(model) && _model.money >= priceToLevelUp)
            {
                _model.money -= priceToLevelUp;
                model.level = prevLevel + 1;
                if (zone == "PARKING")
                {
                    // For parking, researchLevel mirrors the level, so the two stay equal after
                    // every parking level-up.
                    model.researchLevel = model.level;
                }

                // model.level has already been incremented, so this branch runs exactly on the 0
                // to 1 transition of a shop. Only that transition bumps shopsBuilded, fires
                // ShopBuildEvent, adds to the build statistic and forces a save.
                if (_model.zones[zone].isShop && model.level == 1)
                {
                    _model.shopsBuilded++;
                    MessageBus.Notify(new ShopBuildEvent(sb as GeneratorController));
                    AddToStatistic(UMgrTask.GetBuildStatistic(zone), 1);
                    _saveSystem.Save(false);
                }
                else if (_model.zones[zone].isShop)
                {
                    // Later shop levels overwrite the reach-level statistic with the absolute
                    // level rather than adding to it.
                    SetStatistic(UMgrTask.GetReachLevelStatistic(zone), model.level);
                }
                SendAchievementIfNotUnlocked(zone);
                bool justBuilt = sb.BuildOrLevelUp(updateVisuals);

                if (updateVisuals)
                {
                    // The market-wide refresh runs before the animation decision, because a change
                    // reported by the view also triggers the animation.
                    bool hasMarketChanged = RefreshMarketVisuals(false);
                    if ((justBuilt || hasMarketChanged) && _model.zones[zone].isShop && !wasJustBuilt)
                    {
                        // Plays only for shops without the PlayerPrefs flag, and only when the
                        // controller reports a fresh build or the market view changed. The review
                        // prompt runs after the animation completes and is skipped while any
                        // tutorial is active.
                        _buildAnimationController.Play(zone, () =>
                        {
                            if (!_tutorialSystem.IsAnyTutorialRunning)
                                _reviewSystem.AskForReview();
                        });
                    }
                }


                if (zone == "PARKING")
                {
                    MessageBus.Notify(new ParkingMarketingUpgradedEvent(prevLevel + 1));
                    // Parking levels also call BuyEmployeeToGenerator, which charges nothing for
                    // parking. As long as money is not negative, each parking level-up also adds
                    // one employee and updates the REACHPARKING_LEVEL statistic.
                    BuyEmployeeToGenerator(zone);
                }
                else if (model.isCheckout)
                {
                    MessageBus.Notify(new HireEmployeeEvent(sb as GeneratorController));
                }
                else
                {
                    MessageBus.Notify(new ProductUpgradedEvent(sb, prevLevel + 1));
                }
                int newLevel = prevLevel + 1;
                int oldLevel = prevLevel;
                // FindIndexForLevel maps a level to a product index. ShopProductChangedEvent is
                // sent only when the new level crosses into a different index. For example, if
                // levels 1 to 9 map to index 0 and level 10 to index 1, only the 9 to 10 step
                // fires it.
                if (oldLevel >= 0)
                {
                    int newIndex = model.FindIndexForLevel(newLevel);
                    int oldIndex = model.FindIndexForLevel(oldLevel);

                    if (oldIndex != newIndex)
                    {
                        MessageBus.Notify(new ShopProductChangedEvent(model, newIndex));
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Buys one employee for a zone. Parking costs 0, so for parking only a negative balance
        /// blocks the purchase. For other zones the cabin capacities of all employees are summed
        /// into the cabin statistic. The events at the end are sent whether or not the purchase
        /// went through.
        /// </summary>
        public void BuyEmployeeToGenerator(string zone)
        {

            GeneratorModel model = _model.zones[zone];
            double employeeCost = 0;
            if (zone != "PARKING")
                employeeCost = model.GetCostNextEmployee();

            if (_model.money >= employeeCost)
            {
                _model.money -= employeeCost;
                ++model.employeesBought;
                // The visuals are refreshed before the controller is re-initialised with the model
                // that now has the extra employee.
                _model.generatorControllers[zone].RefreshVisuals(true);
                _model.generatorControllers[zone].Init(model);

                if (zone != "PARKING")
                {
                    int totalCapacity = 0;
                    // Adds GetCabinCapacity for every employee index up to TotalEmployees and
                    // stores the total as an absolute value. With two employees whose cabins seat
                    // 4 and 6, the statistic becomes 10.
                    for (int i = 0; i < model.TotalEmployees; i++)
                    {
                        totalCapacity += _model.generatorControllers[zone].View.GetCabinCapacity(i);
                    }

                    SetStatistic(UMgrTask.GetBuildCabinStatistic(zone), totalCapacity);
                }
            }

            if (zone == "PARKING")
            {
                MessageBus.Notify(new ParkingUpgradedEvent());
                SetStatistic("REACHPARKING_LEVEL", model.TotalEmployees);
            }
            else
            {
                GeneratorControllerBase sb = FindController(zone);

                MessageBus.Notify(new HireEmployeeEvent(sb as GeneratorController));
            }
        }

        /// <summary>
        /// Money is checked before the research cap, and both checks happen before anything
        /// changes, so a false return leaves the model untouched. The price is read before
        /// researchLevel is incremented.
        /// </summary>
        public bool LevelUpResearch(string zone)
        {
            GeneratorModel model = _model.zones[zone];
            double priceToLevelUp = model.NextLevelResearchCost;
            if (_model.money < priceToLevelUp) return false;
            if (model.researchLevel >= model.MaxResearchLevel) return false;
            model.researchLevel++;
            _model.money -= priceToLevelUp;
            _model.generatorControllers[zone].RefreshVisuals(true);

            return true;
        }
        #endregion
        #region  Queue
        /// <summary>
        /// Returns -1 when the checkout queue is empty, otherwise the first id in the queue without
        /// removing it.
        /// </summary>
        public int GetNextCheckoutInQueue()
        {
            if (_model.queueCheckout.Count == 0) return -1;
            return _model.queueCheckout[0];
        }

        /// <summary>
        /// Expects a non-empty queue. Callers should check GetNextCheckoutInQueue for -1 first.
        /// </summary>
        public void RemoveFirstCheckoutQueue()
        {
            _model.queueCheckout.RemoveAt(0);
        }

        /// <summary>
        /// Walks the waiting queue in order and hands out the first person with a live controller
        /// who has not yet visited zoneId, removing only that entry. Ids without a controller and
        /// people who already visited the zone stay queued. Returns null when nobody qualifies.
        /// </summary>
        public PeopleController GetCustomer(int zoneId)
        {
            // Search for someone that could go to that zone
            for (int i = 0; i < _model.queueNextZone.Count; i++)
            {
                PeopleController peopleController = PeopleSystem.GetControllerFor(_model.queueNextZone[i]);
                if (peopleController != null)
                {
                    if (!peopleController.HasVisited(zoneId))
                    {
                        // Removing inside the loop is fine here because the method returns
                        // straight after, so the index is never advanced past the gap.
                        _model.queueNextZone.RemoveAt(i);
                        return peopleController;
                    }

                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Makes every zone have a controller. Each model's id is rewritten to its dictionary key
        /// so later FindView and RefreshZoneVisuals calls line up. Missing controllers are taken
        /// from the gameplay pool by the model's controller id, and checkout controllers are
        /// registered with CheckoutSystem only when they are created. Existing controllers are
        /// re-initialised, and controllers for zones no longer in the model are kept.
        /// </summary>
        public void RefreshGeneratorControllers()
        {
            foreach (KeyValuePair<string, GeneratorModel> pair in _model.zones)
            {
                pair.Value.id = pair.Key;
                if (!_model.generatorControllers.ContainsKey(pair.Key))
                {
                    string poolId = pair.Value.controller;
                    GeneratorControllerBase sb =
                        _gameplayPool.getObject(poolId).GetComponent<GeneratorControllerBase>();
                    sb.Init(pair.Value);
                    _model.generatorControllers.Add(pair.Key, sb);

                    if (pair.Value.isCheckout)
                    {
                        _checkoutSystem.AddCheckout(sb);
                    }
                }
                else
                {
                    _model.generatorControllers[pair.Key].Init(pair.Value);
                }
            }
        }

        /// <summary>
        /// Advances every generator controller by deltaTime, then accumulates elapsedTime on the
        /// model. The notification toggle runs every call and follows CanBuildNewShop.
        /// </summary>
        public void Tick(float deltaTime)
        {
            foreach (GeneratorControllerBase sb in _model.generatorControllers.Values)
            {
                sb.Tick(deltaTime);
            }
            _model.elapsedTime += deltaTime;

            if (CanBuildNewShop)
            {
                ShowManagerNotification();
            }
            else
            {
                HideManagerNotification();
            }
        }

        public void RemoveFromWaitingZone(int peopleId)
        {
            _model.queueNextZone.Remove(peopleId);
        }

        /// <summary>
        /// AddMoneyAmount adds the money to REACH_MONEY.
        /// </summary>
        public void AddMoney(int peopleId)
        {
            // The value comes from PeopleSystem for this person. The same amount is shown as
            // floating feedback at their world position.
            double v = PeopleSystem.GetValueFor(peopleId);
            AddMoneyAmount(v);

            Vector3 worldPosition = PeopleSystem.GetWorldPosition(peopleId);
            VisualFeedback.ShowMoneyFeedback(v, worldPosition, 3);
        }

        public void AddMoneyAmount(double money)
        {
            _model.money += money;
            // The statistic is stored as a truncated int, so fractional money is dropped from the
            // running total. A total of 10 plus 2.7 is stored as 12.
            AddToStatistic("REACH_MONEY", money);
            MessageBus.Notify(new MoneyAddedEvent(money, _model.money));
        }
        
         /// <summary>
         /// Money is reduced by the argument; the event carries it as a negative delta.
         /// </summary>
         public void TakeMoneyAmount(double money)
        {
            // There is no balance check here, so money can drop below zero. On a later Init a
            // negative balance is replaced with two hours of production.
            _model.money -= money;
            MessageBus.Notify(new MoneyAddedEvent(-money, _model.money));
        }
        
       

        /// <summary>
        /// Gems are added through DataManager, and only for positive amounts. The log call runs for
        /// any amount.
        /// </summary>
        public void AddGems(int amount)
        {
            DortanorLog.Log("add diamond", amount);
            if (amount > 0)
            {
                DataManager.AddCount((int)DataType.GEMS, amount);
            }
        }

        /// <summary>
        /// Deducts from the UserModel "gems" resource, which is a different store from the
        /// DataManager count that AddGems writes. The amount is not checked against the balance.
        /// </summary>
        public void SpendGems(int amount)
        {
            UserModel.resources["gems"].Value -= amount;
        }

        public void RemovePeople(int peopleId)
        {
            _model.people.Remove(peopleId);
        }

        /// <summary>
        /// Duplicate ids are refused with an error log, so a person can be queued for a zone only
        /// once at a time.
        /// </summary>
        public void AddToWaitingZoneQueue(int id)
        {
            if (_model.queueNextZone.Contains(id))
            {
                DortanorLog.Error("AddToWaitingZoneQueue already contains ID " + id);
                return;
            }
            _model.queueNextZone.Add(id);
        }

        /// <summary>
        /// Unlike the waiting-zone queue, this queue has no duplicate check.
        /// </summary>
        public void AddToCheckoutQueue(int id)
        {
            _model.queueCheckout.Add(id);
        }

        #region Stores
        public void EnterMarket(int id)
        {
            // Each customer entering decrements the in-parking counter, so every call must match
            // one person who was counted in parking.
            _model.InParkingCounter--;
            PeopleSystem.GoToCheckout(id);
        }

        public void EnterWaitZone(int id)
        {
            PeopleSystem.SetInWaitingZone(id);
        }

        /// <summary>
        /// people is a Dictionary, so Add throws if newId is already present. The model must be
        /// registered before EnterParking runs.
        /// </summary>
        public void EnterToParking(int newId, PeopleController peopleController, PeopleModel peopleModel)
        {
            _model.people.Add(newId, peopleModel);
            peopleController.EnterParking();
        }

        /// <summary>
        /// Registers the VIP under the id from its own model, with the same duplicate-key rule as
        /// EnterToParking.
        /// </summary>
        public void EnterVIPZone(PeopleVIPController controller)
        {
            _model.people.Add(controller.GetModel().id, controller.GetModel());
            controller.EnterParking();
        }
        #endregion

        public void RefreshDecorations(Action onCompleted)
        {
            // The planes take their looks from the decorations: none spawns until they have loaded.
            IsCarSpawnEnabled = false;
            // The completion callback always turns spawning back on, even if DisableCarSpawn had
            // been called before this refresh started.
            StartCoroutine(_view.RefreshDecorations(() => { IsCarSpawnEnabled = true; onCompleted?.Invoke(); }));
        }

        public void FindCustomV()
        {
            _view.FindCustomV();
        }

        public void RefresGeneratorVisual(string zone)
        {
            // The discarded lookup makes the method require the zone to exist in the models as
            // well as in the controllers.
            _ = _model.zones[zone];
            _model.generatorControllers[zone].RefreshVisuals(true);
        }

        /// <summary>
        /// Returns whatever the view's own RefreshVisuals reports as newly unlocked, and
        /// LevelUpGenerator uses that to decide on the build animation. After the view refresh, the
        /// checkout container is made movable and then every zone controller is repositioned, so
        /// the checkout positions can change.
        /// </summary>
        public bool RefreshMarketVisuals(bool isUpdateDoor = true)
        {
            bool anyUnlocked = _view.RefreshVisuals();
            MakeCheckoutsMovables();
            foreach (KeyValuePair<string, GeneratorModel> pair in _model.zones)
            {
                RefreshZoneVisuals(pair.Key);
            }

            if (HasGeneralManager)
            {
                _view.ShowManagerInOffice();
            }
            else
            {
                _view.HideManagerInOffice();
            }

            _view.RefreshEntrance(isUpdateDoor);

            return anyUnlocked;
        }

        /// <summary>
        /// Moves every built checkout's view under the checkouts container and then marks the
        /// container static. Zones without a view are skipped.
        /// </summary>
        private void MakeCheckoutsStatic()
        {
            foreach (GeneratorModel generator in _model.zones.Values)
            {
                if (generator == null || !generator.isCheckout)
                    continue;

                GeneratorViewBase generatorView = FindView(generator.id);
                if (generatorView == null)
                    continue;

                generatorView.transform.SetParent(_view.CheckoutsContainer.transform);
            }

            _view.CheckoutsContainer.MakeStatic();
        }

        private void MakeCheckoutsMovables()
        {
            _view.CheckoutsContainer.MakeMovable();
        }

        /// <summary>
        /// Zones still locked by evolution are not positioned. A zone with no transform in the view
        /// logs an error, except TOILET, which is silently left where it is.
        /// </summary>
        public void RefreshZoneVisuals(string zoneId)
        {
            GeneratorModel gm = _model.zones[zoneId];
            if (!IsShopLockedByEvolution(gm))
            {
                Transform gt = _view.GetTransformFor(gm.id);
                if (gt != null)
                {
                    _model.generatorControllers[gm.id].SetPosition(gt);
                }
                else
                {
                    if (gm.id == "TOILET") return;
                    DortanorLog.Error("No pos for " + gm.id);
                }
            }
        }

        /// <summary>
        /// Hands control to the path-finding system so it can react after the market's layout
        /// changes.
        /// </summary>
        private void OnAnyMarketVisualChanged()
        {
            _pathFindingSystem.Manage();
        }

        public bool RefreshGeneratorVisuals(GeneratorController generator)
        {
            return generator.RefreshVisuals(true);
        }

        public Transform GetExitTransform(bool isAngry = false)
        {
            return _view.GetExitTransform(isAngry);
        }

        public Vector3 GetRandomWaitingPosition()
        {
            return _view.GetRandomWaitingPosition();
        }

        public Vector3 GetRandomCheckoutWaitingPosition()
        {
            return _view.GetRandomCheckoutWaitingPosition();
        }

        public Transform[] GetVIPGemsPathPoints()
        {
            return _view.GetVIPGemsPathPoints();
        }

        public Transform[] GetVIPMoneyPathPoints()
        {
            return _view.GetVIPMoneyPathPoints();
        }

        /// <summary>
        /// Linear estimate: production per second times the number of seconds. Init uses 7200
        /// seconds when it resets a negative balance.
        /// </summary>
        public double CalculateEarnedMoneyByDuration(int seconds)
        {
            return _model.TotalProductionPerSecond * seconds;
        }

        /// <summary>
        /// Estimates money earned between two timestamps in seconds and places the customers who
        /// would be present on return. The elapsed time is split three ways: the manager window
        /// (GeneralManagerTime), the part of it covered by the video power-up, and any time beyond
        /// the window. Inside the window each zone may serve up to customersPerZone clients, and
        /// beyond it only one client per zone in total. The result starts from moneyPending, except
        /// that an empty or reversed range returns 0.
        /// </summary>
        public double SimulateMarketProduction(int startTimestamp, int endTimestamp)
        {
            if (startTimestamp >= endTimestamp)
                return 0d;

            int powerUpLength = GeneralManagerTime;


            int secondsElapsed = (endTimestamp - startTimestamp);
            // Seconds of video power-up remaining from the start timestamp. It is 0 when the
            // power-up had already ended before the absence began.
            int timeWithPowerUp = Math.Max(0, _model.finishVideoPowerUpTimestamp - startTimestamp);

            bool hasSimulatedOutsidePowerUp = secondsElapsed > powerUpLength;

            // The manager window is the elapsed time capped at powerUpLength, and anything past it
            // goes to timeOutSidePowerUpElapsed. With powerUpLength 7200 and 10000 seconds away,
            // the window is 7200 and 2800 seconds fall outside.
            int timeWithPowerUpElapsed = Math.Min(secondsElapsed, powerUpLength);
            int timeOutSidePowerUpElapsed = secondsElapsed - timeWithPowerUpElapsed;

            int timeWithPowerUpActiveElapsed = 0;
            int timeWithPowerUpInactiveElapsed = 0;
            double moneyToEarn = _model.moneyPending;

            double clientsServerPerMin = _checkoutSystem.GetCheckoutsClientPerMin();
            double customersPerMin = parkingController.GetProduction();

            // Ratio of arriving customers to checkout throughput, capped at 1. It scales how many
            // of the parking slots are treated as occupied.
            double getInParking = Math.Min(customersPerMin / clientsServerPerMin, 1);
            float totalSlots = parkingController.TotalSlotsCount;
            int customersToPopulateMarket = (int)Math.Floor(getInParking * totalSlots);

            // Per-zone client budget for the manager window: the lesser of checkout throughput and
            // twice the arrival rate, per second, times the window length. At 30 clients per
            // minute and 3600 seconds that is floor(0.5 * 3600) = 1800. The budget is added to
            // customersServed once, not per zone.
            int customersPerZone = (int)Math.Floor((Math.Min(clientsServerPerMin, (customersPerMin * 2)) / 60f) * timeWithPowerUpElapsed);

            _model.customersServed += customersPerZone;
            Dictionary<string, int> clientLeftTimedPower = new Dictionary<string, int>();
            Dictionary<string, int> clientLeftTimedNoPower = new Dictionary<string, int>();

            foreach (var item in _model.zones)
            {
                clientLeftTimedPower[item.Key] = customersPerZone;
                // Outside the manager window each zone gets a budget of 1. The dictionary is
                // shared by the two CalculateProduction calls for that span, so together they can
                // add at most one client per zone.
                clientLeftTimedNoPower[item.Key] = 1;
            }


            // Splits the window into a part with the video active and a part without it. If the
            // power-up lasts the whole window, all of it is active and the remainder becomes 0.
            // Otherwise the active part equals the power-up time and the remainder is what is left
            // of the window.
            if (timeWithPowerUp >= timeWithPowerUpElapsed)
            {
                timeWithPowerUpActiveElapsed = timeWithPowerUpElapsed;
                timeWithPowerUpElapsed = 0;
            }
            else
            {
                timeWithPowerUpActiveElapsed = timeWithPowerUp;
                timeWithPowerUpElapsed -= timeWithPowerUpActiveElapsed;
            }

            // Assigns power-up time that reaches past the window. With a window of 7200, 10000
            // seconds away and 8000 seconds of power-up, the window is fully active, 800 seconds
            // are active beyond it, and 2000 seconds are plain. If the power-up outlasts the whole
            // absence, everything past the window counts as active.
            if (timeWithPowerUp >= secondsElapsed)
            {
                timeWithPowerUpInactiveElapsed = secondsElapsed - timeWithPowerUpActiveElapsed;
                timeOutSidePowerUpElapsed = 0;
            }
            else if (timeWithPowerUp > powerUpLength)
            {
                timeWithPowerUpInactiveElapsed = timeWithPowerUp - timeWithPowerUpActiveElapsed;
                timeOutSidePowerUpElapsed -= timeWithPowerUpInactiveElapsed;
            }


            // Each span is produced with its video flag. Spans inside the window draw on the
            // manager budget, and spans past it draw on the one-per-zone budget.
            if (hasSimulatedOutsidePowerUp)
            {
                if (timeWithPowerUpElapsed == 0)
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpActiveElapsed, clientLeftTimedPower, true);
                }
                else if (timeWithPowerUpActiveElapsed == 0)
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpElapsed, clientLeftTimedPower, false);
                }
                else
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpActiveElapsed, clientLeftTimedPower, true);
                    moneyToEarn += CalculateProduction(timeWithPowerUpElapsed, clientLeftTimedPower, false);
                }

                if (timeOutSidePowerUpElapsed == 0)
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpInactiveElapsed, clientLeftTimedNoPower, true);
                }
                else if (timeWithPowerUpInactiveElapsed == 0)
                {
                    moneyToEarn += CalculateProduction(timeOutSidePowerUpElapsed, clientLeftTimedNoPower, false);
                }
                else
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpInactiveElapsed, clientLeftTimedNoPower, true);
                    moneyToEarn += CalculateProduction(timeOutSidePowerUpElapsed, clientLeftTimedNoPower, false);
                }
            }
            else
            {

                if (timeWithPowerUpElapsed == 0)
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpActiveElapsed, clientLeftTimedPower, true);
                }
                else if (timeWithPowerUpActiveElapsed == 0)
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpElapsed, clientLeftTimedPower, false);
                }
                else
                {
                    moneyToEarn += CalculateProduction(timeWithPowerUpActiveElapsed, clientLeftTimedPower, true);
                    moneyToEarn += CalculateProduction(timeWithPowerUpElapsed, clientLeftTimedPower, false);
                }
            }
            // Adds one minute of arrivals to the slot-based estimate, then clamps to the free
            // parking slots. Parking itself is filled only when the whole absence fit inside the
            // manager window.
            customersToPopulateMarket += (int)Math.Round(customersPerMin);
            customersToPopulateMarket = Mathf.Clamp(customersToPopulateMarket, 0, (int)parkingController.AvailableSlotsCount);
            PopulateMarket(customersToPopulateMarket, ref moneyToEarn, !hasSimulatedOutsidePowerUp);

            return moneyToEarn;
        }

        /// <summary>
        /// For each built shop, counts how many full rides fit in timeToProduce after the first
        /// employee finishes the ride in progress, and converts the clients served into money. The
        /// employee's remaining time is written back, so consecutive calls continue from where the
        /// previous one stopped. The clients credited are capped by the zone's remaining budget in
        /// effectiveClientLeft, and that budget is reduced.
        /// </summary>
        private double CalculateProduction(float timeToProduce, Dictionary<string, int> effectiveClientLeft, bool videoActive)
        {
           

            double moneyToEarn = 0;

            foreach (var item in _model.zones)
            {
                GeneratorModel generatorModel = item.Value;
                int clientesPosibles = 0;

                if (generatorModel.isShop && generatorModel.IsBuilt)
                {
                    EmployeeModel employeeModel = generatorModel.shopEmployees[0];
                    float tiempoEmpleado = employeeModel.timeToEndProduction;
                    GeneratorControllerBase sb = _model.generatorControllers[item.Key];

                    float rideTime = sb.GetRideDuration(false);
                    int clientPerStop = sb.GetClientsCapacity();

                    // Example: 100 seconds, 10 left on the current ride, rides of 30 seconds and 4
                    // seats give floor(90 / 30) = 3 stops and 12 clients, and the leftover 90 % 30
                    // = 0 becomes the new remaining time.
                    int stopCount = Mathf.FloorToInt((timeToProduce - tiempoEmpleado) / rideTime);

                    if (stopCount <= 0)
                    {
                        // When no full ride fits, the whole span is taken off the employee's
                        // remaining time and no clients are counted for this shop.
                        employeeModel.timeToEndProduction -= timeToProduce;
                    }
                    else
                    {
                        employeeModel.timeToEndProduction = ((timeToProduce - tiempoEmpleado) % rideTime);
                        clientesPosibles += (stopCount * clientPerStop);
                    }

                    int customersToAddEffective = Math.Min(clientesPosibles, effectiveClientLeft[item.Key]);
                    effectiveClientLeft[item.Key] -= customersToAddEffective;

                    double productionPerClient = 0;
                    // Money per client uses the video or the no-video production rate, according
                    // to which span is being simulated.
                    productionPerClient = videoActive ? generatorModel.GetCurrentProductionWithVideo() : generatorModel.GetCurrentProductionWithNoVideo();

                    double dine = customersToAddEffective * productionPerClient;
                    moneyToEarn += dine;
                }
            }

            return moneyToEarn;
        }

        /// <summary>
        /// Seats up to 60% of clientsToPlace directly in shop and toilet queues, floored: 10
        /// clients give a limit of 6. The remaining clients arrive by car into parking and are then
        /// sent to a checkout or to the waiting zone. Cars are created already parked through
        /// CreateNewCarWithPeopleParked.
        /// </summary>
        private void PopulateMarket(int clientsToPlace, ref double moneyEarned, bool populateParking = true)
        {
            bool hasMoreSlots = true;
            int limiteCompraRonda = Mathf.FloorToInt(clientsToPlace * 0.6f);

            int usedSlots = 0;

            // Repeats passes over the zones until the limit is reached or a pass finds no zone
            // with queue space. hasMoreSlots records whether any zone took a car in the current
            // pass.
            while (usedSlots < limiteCompraRonda && hasMoreSlots)
            {
                hasMoreSlots = false;

                foreach (var item in _model.zones)
                {
                    GeneratorModel gm = item.Value;

                    if (gm.isShop && gm.IsBuilt)
                    {
                        if (gm.peopleQueue.Count < gm.ShopQueueMaxLenght)
                        {
                            int storeSlotsLeft = gm.ShopQueueMaxLenght - gm.peopleQueue.Count;
                            // The random group size from the parking controller is capped by the
                            // shop's free queue slots, so a car never brings more people than the
                            // queue can hold.
                            int randomCarClients = Math.Min(parkingController.CalculateRandomPeopleAmount(), storeSlotsLeft);
                            List<PeopleController> peopleFromCar = CreateNewCarWithPeopleParked(randomCarClients);

                            GeneratorControllerBase sb = _model.generatorControllers[item.Key];
                            foreach (PeopleController peopleController in peopleFromCar)
                            {
                                sb.GoToShopNow(peopleController);
                                usedSlots++;
                            }
                            hasMoreSlots = true;
                        }
                    }
                    else if (gm.isToilet && gm.IsBuilt)
                    {
                        // Built toilets with queue space accept a car only when Random.Range(0,
                        // 100) returns 0 to 19, which is a 20% chance per toilet per pass.
                        if (gm.peopleQueue.Count >= gm.MaxQueue || UnityEngine.Random.Range(0, 100) >= 20) continue;

                        int storeSlotsLeft = gm.ShopQueueMaxLenght - gm.peopleQueue.Count;
                        int randomCarClients = Math.Min(parkingController.CalculateRandomPeopleAmount(), storeSlotsLeft);
                        List<PeopleController> peopleFromCar = CreateNewCarWithPeopleParked(randomCarClients);

                        ToiletController toilet = (ToiletController)_model.generatorControllers[item.Key];
                        foreach (PeopleController peopleController in peopleFromCar)
                        {
                            toilet.ComeToQueueNow(peopleController);
                            usedSlots++;
                        }

                        hasMoreSlots = true;
                    }

                    if (usedSlots >= limiteCompraRonda)
                        break;
                }
            }

            // What was not seated in shops or toilets carries over to the parking phase below.
            clientsToPlace -= usedSlots;


            List<CheckoutController> checkouts = new List<CheckoutController>();
            List<GeneratorModel> stores = new List<GeneratorModel>();
            foreach (var item in _model.zones)
            {
                GeneratorModel gm = item.Value;
                if (gm.isCheckout && gm.IsBuilt)
                {
                    CheckoutController checkout = (CheckoutController)_model.generatorControllers[item.Key];
                    checkouts.Add(checkout);
                }
                else if (gm.isShop && gm.IsBuilt)
                {
                    stores.Add(gm);
                }
            }

            // Skipped when the caller asks for no parking or car spawning is disabled. Each
            // iteration brings a car of 2 and stops once parking has no free slot.
            if (populateParking && IsCarSpawnEnabled)
            {
                for (int i = 0; i < clientsToPlace; i++)
                {
                    if (!parkingController.HasAvailableSlot)
                        break;
                    List<PeopleController> peopleList = CreateNewCarWithPeopleParked(2);
                    foreach (PeopleController peopleController in peopleList)
                    {
                        foreach (GeneratorModel store in stores)
                        {
                            int skipPeople = 100;

                            if (store.bitId > skipPeople) break;
                        }

                        // A person who has visited no zone goes to a checkout with a 40% chance.
                        // Checkouts are picked round-robin by the iteration index, and if the
                        // chosen checkout is full the person goes to the waiting zone instead.
                        if (peopleController.GetZonesVisited() == 0 && UnityEngine.Random.Range(0, 100) < 40)
                        {
                            int checkoutInd = i % checkouts.Count;
                            if (checkouts[checkoutInd].CanPlaceNew())
                            {
                                checkouts[checkoutInd].SetPeopleOnQueue(peopleController);
                            }
                            else
                            {
                                EnterWaitZone(peopleController.GetId());
                                peopleController.TeleportToWaitZone();
                            }
                        }
                        else
                        {
                            EnterWaitZone(peopleController.GetId());
                            peopleController.TeleportToWaitZone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts the customer as served, credits their value and shows the money feedback, records
        /// the payment in PeopleSystem and then moves them to the waiting zone, in that order.
        /// </summary>
        public void Checkout(int peopleId)
        {
            _model.customersServed++;
            AddMoney(peopleId);
            PeopleSystem.PayInCheckout(peopleId);
            EnterWaitZone(peopleId);
        }

        public void ExitMarket(int peopleId)
        {
            PeopleSystem.ExitMarket(peopleId);
        }
        public void EnterToMarket(int id)
        {

            EnterMarket(id);
        }
        /// <summary>
        /// Creates a car, puts peopleAmount new normal clients into it, and only then starts
        /// parking, so the car parks with its full group.
        /// </summary>
        public CarController CreateNormalCarWithPeople(int peopleAmount = 1)
        {

            List<PeopleController> peopleControllers = new List<PeopleController>();
            CarController controller = _carSystem.CreateNormalCar();
            for (int i = 0; i < peopleAmount; i++)
            {
                var c = PeopleSystem.CreateNormalClient();
                controller.AddPeople(c);
                peopleControllers.Add(c);
            }

            controller.StartParking();

            return controller;
        }

        /// <summary>
        /// Forces the new car into the parked state and returns the car model's list of people
        /// inside, which PopulateMarket then sends to shops, toilets or checkouts.
        /// </summary>
        public List<PeopleController> CreateNewCarWithPeopleParked(int peopleAmount = 1)
        {
            CarController controller = this.CreateNormalCarWithPeople(peopleAmount);
            controller.ForceParked();
            return controller.Model.peopleInside;
        }

        /// <summary>
        /// The value is added to the person before any move. goToWaitingZone = false leaves them
        /// where they are.
        /// </summary>
        public void PeopleDispatched(int id, double v, bool goToWaitingZone = true)
        {
            PeopleSystem.AddValueTo(id, v);
            if (goToWaitingZone)
                EnterWaitZone(id);
        }

        public void ForceExitWaitingZone(int id)
        {
            PeopleSystem.ForceExitWaiting(id);
        }

        public void ForceExitWaitingWCZone(int id)
        {
            PeopleSystem.ForceExitWaitingWC(id);
        }

        /// <summary>
        /// Sets the evolution directly to the given index, with no cost or bound check here. Runs
        /// only while readyToEvolve is false, so a second call has no effect until something clears
        /// the flag. Achievements EVOLUTION_1 through the new level are all attempted, and already
        /// unlocked ones are skipped.
        /// </summary>
        public void BuyEvolution(int evolutionIndex)
        {
            if (_model.readyToEvolve == false)
            {
                _model.evolution = evolutionIndex;
                _model.readyToEvolve = true;
                for (int i = 1; i <= _model.evolution; i++)
                {
                    SendAchievementIfNotUnlocked("EVOLUTION_" + i);
                }
                MessageBus.Notify(new MarketEvolvedEvent(_model.evolution));
            }
        }

        /// <summary>
        /// Each controller is reset and returned to the gameplay pool. The dictionary is replaced
        /// after the loop rather than modified during enumeration, and CheckoutSystem drops all its
        /// checkouts, so RefreshGeneratorControllers starts empty afterwards.
        /// </summary>
        public void DeleteAllGenerators()
        {
            foreach (string key in _model.generatorControllers.Keys)
            {
                GeneratorControllerBase g = _model.generatorControllers[key];
                g.Reset();
                _gameplayPool.unloadObject(g.gameObject);
            }
            _model.generatorControllers = new Dictionary<string, GeneratorControllerBase>();
            _checkoutSystem.RemoveAllCheckouts();
        }

        private void PlayRandomCheckout()
        {
            // Random.Range(0, 100) <= 5 picks the happy clip for results 0 to 5, which is 6 out of
            // 100. The integer Range(1, 5) gives a suffix from 1 to 4.
            string checkoutSound = UnityEngine.Random.Range(0, 100) <= 5 ? "happy_client_" : "cash_register_";
            int cashRegisterN = UnityEngine.Random.Range(1, 5);
            _audioSystem.Play(checkoutSound + cashRegisterN);
        }

        /// <summary>
        /// Checking first means Unlock is called only once per achievement id, however often the
        /// triggering action repeats.
        /// </summary>
        private void SendAchievementIfNotUnlocked(string id)
        {
            if (!_achievementSystem.IsUnlocked(id))
            {
                _achievementSystem.Unlock(id);
            }
        }

        /// <summary>
        /// One-time purchase. Money is checked before the bought flag, and false is returned
        /// without changes in either case.
        /// </summary>
        public bool BuyParkingCameras()
        {
            GeneratorModel model = _model.zones["PARKING"];
            double priceToBuyCameras = model.GetCamerasPrice;
            if (_model.money < priceToBuyCameras) return false;
            if (model.camerasBought >= 1) return false;
            model.camerasBought = 1;
            _model.money -= priceToBuyCameras;
            parkingController.RefreshSecurityVisual();
            return true;
        }

        public bool BuyParkingSecurity()
        {
            GeneratorModel model = _model.zones["PARKING"];
            double priceToBuySecurity = model.GetSecurityPrice;
            if (_model.money < priceToBuySecurity) return false;
            if (model.securityBought >= 1) return false;
            model.securityBought = 1;
            _model.money -= priceToBuySecurity;
            parkingController.RefreshSecurityVisual();
            return true;
        }

        /// <summary>
        /// The list keeps the zones' enumeration order and is not sorted.
        /// </summary>
        public List<GeneratorModel> GetShopsBuilt()
        {
            List<GeneratorModel> orderedList = new List<GeneratorModel>();
            foreach (KeyValuePair<string, GeneratorModel> pair in _model.zones)
            {
                GeneratorModel gm = pair.Value;
                if (gm.isShop && gm.IsBuilt)
                {
                    orderedList.Add(gm);
                }
            }
            return orderedList;
        }

        /// <summary>
        /// Averages three kinds of rating: the parking rating, one rating per built shop or toilet,
        /// and one combined rating for all cashier zones. With parking and three built shops the
        /// divisor is 1 + 3 + 1 = 5.
        /// </summary>
        public float GetGeneralRating()
        {
            float acumulativeRating = parkingController.GetParkingRating();
            float acumulativeRatingCount = 1;
            GeneratorModel generator;

            foreach (var item in _model.zones)
            {
                var generatorModel = item.Value;

                if (generatorModel.isShop || generatorModel.isToilet)
                {
                    if (generatorModel.IsBuilt)
                    {
                        acumulativeRating += ShopRatingSystem.CalculateRating(generatorModel);
                        acumulativeRatingCount++;
                    }
                }
            }

            int cajaLevel = 0;
            int cajaLevelMax = 0;
            int cajaBuildedCount = 0;

            int cajaTargetCount = GetModel().MaxCashiers;
            // The target level for the cashier rating comes from "SECURITY1", so that zone must
            // exist. The loop then reads "SECURITY1" up to "SECURITY" + MaxCashiers, adding
            // MaxLevel for each existing zone, and level and count for each built one.
            generator = GetGeneratorModel("SECURITY" + 1);
            int cajaTargetLevel = generator.GetPointsForMaxRating(GetModel().evolution);
            for (int i = 1; i <= cajaTargetCount; i++)
            {
                generator = GetGeneratorModel("SECURITY" + i);
                if (generator != null)
                {
                    cajaLevelMax += generator.MaxLevel;
                    if (generator.IsBuilt)
                    {
                        cajaBuildedCount++;
                        cajaLevel += generator.level;
                    }
                }
            }

            int maxBuildedPosible = cajaBuildedCount - 1;
            int maxBuildedLevel = cajaTargetCount - 1;
            acumulativeRating += ShopRatingSystem.CalculateRating(cajaLevel, cajaBuildedCount, maxBuildedPosible, cajaLevelMax, cajaTargetCount, maxBuildedLevel, cajaTargetLevel);
            acumulativeRatingCount++;
            return acumulativeRating / acumulativeRatingCount;
        }

        /// <summary>
        /// Works on the decoded integer, so fractions are lost on every addition. Adding 0.5 twice
        /// to 0 still stores 0.
        /// </summary>
        public void AddToStatistic(string statName, double newValue)
        {
            SetStatistic(statName, GetStatistic(statName) + newValue);
        }

        public void SetStatistic(string statName, double absoluteValue)
        {
            // The double is clamped to STATISTIC_MAX, then truncated to int, so fractions are
            // dropped.
            int absValue = (int)Math.Min(absoluteValue, STATISTIC_MAX);
            // The value is shifted left 3 bits and a random value from 1 to 7 fills the low 3
            // bits. GetStatistic shifts right by 3 to recover the value, so the random bits never
            // affect reads. mgrTask receives the clamped value without the shift.
            PlayerPrefs.SetInt(STATISTIC_KEY + statName, (absValue << 3 | UnityEngine.Random.Range(1, 8)));
            mgrTask.UpdateProgress(statName, absValue);
        }

        /// <summary>
        /// This overload reads the model's statistics dictionary, not the PlayerPrefs store used by
        /// the one-argument overload, and returns defaultValue when the key is absent.
        /// </summary>
        public double GetStatistic(string statName, double defaultValue)
        {
            if (_model.statistics.ContainsKey(statName))
            {
                return _model.statistics[statName];
            }
            return defaultValue;
        }

        public int GetStatistic(string statName)
        {
            // A missing key reads as 0 from PlayerPrefs and decodes to 0.
            int value = PlayerPrefs.GetInt(STATISTIC_KEY + statName);
            return value >> 3;
        }

        public void ShowManagerNotification()
        {
            // Unity's overloaded == also treats a destroyed view as null, so this guard covers
            // calls made after the view is gone.
            if (_view == null)
                return;

            _view.ShowManagerNotification();
        }

        public void HideManagerNotification()
        {
            if (_view == null)
                return;

            _view.HideManagerNotification();
        }

        public void ShowTokenCDKey()
        {
            _uiSystem.ShowTokenCDKey();
        }
    }
}
