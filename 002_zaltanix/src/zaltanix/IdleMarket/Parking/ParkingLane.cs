using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    /// <summary>
    /// A row of surface slots. A slot is reserved when a car is sent to it and marked parked once
    /// the car is there; freeing clears both. Slots are the child ParkingSlots in child order.
    /// </summary>
    public class ParkingLane : MonoBehaviour
    {
        #region Fields

        [Header("Car path points")]
        public Transform InPoint;
        public Transform OutPoint;
        [DortanorInspectorLabel("从车位走进星际工厂的路径")] public WalkPathControl walkInWay;
        [Header("从星际工厂走回车位的路径")] public Transform[] walkWay_Out;

        private ParkingSlot[] _slots = new ParkingSlot[0];
        private bool[] _isCarParked = new bool[0];

        #endregion

        #region Properties

        public int SlotsCount => _slots.Length;

        public int ReservedSlotsCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _slots.Length; i++)
                {
                    if (_slots[i].IsReserved)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        public int UsedSlotsCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _isCarParked.Length; i++)
                {
                    if (_isCarParked[i])
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Uses reservations, so a slot counts as taken from the moment a car is sent to it.
        /// </summary>
        public int AvailableSlotsCount => SlotsCount - ReservedSlotsCount;

        /// <summary>
        /// Uses parked cars only, for the sign and the income.
        /// </summary>
        public int VisuallyAvailableSlotsCount => SlotsCount - UsedSlotsCount;

        public bool HasSlotAvailable => AvailableSlotsCount > 0;

        #endregion

        #region Methods

        /// <summary>
        /// Numbers the slots from firstGlobalIndex in child order. Flags of a lane that keeps its
        /// slot count are kept.
        /// </summary>
        public void Initialize(int firstGlobalIndex)
        {
            _slots = GetComponentsInChildren<ParkingSlot>();
            for (int i = 0; i < _slots.Length; i++)
            {
                _slots[i].GlobalIndex = firstGlobalIndex + i;
            }

            if (_isCarParked.Length != _slots.Length)
            {
                _isCarParked = new bool[_slots.Length];
            }
        }

        public ParkingSlot GetSlot(int index)
        {
            if (index < 0) return null;
            if (index >= _slots.Length) return null;
            return _slots[index];
        }

        public int IndexOf(ParkingSlot slot)
        {
            return System.Array.IndexOf(_slots, slot);
        }

        public bool HasSlot(ParkingSlot slot)
        {
            return IndexOf(slot) >= 0;
        }

        /// <summary>
        /// Slots of another lane are ignored silently, as in the other setters.
        /// </summary>
        public void ReserveSlot(ParkingSlot slot)
        {
            if (!HasSlot(slot)) return;
            slot.IsReserved = true;
        }

        public void UseSlot(ParkingSlot slot)
        {
            int index = IndexOf(slot);
            if (index < 0) return;
            _isCarParked[index] = true;
        }

        public void FreeSlot(ParkingSlot slot)
        {
            int index = IndexOf(slot);
            if (index < 0) return;
            slot.IsReserved = false;
            _isCarParked[index] = false;
        }

        /// <summary>
        /// Picks among the unreserved slots, or returns null when every slot is reserved.
        /// </summary>
        public ParkingSlot GetRandomAvailableSlot()
        {
            int available = AvailableSlotsCount;
            if (available < 1) return null;

            int pick = Random.Range(0, available);
            for (int i = 0; i < _slots.Length; i++)
            {
                if (_slots[i].IsReserved) continue;
                if (pick == 0) return _slots[i];
                pick--;
            }

            return null;
        }

        /// <summary>
        /// The walk starts at the slot and follows the lane's walk path into the market.
        /// </summary>
        public Vector3[] CreatePathFromSlotToMarket(int slotIndex)
        {
            var points = new System.Collections.Generic.List<Vector3> { _slots[slotIndex].transform.position };
            if (walkInWay != null)
            {
                points.AddRange(walkInWay.pointPath);
            }

            return points.ToArray();
        }

        /// <summary>
        /// The walk follows the lane's way back and ends at the slot.
        /// </summary>
        public Vector3[] CreatePathFromMarketToSlot(int slotIndex)
        {
            var points = new System.Collections.Generic.List<Vector3>();
            if (walkWay_Out != null)
            {
                for (int i = 0; i < walkWay_Out.Length; i++)
                {
                    points.Add(walkWay_Out[i].position);
                }
            }
            points.Add(_slots[slotIndex].transform.position);

            return points.ToArray();
        }

        #endregion
    }
}
