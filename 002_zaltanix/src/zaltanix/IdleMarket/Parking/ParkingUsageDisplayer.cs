/*
 * Shows how many parking slots look free as a "P n" label. It counts slots without a parked
 * vehicle on the surface lanes, plus the underground lane when one exists.
 */
using TMPro;
using UnityEngine;

namespace Zaltanix.IdleMarket.Parking
{
    using UI;

    public class ParkingUsageDisplayer : DisplayerBase<ParkingVisualModel>
    {
        [SerializeField] private TextMeshPro _label;
        public int Counter { get; private set; }

        protected override void ShowInternal(ParkingVisualModel element)
        {
        }

        public override void Refresh()
        {
            int availableSurface = model.VisuallyAvailableSurfaceSlots;

            if (model.UndergroundParking != null)
            {
                int availableUnderground = model.VisuallyAvailableUndergroundSlotsCount;

                availableSurface += availableUnderground;
            }

            // N0 adds group separators by current culture and shows no decimals.
            _label.text = "P " + availableSurface.ToString("N0");
        }
    }
}
