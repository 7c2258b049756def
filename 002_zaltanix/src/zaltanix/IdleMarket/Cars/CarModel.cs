using System.Collections.Generic;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Parking;

namespace Zaltanix.IdleMarket.Cars
{
	/// <summary>
	/// Parking slot index is -1 for underground, -2 for none, otherwise a surface slot.
	/// </summary>
	public class CarModel
	{
		public int id;
		public bool isVIP = false;
		public bool IsParkingSlotUnderground => this.parkingSlotIndex == PARKING_SLOT_UNDERGROUND;
		public bool HasParkingSlot => parkingSlotIndex != NO_PARKING_SLOT_INDEX;
		public CarView Owner { get; set; }
		public string Id => "Car_" + id;
		public List<PeopleController> peopleInside = new List<PeopleController>();
		public int parkingSlotIndex = NO_PARKING_SLOT_INDEX;
		public int returnedPeopleCount = 0;
		public int undergroundParkingSlotIndex = -2;
		public const int PARKING_SLOT_UNDERGROUND = -1;
		public const int NO_PARKING_SLOT_INDEX = -2;
		public const int PARKING_BUS_STOP = 1000;

		public CarModel(int id) {
			this.id = id;
		}

		public bool IsParked => TravelPhase == CarMovementView.Phase.Parked ||
		                        TravelPhase == CarMovementView.Phase.ParkedUnderground;

		// representacion logica de si esta mirando hacia la izquierda o derecha para el gameplay.
		public bool IsParkedFacingRight { get; set; }
		public bool IsParkedFacingLeft { get; set; }


		public ParkingSlot UsedSlot { get; set; }

		// Status. Which is the current status of the car.
		public CarMovementView.Phase TravelPhase { get; set; }

		public int QueueSlotIndex { set; get; } // Index of the car at the queue used for position checks

	}
}
