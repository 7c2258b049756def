/*
 * Refresh reads the market model, MarketSystem counters and the parking controller, then writes
 * profit rates, visitor rate, ride capacity, the checkout queue total and free parking places to
 * labels. It also colours the cashier and parking backgrounds normal, warning or critical. The
 * Calculate helpers each rescan model.zones, filtering either built shop zones or built checkout
 * zones. Nothing is cached between calls, so each Refresh shows the state at the time it is
 * called.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerStatsSummary : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _rideProfitLabel;
        [SerializeField]
        private TextMeshProUGUI _entryProfitLabel;
        [SerializeField]
        private TextMeshProUGUI _parkingProfitLabel;
        [SerializeField]
        private TextMeshProUGUI _visitorsRateLabel;
        [SerializeField]
        private TextMeshProUGUI _rideCapacityLabel;
        [SerializeField]
        private Image _rideCapacityBackground;
        [SerializeField]
        private TextMeshProUGUI _cashierWaitTimeLabel;
        [SerializeField]
        private Image _cashierWaitTimeBackground;
        [SerializeField]
        private TextMeshProUGUI _freeParkingPlacesLabel;
        [SerializeField]
        private Image _freeParkingPlacesBackground;
        [SerializeField, Header("Resources")]
        private Color _normalBackground;
        [SerializeField]
        private Color _warningBackground;
        [SerializeField]
        private Color _criticalBackground;

        [Inject]
        protected MarketSystem MarketSystem { get; private set; }

        [Inject]
        protected CheckoutSystem CheckoutSystem { get; private set; }
		
		[Inject] 
		protected UISystem uiSystem { get; private set; }

        public void Refresh()
        {
            var rideProfits = MarketSystem.GetModel().CalculateRidesProfits();
            var entryProfits = MarketSystem.GetModel().CalculateEntryProfits();
            var parkingProfits = MarketSystem.GetModel().CalculateParkingProfits();
            var clientsPurchasing = CalculateClientsPurchasing();
            var rideCapacity = CalculateRideCapacity(); //游戏实际承载能力
            var clientsAttendedByMinute = CalculateClientsAttendedByMinute();
            var parkingUsage = CalculateParkingUsage();
            var cashierQueueLength = CalculateCashierQueueLength();
            var cashierWaitTime = CalculateWaitTimeInCashier();
            var parkingFreePlaces = CalculateParkingFreePlaces();

            _entryProfitLabel.text = clientsPurchasing.ToString();
			// Localized per-minute template from the COMMON table, used as a format string with
			// one placeholder for each rate below.
			string key = Language.Get("CM_PER_MIN", "COMMON");
            _rideProfitLabel.text = string.Format(key, rideProfits.ToShortUnitWithUnits());
            var parkingPriceString = string.Format(key, parkingProfits.ToShortUnitWithUnits());
            var visitorsRateString = string.Format(key, clientsAttendedByMinute.ToDotSeparated("N0"));

            _parkingProfitLabel.text = parkingPriceString;
            _entryProfitLabel.text = string.Format(key, entryProfits.ToShortUnitWithUnits());
            _visitorsRateLabel.text = visitorsRateString;

            // Average queue length per built shop divided by the summed client capacity of those
            // shops.
            var capacityUsageRate = CalculateRideQueueLengthAverage() / rideCapacity;

                _rideCapacityBackground.color = _warningBackground;

            // N0 rounds the capacity to a whole number with group separators.
            _rideCapacityLabel.text = rideCapacity.ToString("N0");

            // The format "{0:0.##}" drops trailing zeros, so the whole-number queue total prints
            // without decimals, for example "7".
            _cashierWaitTimeLabel.text = string.Format("{0:0.##}", cashierWaitTime);

            var cashierAmount = CalculateCashierAmount();

            // Grades checkout load by people queued per built checkout: up to 3 is normal, up to 8
            // is warning, above 8 is critical. For example, 10 people across 2 checkouts gives 5,
            // which is warning. With no built checkout the ratio is infinite or NaN, both tests
            // fail, and the background turns critical.
            if ((cashierWaitTime / cashierAmount) <= 3f)
            {
                _cashierWaitTimeBackground.color = _normalBackground;
            }
            
            else if (cashierWaitTime / cashierAmount <= 8f)
            {
                _cashierWaitTimeBackground.color = _warningBackground;
            }
            else
            {
                _cashierWaitTimeBackground.color = _criticalBackground;
            }

            _freeParkingPlacesLabel.text = parkingFreePlaces.ToString();

            // Occupancy thresholds: below 0.75 is normal, below 0.85 is warning (for example 0.8),
            // anything higher is critical.
            if (parkingUsage < 0.75f)
            {
                _freeParkingPlacesBackground.color = _normalBackground;
            }
            else if (parkingUsage < 0.85f)
            {
                _freeParkingPlacesBackground.color = _warningBackground;
            }
            else
            {
                _freeParkingPlacesBackground.color = _criticalBackground;
            }
        }

        /// <summary>
        /// Sums GetClientsCapacity over built shop zones whose controller, looked up by id, is a
        /// GeneratorController; other zones add nothing, and no qualifying zones gives 0.
        /// </summary>
        private double CalculateRideCapacity() //计算游戏真实的承载能力
        {
            var model = MarketSystem.GetModel();
            double actualCapacity = 0;
            foreach (var zone in model.zones.Values)
            {
                if (zone.isShop && zone.IsBuilt)
                {
					var cont = MarketSystem.FindController(zone.id) as GeneratorController;
					if(cont != null)
		               	actualCapacity += cont.GetClientsCapacity();
                }
            }
            return actualCapacity;
        }
		
		//顾客购买游戏数量
		private int CalculateClientsPurchasing()
        {
            return MarketSystem.PeoplePurchasingInMarketCount;
        }

        private float CalculateClientsAttendedByMinute()
        {
            return (float)MarketSystem.parkingController.GetHumansMeanAmount();
        }

        private float CalculateParkingUsage()
        {
            return MarketSystem.parkingController.OccupancyRate;
        }

        private int CalculateParkingFreePlaces()
        {
            return MarketSystem.parkingController.AvailableSlotsCount;
        }

        //计算队列长度
        private float CalculateRideQueueLengthAverage()
        {
            // Mean queue length across built shops: queues of 3 and 5 give 4; with no built shop,
            // the float division 0/0 gives NaN.
            var model = MarketSystem.GetModel();
            int lengthSum = 0;
            int zoneTotalAmount = 0;

            foreach (var zone in model.zones.Values)
            {
                if (zone.isShop && zone.IsBuilt)
                {
                    var queueLength = zone.peopleQueue.Count;
                    lengthSum = lengthSum + queueLength;
                    zoneTotalAmount = zoneTotalAmount + 1;
                }
            }

            float averageLength = (float) lengthSum / zoneTotalAmount;

            return averageLength;
        }
        private float CalculateCashierQueueLength()
        {
            // Same averaging as the shop version, applied to queueCheckout over built checkout
            // zones.
            var model = MarketSystem.GetModel();
            int lengthSum = 0;
            int zoneTotalAmount = 0;

            foreach (var zone in model.zones.Values)
            {
                if (zone.isCheckout && zone.IsBuilt)
                {
                    var queueLength = zone.queueCheckout.Count;
                    lengthSum += queueLength;
                    zoneTotalAmount++;
                }
            }

            float averageLength = (float) lengthSum / zoneTotalAmount;

            return averageLength;
        }
        private float CalculateWaitTimeInCashier()
        {
            // Returns the number of people across all built checkout queues as a float; Refresh
            // divides it by the checkout count.
            var model = MarketSystem.GetModel();
            int lengthSum = 0;

            foreach (var zone in model.zones.Values)
            {
                if (zone.isCheckout && zone.IsBuilt)
                {
                    var queueLength = zone.queueCheckout.Count;
                    lengthSum = lengthSum + queueLength;
                }
            }

            float totalWaitTime = lengthSum;
            return totalWaitTime;
        }

        private int CalculateCashierAmount()
        {
            // Counts built checkout zones; Refresh uses the count as the divisor when grading
            // checkout load.
            var model = MarketSystem.GetModel();
            int amount = 0;
            foreach (var zone in model.zones.Values)
            {
                if (zone.isCheckout && zone.IsBuilt)
                {
                    amount = amount + 1;
                }
            }

            return amount;
        }
    }
}
