/*
 * Runs a parking lot as a market generator: each tick it adds elapsed time, spawns a car with a
 * rolled passenger count when a production interval passes, and accrues income from occupied
 * slots, which it pays to the market system about once per second of accumulated time. Most slot,
 * lane, queue and path queries are forwarded to the ParkingView that the base class holds as its
 * view, and that view holds the slot state. Cars report their progress through the On...
 * callbacks, which reserve, occupy and free surface or underground slots in that order. Init
 * stores the model, prepares the view, rolls the first spawn interval and subscribes to a
 * per-second message that pushes waiting queued cars into the lot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.ShopRating;
using zaltanix.coreserver.controllers;

namespace Zaltanix.IdleMarket.Parking
{
    /// <summary>
    /// Relies on _model, _view and _marketSystem from GeneratorControllerBase; Init must run before
    /// Tick or the income methods, since they read _model, which Init assigns.
    /// </summary>
    public class ParkingController : GeneratorControllerBase
    {
        [Inject]
        private IMessageBus _messageBus;

        /// <summary>
        /// This is a hard cast, so if _view is not a ParkingView, every member that uses it throws
        /// InvalidCastException.
        /// </summary>
        private ParkingView _parkingView => (ParkingView)_view;


        public Vector3 ParkingEntryInitialPoint => _parkingView.EntryPath[0].position;
        /// <summary>
        /// Takes the last element of ExitPath, so ExitPath needs at least one point or the index
        /// becomes -1 and throws.
        /// </summary>
        public Vector3 ParkingExitFinalPoint => _parkingView.ExitPath[_parkingView.ExitPath.Length - 1].position;
        public String IconName => "icon_parking";

        public Vector3 VipParkingPoint => _parkingView.VipParkingPoint.position;
        public Vector3 VipClientPoint => _parkingView.VipClientPoint.position;
        public Vector3 CarSpawnPoint => _parkingView.CarSpawnPoint.position;
        public Vector3 CarDespawnPoint => _parkingView.CarDespawnPoint.position;
        public int SurfaceAvailableSlotsCount => _parkingView.AvailableSurfaceSlotsCount;
        public int SurfaceTotalSlotsCount => _parkingView.TotalSurfaceSlotsCount;
        public int UndergroundAvailableSlotsCount => _parkingView.UndergroundAvailableSlots;
        public int UndergroundTotalSlotsCount => _parkingView.TotalUndergroundSlotsCount;
        public int AvailableSlotsCount => _parkingView.AvailableSlotsCount;
        public int TotalSlotsCount => _parkingView.TotalSlotsCount;
        /// <summary>
        /// Counts used slots from VisuallyAvailableSlotsCount rather than AvailableSlotsCount,
        /// which OccupancyValue uses. Income in GetGoldPerSec and GenerateGoldPerSec scales with
        /// this count.
        /// </summary>
        public int usedSlots => TotalSlotsCount - _parkingView.VisuallyAvailableSlotsCount;


        [Inject]
        PremiumResearchRuntimeModel _researchModel;
        public bool HasAvailableSlot => AvailableSlotsCount > 0;
        public bool HasSurfaceParkingSlot => SurfaceAvailableSlotsCount > 0;
        public bool HasAvailableUndergroundParkingSlot => UndergroundAvailableSlotsCount > 0;
        public Vector3 UndergroundAccessPoint => _parkingView.UndergroundAccessPoint;
        public ParkingUsageDisplayer UsageDisplayer => _parkingView.UsageDisplayer;
        [Inject]
        MarketingSystem _marketingSystem;

        /// <summary>
        /// Seconds between car spawns; it stays 100 only until CreateNewParking rolls a value.
        /// </summary>
        double _timeToProduce = 100;
        /// <summary>
        /// Lets SubscribeToEvents and UnSubscribeToEvents know whether the handler is currently
        /// registered, so it is never registered twice.
        /// </summary>
        private bool _isSubscribedToEvents;

        public float OccupancyRate
        {
            get
            {
                // Example: 3 free of 12 total gives 3 * (1/12) = 0.25 free, so the occupancy is
                // 0.75.
                var invertedAvailableSlots = _parkingView.AvailableSlotsCount * (1f / _parkingView.TotalSlotsCount);
                float occupied = 1f - invertedAvailableSlots;
                return occupied;
            }
        }

        /// <summary>
        /// Counts occupied slots; 12 total with 3 free gives 9.
        /// </summary>
        public int OccupancyValue => _parkingView.TotalSlotsCount - _parkingView.AvailableSlotsCount;

        /// <summary>
        /// The queue holds a car when fewer queue slots are free than exist.
        /// </summary>
        public bool HasCarsInQueue => _parkingView.AvailableQueueSlotsCount < _parkingView.QueueSlotsCount;
        /// <summary>
        /// A free queue slot exists when the first-free-index lookup returns 0 or more; -1 means
        /// none is free.
        /// </summary>
        public bool HasAvailableQueueSlot => _parkingView.GetFirstAvailableQueueSlotIndex() > -1;

        /// <summary>
        /// _model is assigned first because CreateNewParking writes _model._elapsedTime and,
        /// through GetProduction, reads the model's research bonus.
        /// </summary>
        public override void Init(GeneratorModel model)
        {
            _model = model;
            _parkingView.Init(model);
            CreateNewParking();

            SubscribeToEvents();
        }

        public void SubscribeToEvents()
        {
            // Drops any existing registration before adding a new one, so repeated calls leave
            // exactly one handler.
            if (_isSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }

            _messageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
            _isSubscribedToEvents = true;
        }

        public void UnSubscribeToEvents()
        {
            if (_isSubscribedToEvents)
            {
                _messageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsed);
                _isSubscribedToEvents = false;
            }
        }

        /// <summary>
        /// Resets the spawn clock and rolls the first interval uniformly between 0 and one full
        /// interval, so the first car can arrive early. Example: a production of 2 cars per minute
        /// gives a 30 s interval, so the first spawn comes after a random 0 to 30 s.
        /// </summary>
        public void CreateNewParking()
        {
            _model._elapsedTime = 0;
            _timeToProduce = UnityEngine.Random.Range(0, (float)GetNextTimeToProduce());
        }

        internal Vector3[] CreatePathFromMarketToVIPCar()
        {
            // Builds a two-point walk from the market exit transform (selected with false) to the
            // point where the VIP client stands.
            return new Vector3[] { _marketSystem.GetExitTransform(false).position, VipClientPoint };
        }

        public ParkingSlot GetSlot(int globalIndex)
        {
            return _parkingView.GetSlot(globalIndex);
        }

        public ParkingLane GetRandomAvailableParkingLane()
        {
            return _parkingView.GetRandomAvailableLane();
        }

        public ParkingSlot GetRandomAvailableParkingSlot()
        {
            return _parkingView.GetRandomAvailableSlot();
        }

        /// <summary>
        /// Returns an index rather than a slot object, because the underground reserve, use and
        /// free calls all work by index.
        /// </summary>
        public int GetRandomAvailableUndergroundParkingSlot()
        {
            return _parkingView.UndergroundLane.SelectAvailableSlotIndex();
        }

        /// <summary>
        /// Adds the security bonus and the camera bonus to the multiplier only when at least one of
        /// each was bought. Example: bonuses of 0.2 and 0.1 give 1.3. The result is level bonus ×
        /// usedSlots × bonification × that multiplier.
        /// </summary>
        public double GetGoldPerSec()
        {
            var secBonus = 1f;
            if (_model.securityBought > 0)
            {
                secBonus += _model.GetSecurityBonus;
            }
            if (_model.camerasBought > 0)
            {
                secBonus += _model.GetCamerasBonus;
            }

            return _model.GetBonusWithLevel(_marketSystem.GetModel().evolution) * usedSlots * _model.GetBonification(false) * secBonus;
        }

        public Vector3[] CreatePathToEnterParkingSlot(ParkingSlot slot)
        {
            // A null slot yields a null path, so callers must check before moving a car.
            if (slot == null) return null;

            return slot.inPath.pointPath;
        }

        public Vector3[] CreatePathToEnterParkingSlotFromQueue(ParkingSlot slot, int queueIndex)
        {
            if (slot == null) return null;

            return slot.inPath.pointPath;
        }

        public Vector3[] CreatePathToExitParkingFromSlot(ParkingSlot slot)
        {
            if (slot == null) return null;

            return slot.outPath.pointPath;
        }

        /// <summary>
        /// The path runs from the car spawn point, through every entry path point in order, and
        /// ends at the VIP parking point.
        /// </summary>
        public Vector3[] CreatePathToVipParkingSlot()
        {
            var points = new List<Vector3>();

            points.Add(_parkingView.CarSpawnPoint.position);
            foreach (var point in _parkingView.EntryPath)
            {
                points.Add(point.position);
            }
            points.Add(VipParkingPoint);

            return points.ToArray();
        }

        /// <summary>
        /// Leaves the VIP spot through the in and out points of the last lane, then follows the
        /// exit path to the despawn point; Lanes must not be empty.
        /// </summary>
        public Vector3[] CreatePathToLeaveVipParkingSlot()
        {
            var points = new List<Vector3>();

            points.Add(VipParkingPoint);
            points.Add(_parkingView.Lanes[_parkingView.Lanes.Length - 1].InPoint.position);
            points.Add(_parkingView.Lanes[_parkingView.Lanes.Length - 1].OutPoint.position);
            foreach (var point in _parkingView.ExitPath)
            {
                points.Add(point.position);
            }
            points.Add(_parkingView.CarDespawnPoint.position);
            return points.ToArray();
        }

        /// <summary>
        /// Offsets both the spawn point and the despawn point by 2.5 units along world forward,
        /// giving a straight pass-by line for cars that do not enter.
        /// </summary>
        public Vector3[] CreatePathToDriveBy()
        {
            var points = new List<Vector3>{ 
                CarSpawnPoint + Vector3.forward * 2.5f,
                CarDespawnPoint + Vector3.forward * 2.5f,
            };

            return points.ToArray();
        }

        /// <summary>
        /// Makes a two-point hop from the current queue slot position to the next one.
        /// </summary>
        public Vector3[] CreatePathToMoveInQueue(int currentQueueIndex, int nextQueueIndex)
        {
            var pointList = new List<Vector3>();
            var currentSlot = _parkingView.GetQueueSlot(currentQueueIndex);
            var nextSlot = _parkingView.GetQueueSlot(nextQueueIndex);
            pointList.Add(currentSlot.Position);
            pointList.Add(nextSlot.Position);

            return pointList.ToArray();
        }

        public ParkingLane FindParentParkingLane(ParkingSlot slot)
        {
            return _parkingView.FindParentLane(slot);
        }

        public override void Tick(float deltaTime)
        {
            // The early return also skips GenerateGoldPerSec, so while car spawning is disabled no
            // parking income accrues either.
            if (!_marketSystem.IsCarSpawnEnabled) return;

            _model._elapsedTime += deltaTime;

            // At most one car spawns per tick. Subtracting the interval instead of zeroing keeps
            // the overshoot: with a 30 s interval and 31.5 s elapsed, 1.5 s carries into the next
            // interval. Later intervals are full length, not randomized.
            if (_model._elapsedTime > _timeToProduce)
            {
                int randomPeopleAmount = CalculateRandomPeopleAmount();
                _marketSystem.CreateNormalCarWithPeople(randomPeopleAmount);

                _model._elapsedTime -= _timeToProduce;
                _timeToProduce = GetNextTimeToProduce();
            }

            GenerateGoldPerSec(deltaTime);
        }

        public double GetHumansMeanAmount()
        {
            // Production is cars per minute (see GetNextTimeToProduce), multiplied by 2 + p + p².
            // Example: p = 0.5 gives production × 2.75.
            float probOf2 = _researchModel.probailityTwoPeopleInside;
            return GetProduction() * (2 + probOf2 + probOf2 * probOf2);
        }

        public int CalculateRandomPeopleAmount()
        {
            //If probability is less than 1 that menas it is a chance of generate 2 or 3 people inside, otherwise can be 3 or 4.
            int randomPeopleAmount = 2;
            float research = _researchModel.probailityTwoPeopleInside;
            if (research >= 1)
            {
                randomPeopleAmount = 3;
                // Example: research of 1.3 always gives 3 people, and a roll of 0.3 or less, about
                // a 30% chance, raises it to 4.
                float residualResearch = research - 1;
                if (UnityEngine.Random.Range(0f, 1f) <= residualResearch)
                {
                    randomPeopleAmount = 4;
                }
            }
            else
            {
                if (UnityEngine.Random.Range(0f, 1f) <= research)
                {
                    randomPeopleAmount = 3;
                }
            }

            return randomPeopleAmount;
        }

        /// <summary>
        /// Walks the queue slots from index 0 upward and calls EnterParking on every car still
        /// waiting. It skips null or empty slots and cars in any other phase, and it does not check
        /// for free parking slots itself.
        /// </summary>
        public void TryAdvanceQueue()
        {
            for (int i = 0; i < _parkingView.QueueSlotsCount; ++i)
            {
                var slot = _parkingView.GetQueueSlot(i);

                if (slot == null) continue;
                if (!slot.IsUsed) continue;
                if (slot.Car.TravelPhase != CarMovementView.Phase.WaitingOnParkingQueue) continue;

                slot.Car.Owner.EnterParking();
            }
        }

        public bool TryFirstInQueueEnterParking()
        {
            // Does nothing and returns false when no parking slot is free, the front queue slot is
            // missing or empty, or its car is not waiting. On success it also tries to move the
            // rest of the queue.
            if (!HasAvailableSlot) return false;

            var slot = _parkingView.GetQueueSlot(0);
            if (slot == null) return false;
            if (!slot.IsUsed) return false;
            if (slot.Car.TravelPhase != CarMovementView.Phase.WaitingOnParkingQueue) return false;

            slot.Car.Owner.EnterParking();
            TryAdvanceQueue();
            return true;
        }

        #region Callbacks
        /// <summary>
        /// Runs once per server-second message from the bus, so waiting queued cars are retried
        /// regularly even when no slot event occurs.
        /// </summary>
        void OnSecondElapsed(IMessageBusEvent eventData)
        {
            TryAdvanceQueue();
        }
        #endregion
        double GetNextTimeToProduce()
        {
            // With 4 cars per minute the interval is 15 s. A production of 0 gives positive
            // infinity in double division, so the elapsed check in Tick never passes.
            return 60.0 / GetProduction();
        }

        public Vector3[] CreatePathFromSlotToMarket(int slotGlobalIndex)
        {
            ParkingSlot slot = GetSlot(slotGlobalIndex);
            return CreatePathFromSlotToMarket(slot);
        }

        Vector3[] CreatePathFromSlotToMarket(ParkingSlot slot)
        {
            return _parkingView.CreatePathFromSlotToMarket(slot);
        }

        public Vector3 GetSlotStartManPosition(int slotNumber)
        {
            ParkingSlot slot = GetSlot(slotNumber);
            Vector3[] path = CreatePathFromSlotToMarket(slot);
            // The first point of the slot-to-market walk is where the person leaving the car
            // appears.
            return path[0];
        }

        public Vector3[] CreatePathFromMarketToSlot(int slotGlobalIndex)
        {
            ParkingSlot slot = GetSlot(slotGlobalIndex);
            return CreatePathFromMarketToSlot(slot);
        }

        Vector3[] CreatePathFromMarketToSlot(ParkingSlot slot)
        {
            return _parkingView.CreatePathFromMarketToSlot(slot);
        }

        public Vector3[] CreatePathFromMarketToOutOfMap()
        {
            var transforms = _parkingView.SelectRandomOnFootExitPath();
            var path = new List<Vector3>();
            foreach (var transform in transforms)
            {
                path.Add(transform.position);
            }
            return path.ToArray();
        }

        public int GetParkingVisualLevel()
        {
            return _model.level;
        }

        public double GetParkingMaxLevel()
        {
            // Reports the model's MaxEmployees as the parking's maximum level.
            return _model.MaxEmployees;
        }

        public double GetProduction()
        {
            // Cars per minute: the current research-level bonus multiplied by the marketing
            // system's extra-people factor.
            return _model.CurrentResearchLevelBonus * _marketingSystem.ExtraPeople;
        }

        public double GetCostNextEmployee()
        {
            return _model.GetCostNextEmployee();
        }
        public double GetCostCameras()
        {
            return _model.GetCamerasPrice;
        }

        public double GetCostSecurity()
        {
            return _model.GetSecurityPrice;
        }

        /// <summary>
        /// Uses the same multiplier chain as GetGoldPerSec but without usedSlots, so it gives the
        /// income of a single occupied slot per second.
        /// </summary>
        public double GetParkingPrice()
        {
            var secBonus = 1f;
            if (_model.securityBought > 0)
            {
                secBonus += _model.GetSecurityBonus;
            }
            if (_model.camerasBought > 0)
            {
                secBonus += _model.GetCamerasBonus;
            }
            return _model.GetBonusWithLevel(_marketSystem.GetModel().evolution) * _model.GetBonification(false) * secBonus;
        }

        public string GetCamerasBonusLabel()
        {
            // Truncates toward zero, so a bonus of 0.157 shows as "15%".
            return ((int)(_model.GetCamerasBonus * 100)).ToString() + "%";
        }
        public string GetGuardsBonusLabel()
        {
            return ((int)(_model.GetSecurityBonus * 100)).ToString() + "%";
        }

        public override void Reset()
        {
            base.Reset();
            _view.Reset();
        }

        public bool GetSecurityBough()
        {
            if (_model.securityBought > 0)
            {
                return true;
            }
            return false;
        }

        public bool GetCamerasBough()
        {
            if (_model.camerasBought > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Holds income accrued since the last payout.
        /// </summary>
        double accumulatedMoneyPerSec;
        /// <summary>
        /// Holds seconds accumulated toward the next one-second payout.
        /// </summary>
        float accumulatedMoneyTimer;

        void GenerateGoldPerSec(float deltaTime)
        {
            var secBonus = 1f;
            if (_model.securityBought > 0)
            {
                secBonus += _model.GetSecurityBonus;
            }
            if (_model.camerasBought > 0)
            {
                secBonus += _model.GetCamerasBonus;
            }

            // Income for this frame: the per-slot rate × usedSlots × deltaTime.
            accumulatedMoneyPerSec += _model.GetBonusWithLevel(_marketSystem.GetModel().evolution) * usedSlots * deltaTime * _model.GetBonification(false) * secBonus;
            accumulatedMoneyTimer += deltaTime;

            // Pays at most once per call and keeps the time past 1 s. Example: two 0.6 s frames
            // reach 1.2 s, pay all income from those 1.2 s, and leave 0.2 s on the timer.
            if (accumulatedMoneyTimer >= 1)
            {
                accumulatedMoneyTimer -= 1;
                _marketSystem.AddMoneyAmount(accumulatedMoneyPerSec);
                accumulatedMoneyPerSec = 0;
            }
        }

        public float GetLevelProgressValue()
        {
            return _model.ParkingProgress;
        }

        public int GetMaxLevelParking()
        {
            return _model.ParkingMaxLevel;
        }

        public float GetParkingRating()
        {
            // Passes the camera count plus one, the security count, the max level, the constants 2
            // and 1, and the points needed for max rating at the market's current evolution.
            return ShopRatingSystem.CalculateRating(_model.TotalEmployees, (_model.camerasBought + 1), _model.securityBought,
                        _model.ParkingMaxLevel, 2, 1, _model.GetPointsForMaxRating(_marketSystem.GetModel().evolution));
        }

        public void RefreshSecurityVisual()
        {
            _parkingView.RefreshSecurity(_model);
        }


        bool ReserveSurfaceSlot(ParkingSlot slot)
        {
            return _parkingView.ReserveSlot(slot);
        }

        bool UseSurfaceSlot(ParkingSlot slot)
        {
            return _parkingView.UseSlot(slot);
        }

        bool FreeSurfaceSlot(ParkingSlot slot)
        {
            return _parkingView.FreeSlot(slot);
        }

        public void OnCarStarstGoingToSurfaceSlot(CarModel car)
        {
            // Reserves only when the slot is not already reserved, so a repeated start does not
            // reserve it twice. After this, the slot is used when the car finishes parking and
            // freed when it starts leaving.
            if (!car.UsedSlot.IsReserved) ReserveSurfaceSlot(car.UsedSlot);
        }

        public void OnCarParkInSurfaceSlotFinished(CarModel car)
        {
            UseSurfaceSlot(car.UsedSlot);
        }

        public void OnCarStartsParkingOutOfSurfaceSlot(CarModel car)
        {
            FreeSurfaceSlot(car.UsedSlot);
        }

        bool ReserveUndergroundSlot(int slotIndex)
        {
            var res = _parkingView.ReserveUndergroundSlot(slotIndex);
            return res;
        }

        bool UseUndergroundSlot(int slotIndex)
        {
            return _parkingView.UseUndergroundSlot(slotIndex);
        }

        bool FreeUndergroundSlot(int slotIndex)
        {
            return _parkingView.FreeUndergroundSlot(slotIndex);
        }

        public void OnCarStartsGoingToUndergroundSlot(int slotIndex)
        {
            // The underground lifecycle mirrors the surface one: reserve on approach, use on
            // entry, free on leaving. It works by slot index and does not check whether the slot
            // is already reserved.
            ReserveUndergroundSlot(slotIndex);
        }

        public void OnCarEntersUndergroundParking(int slotIndex)
        {
            UseUndergroundSlot(slotIndex);
        }

        public void OnCarLeavesUndergroundParking(int slotIndex)
        {
            FreeUndergroundSlot(slotIndex);
        }

        public Vector3[] CreatePathToExitUndergroundParking()
        {
            return _parkingView.UndergroundLane.GetExitPath();
        }

        public Vector3[] CreatePathToMoveFromUndergroundToMarket()
        {
            return _parkingView.UndergroundLane.walkInWay.pointPath;
        }

        public Vector3 GetUndergroundStartManPosition()
        {
            // The first point of the walk-in way is where the person starts walking toward the
            // market.
            return _parkingView.UndergroundLane.walkInWay.pointPath[0];
        }

        public Vector3[] CreatePathToMoveFromMarketToUndergroundParking()
        {
            var points = new List<Vector3>();
            // Copies walkWay_Out transform positions in order into the walking path.
            for (int i = 0; i < _parkingView.UndergroundLane.walkWay_Out.Length; i++)
            {
                points.Add(_parkingView.UndergroundLane.walkWay_Out[i].position);
            }
            return points.ToArray();
        }

        public Vector3[] CreatePathToEnterUndergroundParking()
        {
            return _parkingView.UndergroundLane.GetRandomEnterPath();
        }

        public Vector3[] CreatePathToEnterUndergroundParkingFromQueue(int queueSlotIndex)
        {
            return _parkingView.UndergroundLane.GetRandomEnterPath();
        }

        public int GetAvailableQueueSlotIndex()
        {
            return _parkingView.GetFirstAvailableQueueSlotIndex();
        }


        /// <summary>
        /// Starting from the car's queue index, checks each lower index toward the front and stops
        /// at the first occupied one. It returns the lowest free index reached, or the input index
        /// if the slot just ahead is taken. Example: with 0 and 1 occupied and 2 and 3 free, a car
        /// at 4 gets 2.
        /// </summary>
        public int GetNextAvailableQueueSlotIndex(int queueSlotIndex)
        {
            var nextAvailableSlotIndex = queueSlotIndex;

            for (int i = queueSlotIndex - 1; i >= 0; i--)
            {
                if (!IsQueueSlotAvailable(i))
                {
                    return nextAvailableSlotIndex;
                }

                nextAvailableSlotIndex = i;
            }

            return nextAvailableSlotIndex;
        }

        public ParkingQueueSlot GetQueueSlot(int index)
        {
            return _parkingView.GetQueueSlot(index);
        }

        public bool UseQueueSlot(int index, CarMovementView car)
        {
            return _parkingView.UseQueueSlot(index, car);
        }

        public bool IsQueueSlotAvailable(int index)
        {
            return _parkingView.IsQueueSlotAvailable(index);
        }

        public bool FreeQueueSlot(int index)
        {
            var res = _parkingView.FreeQueueSlot(index);

            // OnQueueSlotFreed runs only when the view reports that the slot was actually freed.
            if (res)
            {
                OnQueueSlotFreed(index);
            }

            return res;
        }

        public Vector3[] CreatePathToQueueSlot(int index)
        {
            // Runs straight from the car spawn point to the chosen queue slot's position.
            var points = new List<Vector3>
            {
                _parkingView.CarSpawnPoint.position,
            };
            var queueSlot = _parkingView.GetQueueSlot(index);
            points.Add(queueSlot.Position);

            return points.ToArray();
        }

        void OnQueueSlotFreed(int queueIndex)
        {
        }
    }
}
