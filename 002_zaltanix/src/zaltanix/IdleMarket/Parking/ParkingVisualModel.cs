/*
 * Describes one parking prefab: inspector-wired spawn, entry, exit, VIP and on-foot path points,
 * security objects and the usage label. Initialize adds the lanes, queue slots and an optional
 * underground lane found among its children. Its count properties sum per-lane values, and a
 * missing underground lane counts as 0; reservation-based counts feed slot assignment and
 * parked-based ones feed the label. Initialize must run before any count, since Lanes and
 * QueueSlots stay null until then. An editor context-menu action wires each parking slot's in and
 * out paths from its child path controls.
 */
using Zaltanix.IdleMarket.Utils;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    public class ParkingVisualModel : MonoBehaviour
    {
        [TabGroup("Entry")] [DortanorInspectorLabel("车辆生成点")]
        public Transform CarSpawnPoint;

        [TabGroup("Entry")] [Header("车辆进入路径点")]
        public Transform[] EntryPath;

        [TabGroup("Exit")] [DortanorInspectorLabel("车辆销毁点")]
        public Transform CarDespawnPoint;

        [TabGroup("Exit")] [Header("车辆退出路径点")]
        public Transform[] ExitPath;

        [TabGroup("VIP")] public Transform VipPoint;
        [TabGroup("VIP")] public Transform VipClientPoint;

        [TabGroup("Others")] [DortanorInspectorLabel("显示当前剩余停车位")]
        public ParkingUsageDisplayer UsageDisplayer;

        [TabGroup("Others")] [DortanorInspectorLabel("监控")]
        public GameObject SecurityCameras;

        [TabGroup("Others")] [DortanorInspectorLabel("保安")]
        public GameObject SecurityGuards;

        [TabGroup("Others")]
        public GameObject ParkingCenter;

        [TabGroup("Bus"), Header("特殊交通工具离开路径父类")]
        public Transform[] OnFootExitPathContainers;

        /// <summary>
        /// Filled by Initialize from active children in hierarchy order; ParkingView assigns lane
        /// global indexes in this same order.
        /// </summary>
        public ParkingLane[] Lanes { get; private set; }
        public ParkingQueueSlot[] QueueSlots { get; private set; }
        /// <summary>
        /// The first ParkingUndergroundLane found among the children, or null when the prefab has
        /// none.
        /// </summary>
        public ParkingUndergroundLane UndergroundParking { get; private set; }

        /// <summary>
        /// Sums SlotsCount over all lanes; with lanes of 4 and 6 slots this is 10.
        /// </summary>
        public int TotalSurfaceSlots
        {
            get
            {
                int totalSlotsCount = 0;
                for (int i = 0; i < Lanes.Length; i++)
                {
                    totalSlotsCount += Lanes[i].SlotsCount;
                }

                return totalSlotsCount;
            }
        }

        public int AvailableSurfaceSlots
        {
            get
            {
                int totalSlotsCount = 0;
                for (int i = 0; i < Lanes.Length; i++)
                {
                    totalSlotsCount += Lanes[i].AvailableSlotsCount;
                }

                return totalSlotsCount;
            }
        }

        public int VisuallyAvailableSurfaceSlots
        {
            get
            {
                int totalSlotsCount = 0;
                for (int i = 0; i < Lanes.Length; i++)
                {
                    totalSlotsCount += Lanes[i].VisuallyAvailableSlotsCount;
                }

                return totalSlotsCount;
            }
        }

        public int TotalUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null) return 0;
                return UndergroundParking.TotalSlotsCount;
            }
        }

        public int AvailableUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null) return 0;
                return UndergroundParking.AvailableSlotsCount;
            }
        }

        public int VisuallyAvailableUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null) return 0;
                return UndergroundParking.VisuallyAvailableSlotsCount;
            }
        }

        public int UsedUndergroundSlotsCount
        {
            get
            {
                if (UndergroundParking == null) return 0;
                return UndergroundParking.UsedSlotsCount;
            }
        }

        public int QueueSlotsCount => QueueSlots.Length;

        public int AvailableQueueSlotsCount
        {
            get
            {
                int available = 0;

                for (int i = 0; i < QueueSlots.Length; i++)
                {
                    if (!QueueSlots[i].IsUsed)
                    {
                        available++;
                    }
                }

                return available;
            }
        }

        /// <summary>
        /// Uses the reservation-based counts; the label uses the visually available ones instead.
        /// </summary>
        public int TotalAvailableSlots => AvailableSurfaceSlots + AvailableUndergroundSlotsCount;

        public int TotalSlots => TotalSurfaceSlots + TotalUndergroundSlotsCount;

        private readonly float _curveAngle = 5f;
        private readonly float _curveDistance = 1f;

        public void Initialize()
        {
            Lanes = GetComponentsInChildren<ParkingLane>();
            QueueSlots = GetComponentsInChildren<ParkingQueueSlot>();
            UndergroundParking = GetComponentInChildren<ParkingUndergroundLane>();

            if (UndergroundParking != null)
            {
                // Sizes the underground flag arrays to the inspector Capacity; ParkingView resizes
                // them later from the employee count.
                UndergroundParking.Initialize();
            }

            for (int i = 0; i < QueueSlots.Length; i++)
            {
                // Queue slots are numbered 0..n-1 in hierarchy order, matching the indexes
                // ParkingView uses for them.
                QueueSlots[i].Index = i;
            }
        }

        void OnDrawGizmos()
        {
            GetComponentsInChildren<ParkingLane>();
        }

        [ContextMenu("设置停机坪路径")]
        public void SetParkPath()
        {
            // Editor wiring step: child WalkPathControls are taken in hierarchy order.
            ParkingSlot[] parks = GetComponentsInChildren<ParkingSlot>();

            for (int i = 0; i < parks.Length; i++)
            {
                var walkpaths = parks[i].GetComponentsInChildren<WalkPathControl>();

                // No child path: the slot is logged and left untouched.
                if (walkpaths.Length == 0)
                {
                    DortanorLog.Log("没有设置路径", parks[i].transform.parent.name, parks[i].name);
                    continue;
                }

                // Exactly two paths: the first becomes inPath and the second outPath.
                if (walkpaths.Length == 2)
                {
                    if (walkpaths[0] != null)
                        parks[i].inPath = walkpaths[0];
                    if (walkpaths[1] != null)
                        parks[i].outPath = walkpaths[1];
                }
                else
                {
                    // One path sets only inPath, and three or more assign nothing; both cases log
                    // the missing exit path.
                    if (walkpaths.Length == 1 && walkpaths[0] != null)
                    {
                        parks[i].inPath = walkpaths[0];
                    }
                    DortanorLog.Log("没有设置离开路径", parks[i].transform.parent.name, parks[i].name);
                }
            }
        }
    }
}
