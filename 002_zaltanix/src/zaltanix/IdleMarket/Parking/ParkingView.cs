/*
 * Coordinates a parking lot whose scene layout comes from a prefab named from the employee count.
 * After each visual refresh it reads the lanes, queue slots and optional underground lane from the
 * prefab's ParkingVisualModel and gives the surface slots consecutive global indexes. It then
 * replays reservation and parking flags, kept in its own fixed-size arrays, into those lanes, so
 * occupancy carries across a prefab swap. Reserve, Use and Free calls update both the lane and
 * those arrays, and parking or freeing refreshes the usage label. It also hands out random lanes
 * and slots, builds paths between slots and the market, and manages the car queue.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using System;
using System.Collections.Generic;
using Zenject;

namespace Zaltanix.IdleMarket.Parking
{
    using UnityEngine;

    public class ParkingView : GeneratorViewBase
    {
        /// <summary>
        /// Fixed length of the four flag arrays; every surface GlobalIndex and underground slot
        /// index must be below it.
        /// </summary>
        private readonly int MAX_PARKING_SLOTS = 256;

        private ParkingVisualModel _parkingVisualModel;
        /// <summary>
        /// Flags keyed by slot GlobalIndex that outlive the current prefab: created only when null
        /// in OnAfterVisualRefresh and dropped in Reset.
        /// </summary>
        private bool[] _usedPositions;
        private bool[] _reservedPositions;

        /// <summary>
        /// Same role for the underground lane, keyed by its slot index.
        /// </summary>
        private bool[] _undergroundReserved;
        private bool[] _undergroundUsed;

        [Inject] private PeopleSystem _peopleSystem;
        [Inject] private CarSystem _carSystem;
        [Inject] protected VIPSystem VIPSystem { get; private set; }

        public Transform VipParkingPoint => _parkingVisualModel.VipPoint;
        public GameObject ParkingCenter => _parkingVisualModel.ParkingCenter;
        public Transform VipClientPoint => _parkingVisualModel.VipClientPoint;
        public Transform CarSpawnPoint => _parkingVisualModel.CarSpawnPoint;
        public Transform[] EntryPath => _parkingVisualModel.EntryPath;
        public Transform CarDespawnPoint => _parkingVisualModel.CarDespawnPoint;
        public Transform[] ExitPath => _parkingVisualModel.ExitPath;
        public ParkingLane[] Lanes => _parkingVisualModel.Lanes;
        public ParkingUndergroundLane UndergroundLane => _parkingVisualModel.UndergroundParking;
        public ParkingQueueSlot[] QueueSlots => _parkingVisualModel.QueueSlots;
        public ParkingUsageDisplayer UsageDisplayer => _parkingVisualModel.UsageDisplayer;

        public int TotalSlotsCount => TotalSurfaceSlotsCount + TotalUndergroundSlotsCount;

        /// <summary>
        /// Sums the lanes' visually available counts; for the underground lane that is Capacity
        /// minus parked slots, whereas AvailableSlotsCount uses Capacity minus reserved ones.
        /// </summary>
        public int VisuallyAvailableSlotsCount => _parkingVisualModel.VisuallyAvailableSurfaceSlots + UndergroundVisuallyAvailableSlots;

        public int AvailableSlotsCount => _parkingVisualModel.AvailableSurfaceSlots + UndergroundAvailableSlots;

        public int TotalSurfaceSlotsCount => _parkingVisualModel.TotalSurfaceSlots;

        public int AvailableSurfaceSlotsCount => _parkingVisualModel.AvailableSurfaceSlots;

        public int TotalUndergroundSlotsCount => _parkingVisualModel.TotalUndergroundSlotsCount;

        public int UndergroundAvailableSlots
        {
            get
            {
                if (UndergroundLane == null) return 0;
                return UndergroundLane.AvailableSlotsCount;
            }
        }

        public int UndergroundVisuallyAvailableSlots
        {
            get
            {
                if (UndergroundLane == null) return 0;
                return UndergroundLane.VisuallyAvailableSlotsCount;
            }
        }

        public bool HasUndergroundSlot
        {
            get
            {
                if (UndergroundLane == null) return false;
                return UndergroundLane.HasSlotAvailable;
            }
        }

        public Vector3 UndergroundAccessPoint
        {
            get
            {
                if (UndergroundLane == null) return Vector3.zero;
                if (UndergroundLane.walkInWay == null) return Vector3.zero;
                return UndergroundLane.walkInWay.pointPath[0];
            }
        }

        public int QueueSlotsCount => _parkingVisualModel.QueueSlotsCount;

        public int AvailableQueueSlotsCount => _parkingVisualModel.AvailableQueueSlotsCount;

        public override void Init(GeneratorModel model)
        {
            base.Init(model);

            if (UndergroundLane != null)
            {
                // The underground lane grows by 6 slots for each employee beyond 4: 6 employees
                // give 2 * 6 = 12 slots, while 4 or fewer give 0.
                int extraUnlocked = Mathf.Max(0, model.TotalEmployees - 4);
                int extraSlotsCount = extraUnlocked * 6;

                // Initialize sizes the flag arrays to the inspector Capacity, then Resize sets the
                // employee-based size, keeping the flags in the overlapping slots.
                UndergroundLane.Initialize();
                UndergroundLane.Resize(extraSlotsCount);
            }

            // Binds the label to the current visual model before the first refresh reads from it.
            UsageDisplayer.Show(_parkingVisualModel);
            RefreshUsage();
            RefreshSecurity(model);
        }

        public void RefreshUsage()
        {
            // Re-applies the employee-based underground size, so more employees enlarge the lane
            // on the next call; flags in the slots that remain are kept.
            if (_model != null && UndergroundLane != null)
            {
                int extraUnlocked = Mathf.Max(0, _model.TotalEmployees - 4);
                int extraSlotsCount = extraUnlocked * 6;
                UndergroundLane.Resize(extraSlotsCount);
            }

            int totalSlots = _parkingVisualModel.TotalAvailableSlots;

            UsageDisplayer.Refresh();
        }

        /// <summary>
        /// Linear search over every slot of every lane; logs an error and returns null when no slot
        /// has that global index.
        /// </summary>
        public ParkingSlot GetSlot(int globalIndex)
        {
            var lanes = Lanes;
            for (int i = 0; i < lanes.Length; i++)
            {
                var lane = lanes[i];
                int count = lane.SlotsCount;
                for (int j = 0; j < count; j++)
                {
                    var slot = lane.GetSlot(j);
                    if (slot.GlobalIndex == globalIndex)
                    {
                        return slot;
                    }
                }
            }

            DortanorLog.Error("Unable to find slot with global index " + globalIndex);
            return null;
        }

        /// <summary>
        /// Returns false and changes nothing when the slot belongs to no current lane; otherwise it
        /// updates the lane and the flag array so the reservation carries across a prefab swap.
        /// </summary>
        public bool ReserveSlot(ParkingSlot slot)
        {
            var parentLane = FindParentLane(slot);

            if (parentLane == null)
            {
                return false;
            }

            parentLane.ReserveSlot(slot);
            _reservedPositions[slot.GlobalIndex] = true;
            return true;
        }

        public bool UseSlot(ParkingSlot slot)
        {
            var parentLane = FindParentLane(slot);

            if (parentLane == null)
            {
                return false;
            }

            parentLane.UseSlot(slot);
            _usedPositions[slot.GlobalIndex] = true;

            // Unlike ReserveSlot, parking refreshes the usage label.
            UsageDisplayer.Refresh();
            return true;
        }

        public bool FreeSlot(ParkingSlot slot)
        {
            var parentLane = FindParentLane(slot);

            if (parentLane == null)
            {
                return false;
            }

            parentLane.FreeSlot(slot);

            // Clears both flags, so a freed slot is neither reserved nor parked after the next
            // replay.
            _usedPositions[slot.GlobalIndex] = false;
            _reservedPositions[slot.GlobalIndex] = false;

            UsageDisplayer.Refresh();
            return true;
        }

        /// <summary>
        /// Replays saved flags into freshly built lanes, reading each slot at its GlobalIndex: a
        /// parked slot is reserved and then used, a reserved one is only reserved, and any other is
        /// freed.
        /// </summary>
        public void SyncParkingSlotsUsage(bool[] reservedPositions, bool[] usedPositions, ParkingLane[] destination)
        {
            for (int i = 0; i < destination.Length; i++)
            {
                ParkingLane lane = destination[i];
                int count = lane.SlotsCount;

                for (int j = 0; j < count; j++)
                {
                    var slot = lane.GetSlot(j);
                    bool slotIsUsed = usedPositions[slot.GlobalIndex];
                    bool slotIsReserved = reservedPositions[slot.GlobalIndex];

                    // Parked wins over reserved, and reserving comes first, mirroring the
                    // Reserve-then-Use sequence of the public methods.
                    if (slotIsUsed)
                    {
                        lane.ReserveSlot(slot);
                        lane.UseSlot(slot);
                    }
                    else if (slotIsReserved)
                    {
                        lane.ReserveSlot(slot);
                    }
                    else
                    {
                        lane.FreeSlot(slot);
                    }
                }
            }
        }

        public void SyncParkingSlotsUsage(bool[] reserved, bool[] used, ParkingUndergroundLane destination)
        {
            // Clears the underground flags back to Capacity first, then resizes to the slots
            // unlocked by employees. Indexes at or beyond that size are dropped by the lane's
            // bounds checks.
            destination.Initialize();
            if (_model != null)
            {
                destination.Resize(Mathf.Max(0, _model.TotalEmployees - 4) * 6);
            }

            // Unlike the surface version, reserved and used flags are applied in two separate
            // passes, and a used index gets no implied reservation.
            int count = reserved.Length;
            for (int j = 0; j < count; j++)
            {
                if (reserved[j])
                {
                    destination.ReserveSlot(j);
                }
            }

            int otherCount = used.Length;
            for (int j = 0; j < otherCount; j++)
            {
                if (used[j])
                {
                    destination.UseSlot(j);
                }
            }
        }

        protected override string GetVisualPrefab()
        {
            // The prefab name caps at level 9: 3 employees load parking_lvl_3, and 12 employees
            // load parking_lvl_9.
            return "parking/parking_lvl_" + Math.Min(_model.TotalEmployees, 9);
        }

        /// <summary>
        /// Returns the first lane whose HasSlot matches, or null when the slot belongs to none,
        /// which Reserve, Use and Free turn into a false result.
        /// </summary>
        public ParkingLane FindParentLane(ParkingSlot slot)
        {
            var lanes = Lanes;
            for (int i = 0; i < lanes.Length; ++i)
            {
                var lane = lanes[i];

                if (lane.HasSlot(slot))
                {
                    return lane;
                }
            }

            return null;
        }

        protected override void OnAfterVisualRefresh(Transform prefab)
        {
            _parkingVisualModel = prefab.GetComponent<ParkingVisualModel>();
            if (_parkingVisualModel == null)
            {
                DortanorLog.Error("parking " + GetVisualPrefab() + " has no ParkingVisualModel object!");
            }

            _parkingVisualModel.Initialize();

            // Each lane receives the running total of earlier lanes' SlotsCount as its starting
            // offset: with lanes of 4 and 6 slots, the first gets 0 and the second gets 4.
            int accumulatedIndex = 0;
            var lanes = Lanes;
            for (int i = 0; i < lanes.Length; i++)
            {
                lanes[i].Initialize(accumulatedIndex);
                accumulatedIndex += lanes[i].SlotsCount;
            }

            // Created only when missing, so flags recorded before this refresh are kept and
            // replayed below; Reset nulls them so the next refresh starts empty.
            if (_usedPositions == null)
            {
                _usedPositions = new bool[MAX_PARKING_SLOTS];
            }

            if (_reservedPositions == null)
            {
                _reservedPositions = new bool[MAX_PARKING_SLOTS];
            }

            if (_undergroundReserved == null)
            {
                _undergroundReserved = new bool[MAX_PARKING_SLOTS];
            }

            if (_undergroundUsed == null)
            {
                _undergroundUsed = new bool[MAX_PARKING_SLOTS];
            }

            UsageDisplayer.Show(_parkingVisualModel);

            // The replay must follow lane initialization, since slots are looked up by the global
            // indexes just assigned.
            SyncParkingSlotsUsage(_reservedPositions, _usedPositions, Lanes);

            if (UndergroundLane != null)
            {
                SyncParkingSlotsUsage(_undergroundReserved, _undergroundUsed, UndergroundLane);
            }

            RefreshUsage();

            // The random-lane pool is rebuilt against the new lanes, since its indexes refer to
            // the current Lanes array.
            _availableIndexes = new List<int>();
            ResetRandomLaneGenerator();

            // Cars and VIP cars are placed last, once slots, flags and counts reflect the new
            // prefab.
            _carSystem.ParkAllCars();
            VIPSystem.ForceParkVIPCars();
        }

        public ParkingLane GetLane(int index)
        {
            if (index < 0) return null;
            if (index >= Lanes.Length) return null;
            return Lanes[index];
        }

        /// <summary>
        /// Draws lane indexes without replacement. The pool holds lanes that had a free slot when
        /// it was last rebuilt; each call removes its pick, an empty pool is rebuilt once, and null
        /// means no lane has a slot. With lanes 0 and 2 free, two calls return both in random order
        /// and a third call refills the pool. The pool exists only after OnAfterVisualRefresh.
        /// </summary>
        public ParkingLane GetRandomAvailableLane()
        {
            if (_availableIndexes.Count < 1)
            {
                ResetRandomLaneGenerator();
            }
            if (_availableIndexes.Count < 1)
            {
                return null;
            }

            int available = UnityEngine.Random.Range(0, _availableIndexes.Count);
            var candidate = GetLane(_availableIndexes[available]);
            _availableIndexes.RemoveAt(available);

            return candidate;
        }

        public void ResetRandomLaneGenerator()
        {
            _availableIndexes.Clear();
            for (int i = 0; i < Lanes.Length; i++)
            {
                if (Lanes[i].HasSlotAvailable)
                {
                    _availableIndexes.Add(i);
                }
            }
        }

        public ParkingSlot GetRandomAvailableSlot()
        {
            var lane = GetRandomAvailableLane();
            if (lane == null)
            {
                return null;
            }

            return lane.GetRandomAvailableSlot();
        }

        public Vector3[] CreatePathFromSlotToMarket(ParkingSlot slot)
        {
            if (slot == null)
            {
                DortanorLog.Error("NULL slot used whn trying to create path to slot.");
            }

            // Both path builders pass the lane the slot's position within that lane, not its
            // global index.
            var lane = FindParentLane(slot);
            int slotIndex = lane.IndexOf(slot);
            return lane.CreatePathFromSlotToMarket(slotIndex);
        }

        public Vector3[] CreatePathFromMarketToSlot(ParkingSlot slot)
        {
            var lane = FindParentLane(slot);
            int slotIndex = lane.IndexOf(slot);
            return lane.CreatePathFromMarketToSlot(slotIndex);
        }

        /// <summary>
        /// Dropping the flag arrays makes the next visual refresh allocate empty ones, so no
        /// occupancy carries over.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _usedPositions = null;
            _reservedPositions = null;
            _undergroundReserved = null;
            _undergroundUsed = null;
        }

        List<int> _availableIndexes;

        public Transform[] SelectRandomOnFootExitPath()
        {
            // Picks one on-foot exit container uniformly; the upper bound of Random.Range is
            // exclusive.
            int index = UnityEngine.Random.Range(0, _parkingVisualModel.OnFootExitPathContainers.Length);

            return _parkingVisualModel.OnFootExitPathContainers[index].GetAllChildPoints();
        }

        public void RefreshSecurity(GeneratorModel model)
        {
            if (_parkingVisualModel.SecurityCameras != null)
            {
                // Cameras and guards show once at least one of each has been bought; either object
                // may be absent from the prefab.
                _parkingVisualModel.SecurityCameras.SetActive(model.camerasBought > 0);
            }

            if (_parkingVisualModel.SecurityGuards != null)
            {
                _parkingVisualModel.SecurityGuards.SetActive(model.securityBought > 0);
            }
        }

        public bool ReserveUndergroundSlot(int slotIndex)
        {
            // Bounds are checked against the fixed 256-entry array, not the lane's Capacity. An
            // index between the two is recorded here but ignored by the lane until a resize covers
            // it and the next sync replays it.
            if (slotIndex < 0 || slotIndex >= _undergroundReserved.Length)
            {
                DortanorLog.Error("#Parking# Trying to reserve underground slot " + slotIndex + " but that's out of bounds.");
                return false;
            }

            _undergroundReserved[slotIndex] = true;
            UndergroundLane.ReserveSlot(slotIndex);
            return true;
        }

        public bool UseUndergroundSlot(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= _undergroundUsed.Length)
            {
                DortanorLog.Error("#Parking# Trying to use underground slot " + slotIndex + " but that's out of bounds.");
                return false;
            }

            _undergroundUsed[slotIndex] = true;
            UndergroundLane.UseSlot(slotIndex);

            // Only parking and freeing refresh the label, matching the surface methods.
            UsageDisplayer.Refresh();

            return true;
        }

        public bool FreeUndergroundSlot(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= _undergroundReserved.Length || slotIndex >= _undergroundUsed.Length)
            {
                DortanorLog.Error("#Parking# Trying to free underground slot " + slotIndex + " but that's out of bounds.");
                return false;
            }

            _undergroundReserved[slotIndex] = false;
            _undergroundUsed[slotIndex] = false;

            UndergroundLane.FreeSlot(slotIndex);

            UsageDisplayer.Refresh();
            return true;
        }

        public bool UseQueueSlot(int queueSlotIndex, CarMovementView car)
        {
            // Out-of-range indexes return false without logging, unlike the underground methods.
            if (queueSlotIndex < 0) return false;
            if (queueSlotIndex >= QueueSlotsCount) return false;

            QueueSlots[queueSlotIndex].Use(car);
            return true;
        }

        public bool IsQueueSlotAvailable(int queueSlotIndex)
        {
            if (queueSlotIndex < 0) return false;
            if (queueSlotIndex >= QueueSlotsCount) return false;

            return !QueueSlots[queueSlotIndex].IsUsed;
        }

        public bool FreeQueueSlot(int queueSlotIndex)
        {
            if (queueSlotIndex < 0) return false;
            if (queueSlotIndex >= QueueSlotsCount) return false;

            QueueSlots[queueSlotIndex].Free();
            return true;
        }

        public ParkingQueueSlot GetQueueSlot(int index)
        {
            if (index < 0) return null;
            if (index >= QueueSlotsCount) return null;

            return QueueSlots[index];
        }

        /// <summary>
        /// Returns the first free slot after the last occupied one, not the lowest free slot: with
        /// slots [free, used, free, free], the first loop settles on 1 and the result is 2. With no
        /// used slots the search starts at 0; -1 means nothing is free from that point on.
        /// </summary>
        public int GetFirstAvailableQueueSlotIndex()
        {
            int firstAvailable = 0;

            for (int i = 0; i < QueueSlotsCount; i++)
            {
                if (QueueSlots[i].IsUsed)
                {
                    firstAvailable = i;
                }
            }

            for (int i = firstAvailable; i < QueueSlotsCount; i++)
            {
                if (!QueueSlots[i].IsUsed)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
