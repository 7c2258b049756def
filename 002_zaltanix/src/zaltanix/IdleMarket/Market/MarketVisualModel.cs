using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.Utils;
using UnityEngine;

namespace Zaltanix.IdleMarket.Market
{
    /// <summary>
    /// The points and zones of one island prefab, read by MarketView. Zone transforms are set as a
    /// list in the inspector and looked up by zone id after Init.
    /// </summary>
    public class MarketVisualModel : MonoBehaviour
    {
        [Serializable]
        public class ZoneTransform
        {
            public string zone;
            public Transform transform;
        }

        public Transform generalManager;
        public WorldNotificationAlert managerNotification;
        public Transform vipSpawnPoint;
        public Transform busBoosterPoint;
        public Transform[] busOnFootEntryPath;
        public Transform[] busOnFootExitPath;
        public MoneyVanView[] vanViews = new MoneyVanView[0];
        public Transform exit;
        public Transform angryExit;
        public BoxCollider waitZone;
        public BoxCollider[] waitingZones;
        public BoxCollider checkoutWaitZone;
        public Transform[] pointsVIPGems;
        public Transform[] pointsVIPShops;
        public GameObject door;
        public GameObject goldDoor;

        [SerializeField] private List<ZoneTransform> _zones = new List<ZoneTransform>();

        public Dictionary<string, Transform> zone2Transform = new Dictionary<string, Transform>();

        public void Init()
        {
            zone2Transform.Clear();
            foreach (ZoneTransform zone in _zones)
            {
                zone2Transform[zone.zone] = zone.transform;
            }

            if (managerNotification != null)
            {
                managerNotification.Initialize();
            }
        }

        /// <summary>
        /// Shows the gold door instead of the plain one once it is owned. Without updateDoor the
        /// doors stay as they are.
        /// </summary>
        public void RefreshEntrance(bool hasGoldDoor, bool updateDoor)
        {
            if (!updateDoor)
            {
                return;
            }
            if (door != null)
            {
                door.SetActive(!hasGoldDoor);
            }
            if (goldDoor != null)
            {
                goldDoor.SetActive(hasGoldDoor);
            }
        }

        /// <summary>
        /// The checkouts this island has room for: its SECURITY zones.
        /// </summary>
        public int GetMaxCashiers()
        {
            int count = 0;
            foreach (string zone in zone2Transform.Keys)
            {
                if (zone.StartsWith("SECURITY"))
                {
                    count++;
                }
            }
            return count;
        }
    }
}
