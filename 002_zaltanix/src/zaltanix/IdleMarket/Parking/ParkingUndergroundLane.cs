/*
 * Tracks slot occupancy for an underground lane with two parallel flag arrays: one marks slots
 * handed to incoming vehicles, the other slots where a vehicle has actually parked. Callers pick
 * an index with SelectAvailableSlotIndex, reserve it, mark it used on arrival and clear both flags
 * with FreeSlot. Counts from the reserved flags drive slot assignment, while counts from the
 * parked flags drive what is shown. The arrays stay null until Initialize or Resize runs, so one
 * of those must come before any count or slot call. It also hands out the inspector-assigned enter
 * and exit paths.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingUndergroundLane : MonoBehaviour
    {
        #region Fields

        [Header("Parameters")]
        [SerializeField] public int Capacity;
        [DortanorInspectorLabel("卡车从地下车库进入星际工厂路径")] public WalkPathControl walkInWay;
        [Header("卡车回地下车库路径")] public Transform[] walkWay_Out;
        /// <summary>
        /// Indexed by slot number and kept at length Capacity by Resize; a slot counts as parked
        /// from UseSlot until FreeSlot.
        /// </summary>
        private bool[] _isCarParked;
        private bool[] _isReserved;
        [Header("飞机进入地下停机坪路径列表")] public WalkPathControl[] enterPathList;
        [Space(4), DortanorInspectorLabel("飞机离开地下停机坪路径")] public WalkPathControl exitPath;

        #endregion

        #region Properties

        public int ReservedSlotsCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _isReserved.Length; i++)
                {
                    if (_isReserved[i])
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

        public int TotalSlotsCount => Capacity;

        /// <summary>
        /// Counts against reservations, not parked vehicles: with Capacity 12, 3 reserved and 1
        /// parked, this is 9 while VisuallyAvailableSlotsCount is 11.
        /// </summary>
        public int AvailableSlotsCount => TotalSlotsCount - ReservedSlotsCount;

        public int VisuallyAvailableSlotsCount => TotalSlotsCount - UsedSlotsCount;

        public bool HasSlotAvailable => AvailableSlotsCount > 0;

        #endregion

        #region Methods

        public void Initialize()
        {
            Resize(Capacity);
        }

        public void Resize(int capacity)
        {
            Capacity = capacity;
            _isCarParked = Resize(_isCarParked, capacity);
            _isReserved = Resize(_isReserved, capacity);
        }

        /// <summary>
        /// Returns a new array of the given size holding the overlapping prefix of source: going
        /// from 6 to 12 keeps the first 6 flags and adds false ones, shrinking drops the tail, and
        /// a null source gives all false.
        /// </summary>
        private static bool[] Resize(bool[] source, int size)
        {
            bool[] destination = new bool[size];
            if (source != null)
            {
                for (int i = 0; i < source.Length && i < size; i++)
                {
                    destination[i] = source[i];
                }
            }

            return destination;
        }

        /// <summary>
        /// Returns the lowest unreserved index, or -1 when every slot is reserved or Capacity is 0;
        /// it does not reserve the slot itself.
        /// </summary>
        public int SelectAvailableSlotIndex()
        {
            for (int i = 0; i < _isReserved.Length; i++)
            {
                if (!_isReserved[i])
                {
                    return i;
                }
            }

            return -1;
        }

        public bool IsSlotReserved(int slotIndex)
        {
            if (slotIndex < 0) return false;
            if (slotIndex >= _isReserved.Length) return false;
            return _isReserved[slotIndex];
        }

        public bool IsCarParked(int slotIndex)
        {
            if (slotIndex < 0) return false;
            if (slotIndex >= _isCarParked.Length) return false;
            return _isCarParked[slotIndex];
        }

        public bool IsFree(int slotIndex)
        {
            if (slotIndex < 0) return false;
            if (slotIndex >= _isReserved.Length) return false;
            if (slotIndex >= _isCarParked.Length) return false;
            if (_isReserved[slotIndex]) return false;
            if (_isCarParked[slotIndex]) return false;
            return true;
        }

        public void ReserveSlot(int slotIndex)
        {
            // Out-of-range indexes are ignored silently, so an index past the current Capacity
            // records nothing here.
            if (slotIndex < 0) return;
            if (slotIndex >= _isReserved.Length) return;
            _isReserved[slotIndex] = true;
        }

        public void UseSlot(int slotIndex)
        {
            if (slotIndex < 0) return;
            if (slotIndex >= _isCarParked.Length) return;
            _isCarParked[slotIndex] = true;
        }

        public void FreeSlot(int slotIndex)
        {
            if (slotIndex < 0) return;
            if (slotIndex >= _isReserved.Length) return;
            if (slotIndex >= _isCarParked.Length) return;
            _isReserved[slotIndex] = false;
            _isCarParked[slotIndex] = false;
        }

        public Vector3[] GetRandomEnterPath()
        {
            // Unity's integer Random.Range excludes its upper bound, so the index falls in
            // 0..Length-1.
            int random = Random.Range(0, enterPathList.Length);

            return enterPathList[random].pointPath;
        }

        public Vector3[] GetExitPath()
        {
            return exitPath.pointPath;
        }

        #endregion
    }
}
