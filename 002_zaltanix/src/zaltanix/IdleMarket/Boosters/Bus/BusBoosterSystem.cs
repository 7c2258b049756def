/*
 * Runs the bus booster. It counts time since the last bus and offers the booster when the cooldown
 * has passed and some built checkout has a short queue. The offer expires after show_time.
 * Claiming it spawns a bus made of a controller, a model and a pooled view, stored by id. Until
 * that bus leaves, the booster counts as active and Tick freezes. SpawnBus and Dismiss both
 * restart the cooldown with a new random delay.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using zaltanix.corebase;
using UnityEngine;
using Zenject;
using DesignEvent = Zaltanix.Core.Analytics.DesignEvent;
using Random = UnityEngine.Random;


namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterSystem : IDisposable
    {
        protected readonly MarketGameStaticModel StaticModel;
        protected readonly MarketSystem MarketSystem;
        protected readonly IMessageBus MessageBus;
        /// <summary>
        /// Keyed by generated ids like "BUS_0". Entries are added in Create and removed in Destroy.
        /// </summary>
        protected readonly Dictionary<string, Bus> Buses;
        protected readonly GameObjectPool Pool;
        protected readonly IAnalyticsProvider Analytics;

        /// <summary>
        /// Clients arriving by bus appear at the first point of the market's on-foot entry path.
        /// </summary>
        public Transform PeopleSpawnPoint => MarketSystem.View.BusOnFootEntryPath[ 0 ];
        public float ElapsedTimeSinceLastSpawn { get; private set; }

        public float BoosterAvailableRemainingTime { get; private set; }
        /// <summary>
        /// Negative once the cooldown has passed.
        /// </summary>
        public float TimeForNextBus => DelayBetweenBuses - ElapsedTimeSinceLastSpawn;
        /// <summary>
        /// Needs at least one built checkout with fewer than 4 people queued, plus an elapsed
        /// cooldown. This mirrors the checkouts booster, which needs a queue of more than 3; with
        /// queues of 2 and 5, both conditions hold.
        /// </summary>
        public bool CanSpawnBus
        {
            get
            {
                bool conditionForAvailable = false;
                foreach (GeneratorModel zone in MarketSystem.GetModel().zones.Values)
                {
                    if (zone.isCheckout && zone.IsBuilt && zone.queueCheckout.Count < 4)
                    {
                        conditionForAvailable = true;
                    }
                }

                if (conditionForAvailable == false)
                {
                    return false;
                }
                
                if ( ElapsedTimeSinceLastSpawn < DelayBetweenBuses )
                {
                    return false;
                }
                return true;
            }
        }
        public float DelayBetweenBuses { get; private set; }


        public bool IsBoosterAvailable { get; private set; }
        public bool CanBecomeAvailable => CanSpawnBus && !IsBoosterAvailable;
        public bool IsBoosterActive { get; private set; }

        private BoosterStaticModel _boosterStaticModel;
        private AudioSystem _audioSystem;


        /// <summary>
        /// Groups the three parts of one bus. FindBus returns a default value with all members null
        /// when an id is unknown.
        /// </summary>
        protected struct Bus
        {
            public BusBoosterController Controller;
            public BusBoosterView View;
            public BusBoosterModel Model;
        }

        /// <summary>
        /// Counter behind GenerateUniqueId; reset to 0 in Init.
        /// </summary>
        private int _busesCount;


        public BusBoosterSystem(
            IGameStaticModel staticModel,
            MarketSystem marketSystem,
            [Inject(Id = "gameplay")] GameObjectPool pool,
            IMessageBus messageBus,
            IAnalyticsProvider analytics,
            AudioSystem audioSystem
        )
        {
            // The as cast yields null if the static model is another type, and Init would then
            // throw.
            StaticModel = staticModel as MarketGameStaticModel;
            MarketSystem = marketSystem;
            Analytics = analytics;
            Pool = pool;
            MessageBus = messageBus;
            _audioSystem = audioSystem;

            Buses = new Dictionary<string, Bus>();
        }

        public void Init()
        {
            _boosterStaticModel = StaticModel.GetBooster("BUS");

            _busesCount = 0;
            ElapsedTimeSinceLastSpawn = 0;
            // The first wait is always min_delay; later waits are random.
            DelayBetweenBuses = _boosterStaticModel.min_delay;
        }

        public void Tick(float deltaTime)
        {
            // While a bus is on the map, both the cooldown and the offer timer are frozen.
            if (IsBoosterActive)
            {
                return;
            }

            // Unlike the generator boosters, the cooldown keeps counting while the offer is shown.
            ElapsedTimeSinceLastSpawn += deltaTime;

            if (IsBoosterAvailable)
            {
                BoosterAvailableRemainingTime -= deltaTime;
                if (BoosterAvailableRemainingTime <= 0)
                {
                    Dismiss();
                }
            }
        }

        public int CalculateRandomRewardAmount()
        {
            // The int overload of Random.Range excludes the maximum, so min 5 and max 10 gives 5
            // to 9 clients.
            return Random.Range(_boosterStaticModel.min_value, _boosterStaticModel.max_value);
        }

        public void MakeAvailable()
        {
            IsBoosterAvailable = true;
            // Starts the countdown that Tick uses to expire the offer.
            BoosterAvailableRemainingTime = _boosterStaticModel.show_time;

            DesignEvent designEvent = new DesignEvent("Shown", null, new[] { "Boosters", "BUS" });
            Analytics.SendEvent(designEvent);
        }

        public void SpawnBus(int clientsCount)
        {
            // Set before the bus exists, so Tick freezes from the same frame; cleared in
            // OnBusLeavesMap.
            IsBoosterActive = true;
            PrepareForNextBoost();

            BusBoosterController busBoosterController = Create(clientsCount);
            // Wired before GoToMarket so the bus can report leaving.
            busBoosterController.OnLeavesMap = OnBusLeavesMap;
            busBoosterController.GoToMarket();

            MessageBus.Notify(new BoosterStartedEvent(BoosterType.Bus));

            DesignEvent designEvent = new DesignEvent("Video Watched", null, new[] { "Boosters", "BUS" });
            Analytics.SendEvent(designEvent);
        }

        public void Dismiss()
        {
            PrepareForNextBoost();

            MessageBus.Notify(new BoosterDismissedEvent(BoosterType.Bus));
        }

        private void PrepareForNextBoost()
        {
            BoosterAvailableRemainingTime = _boosterStaticModel.show_time;
            IsBoosterAvailable = false;
            ElapsedTimeSinceLastSpawn = 0;
            // Int bounds select the int Random.Range, so min 60 and max 120 gives a whole-number
            // delay from 60 to 119.
            DelayBetweenBuses = Random.Range(_boosterStaticModel.min_delay, _boosterStaticModel.max_delay);
        }

        private BusBoosterController Create(int clientsCount)
        {
            // Ids stay unique while the counter only grows; Init resets it to 0.
            string id = GenerateUniqueId();

            Bus bus = new Bus();
            bus.Controller = CreateController();
            bus.Model = CreateModel(id, clientsCount);
            bus.View = CreateView();

            bus.Controller.BindTo(bus.Model, bus.View);

            // Dictionary.Add throws if the id is already present.
            Buses.Add(bus.Model.Id, bus);

            return bus.Controller;
        }

        private string GenerateUniqueId()
        {
            string busId = $"BUS_{_busesCount}";
            _busesCount++;
            return busId;
        }

        private BusBoosterController CreateController()
        {
            return new BusBoosterController(this, _audioSystem);
        }

        private BusBoosterModel CreateModel(string id, int clientsCount)
        {
            return new BusBoosterModel(id, clientsCount);
        }

        private BusBoosterView CreateView()
        {
            // The view comes from the gameplay pool under the key "BusBoosterView" and is placed
            // at the market's bus point.
            var view = Pool.Provide<BusBoosterView>("BusBoosterView");
            view.transform.position = MarketSystem.View.BusBoosterPoint.position;
            return view;
        }

        public BusBoosterController FindController(string id)
        {
            return FindBus(id).Controller;
        }

        public BusBoosterModel FindModel(string id)
        {
            return FindBus(id).Model;
        }

        public BusBoosterView FindView(string id)
        {
            return FindBus(id).View;
        }

        /// <summary>
        /// An unknown id logs a warning and returns a default Bus, so the Find methods then return
        /// null.
        /// </summary>
        private Bus FindBus(string id)
        {
            if (!Buses.TryGetValue(id, out Bus bus))
            {
                Debug.LogWarning($"No bus with id {id} was found.");
            }

            return bus;
        }

        public PeopleController CreateClient()
        {
            return MarketSystem.PeopleSystem.CreateNormalClient();
        }

        public void Destroy(string id)
        {
            // With an unknown id, the default Bus has a null view, and DestroyView then throws on
            // view.gameObject.
            var bus = FindBus(id);
            DestroyController(bus.Controller);
            DestroyModel(bus.Model);
            DestroyView(bus.View);
            Buses.Remove(id);
        }

        private void DestroyController(BusBoosterController controller)
        {
        }

        private void DestroyModel(BusBoosterModel model)
        {
        }

        private void DestroyView(BusBoosterView view)
        {
            Pool.unloadObject(view.gameObject);
        }

        public void Dispose()
        {
            // The keys are copied first because Destroy removes entries, and changing a dictionary
            // while enumerating it throws.
            foreach (var id in new List<string>(Buses.Keys))
            {
                Destroy(id);
            }
        }

        private void OnBusLeavesMap()
        {
            // Clearing the flag lets Tick resume counting the cooldown that SpawnBus already
            // restarted.
            IsBoosterActive = false;
            MessageBus.Notify(new BoosterFinishedEvent(BoosterType.Bus));
        }
    }
}
