using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    /// <summary>
    /// One surface parking space with the car paths into and out of it. GlobalIndex is given by
    /// the lane on each prefab load; the reservation is set and cleared by the lane.
    /// </summary>
    public class ParkingSlot : MonoBehaviour
    {
        public WalkPathControl inPath;
        public WalkPathControl outPath;

        public int GlobalIndex { get; set; }
        public bool IsReserved { get; set; }
    }
}
