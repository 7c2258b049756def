/*
 * Plain data record for one customer, shared by reference between its controller, its view and
 * every state object, which read and write its fields directly. The car accessors derive parking
 * details from the linked car and fall back to fixed values when the person has none.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Toilets;
using UnityEngine;

namespace Zaltanix.IdleMarket.People {
	public class PeopleModel {
		/// <summary>
		/// Each value is a key in PeopleController's state dictionary and must have a state object
		/// registered there.
		/// </summary>
		public enum eStatus {
			PARKING ,
			WAITING ,
			WAY_TO_SHOP_QUEUE ,
			WAY_TO_EMPLOYEE ,
			WAY_TO_CHECKOUT ,
			CHECKOUT ,
			WAY_TO_PARKING ,
			EXIT ,
			EXIT_BRIDGE ,
			VIP_PATH ,
			WAY_TO_BUY_TICKETS ,
			BUYING_TICKETS ,
			WAY_TO_WC,
			WAITING_WC,
			
			NONE
		}

		public enum RewardType {
			None,
			Money,			
			Gems,
			MoneyFromMissingGems
		}

		public int id;
		public eStatus status;

		public double accumulatedCash;
		public float extraTimeForNextWaitInZone;

		public RewardType reward;
		public bool isVIP;
		public int rewardVIPGems;
		public float rewardVIPMoneyMultiplier;

		/// <summary>
		/// Bit mask of visited zones, tested with AND in HasVisited and updated with XOR in
		/// MarkHasVisited.
		/// </summary>
		public int visitedZonesORed;
		public int totalVisitedZones;

		internal EmployeeController targetEmployee;
		internal WCController targetWc;
		/// <summary>
		/// Destination that the state objects pass to the view through MoveToTargetPosition; it is
		/// overwritten by nearly every status change.
		/// </summary>
		internal Vector3 targetPosition;
		internal GeneratorControllerBase targetZone;

		public CheckoutController checkoutController;

		public CarController car;
		public bool walkingOut;
		public bool hasArrivedToZone;
		public bool targetReached;

		/// <summary>
		/// -2 marks a person without a car, for example one who came by bus or from the tutorial.
		/// </summary>
		public int parkingSlot => car == null ? -2 : car.Model.parkingSlotIndex;

		public bool IsCarParkedUnderground =>
			car == null ? false : car.Model.IsParkingSlotUnderground;

		public bool HasCarParkingSlotAssigned => car == null ? false : car.Model.HasParkingSlot;
	}
}
