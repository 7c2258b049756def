using System;

using UnityEngine;
using Zenject;

using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;

namespace Zaltanix.IdleMarket.Cars
{
	/// <summary>
	/// The car seen by its controller. It decides where the car parks: a free surface slot, else an
	/// underground slot, else a queue slot, else it drives by. Its moves are done by the
	/// CarMovementView.
	/// </summary>
	public class CarView : MonoBehaviour
	{
		[SerializeField] protected CarMovementView	_car;
		[SerializeField] private GameObject			_visualObject;

		[Inject] protected MarketSystem _marketSystem;

		public Action<CarView>	OnClicked;
		public Action			OnParkInSlotFinished;
		public Action			OnParkOutOfSlotFinised;

		/// <summary>
		/// Set once the car has left the parking or finished driving by.
		/// </summary>
		public bool hasArrivedToZone;

		/// <summary>
		/// True from EnterParking until the car is parked or has driven by.
		/// </summary>
		protected bool goingToParking;

		private CarModel _model;

		public string		Id			=> _model.id.ToString();
		public GameObject	VisualObject=> _visualObject;
		public bool			IsPlane		=> _car.isPlane;
		public int			PlaneType	=> _car.planeType;
		/// <summary>
		/// Parked on the surface or underground; cars in the queue are not parked.
		/// </summary>
		public bool			IsCarParked	=> _model.IsParked;

		protected ParkingController ParkingController => _marketSystem.parkingController;

		public void Initialize(CarModel model)
		{
			_model = model;
			hasArrivedToZone = false;
			goingToParking = false;
			_car.Initialize(this, model);
			_car.OnClicked = OnCarClicked;
		}

		public void SpawnCar()
		{
			hasArrivedToZone = false;
			_visualObject.SetActive(true);
		}

		/// <summary>
		/// Also called again for a car waiting in the queue, which then moves from its queue slot
		/// into a free slot, or closer to the front when none is free.
		/// </summary>
		public virtual bool EnterParking()
		{
			goingToParking = true;
			bool isInQueue = _car.IsWaitingToEnterParking;

			ParkingSlot slot = ParkingController.GetRandomAvailableParkingSlot();
			if (slot != null)
			{
				_model.parkingSlotIndex = slot.GlobalIndex;
				if (isInQueue) _car.GoToParkingSlotFromQueue(slot, _model.QueueSlotIndex, OnParkingSlotReached);
				else _car.GoToParkingSlot(slot, OnParkingSlotReached);
				return true;
			}

			if (ParkingController.HasAvailableUndergroundParkingSlot)
			{
				int undergroundSlotIndex = ParkingController.GetRandomAvailableUndergroundParkingSlot();
				_model.parkingSlotIndex = CarModel.PARKING_SLOT_UNDERGROUND;
				_model.undergroundParkingSlotIndex = undergroundSlotIndex;
				ParkingController.OnCarStartsGoingToUndergroundSlot(undergroundSlotIndex);
				if (isInQueue) _car.GoToUndergroundParkingFromQueue(_model.QueueSlotIndex, OnParkingSlotReached);
				else _car.GoToUndergroundParking(OnParkingSlotReached);
				return true;
			}

			if (isInQueue)
			{
				_car.TryAdvanceInQueue();
				return true;
			}

			int queueSlotIndex = ParkingController.GetAvailableQueueSlotIndex();
			if (queueSlotIndex >= 0)
			{
				_car.GoToParkingQueueSlot(queueSlotIndex);
				return true;
			}

			_car.DriveBy(OnDriveByFinished);
			return false;
		}

		/// <summary>
		/// The slot is given up as the car starts to leave, so an underground car shows again
		/// before it drives out.
		/// </summary>
		public virtual void ExitParking()
		{
			hasArrivedToZone = false;
			OnParkOutOfSlotFinised?.Invoke();

			if (_model.IsParkingSlotUnderground) _car.LeaveParkingFromUndergroundParking(OnLeaveParkingFinished);
			else _car.LeaveParking(OnLeaveParkingFinished);
		}

		/// <summary>
		/// Jumps the current move to its end and runs the same callback as the normal finish. A
		/// parked car is placed in its slot again, as after a parking prefab swap.
		/// </summary>
		public virtual void ForcePark()
		{
			switch (_car.TravelPhase)
			{
				case CarMovementView.Phase.TravelingToParking:
				case CarMovementView.Phase.ParkingIn:
				case CarMovementView.Phase.Parked:
					_car.PlaceParkedInSlot(ParkingController.GetSlot(_model.parkingSlotIndex));
					OnParkingSlotReached();
					break;

				case CarMovementView.Phase.TravelingToUndergroundParking:
					_car.ParkUndergroundInstantly();
					OnParkingSlotReached();
					break;

				case CarMovementView.Phase.TravelingToParkingQueue:
				case CarMovementView.Phase.WaitingOnParkingQueue:
					_car.PlaceWaitingInQueue(_model.QueueSlotIndex);
					break;

				case CarMovementView.Phase.DrivingBy:
					_car.FinishCurrentTravelInstantly();
					_car.PlaceOutsideParking();
					OnDriveByFinished();
					break;

				case CarMovementView.Phase.TravelingOutOfParking:
					_car.FinishCurrentTravelInstantly();
					_car.PlaceOutsideParking();
					OnLeaveParkingFinished();
					break;

				case CarMovementView.Phase.ParkingOut:
					_car.PlaceOutsideParking();
					OnLeaveParkingFinished();
					break;
			}
		}

		public bool IsParkingFinished()
		{
			return !goingToParking;
		}

		public void SetVisuals(CarMovementView.VisualSetup visualSetup)
		{
			_car.SetVisuals(visualSetup);
		}

		public void SetVisuals(Mesh visual)
		{
			_car.SetVisuals(visual);
		}

		public void RandomizeVisuals()
		{
			_car.RandomizeVisuals();
		}

		public void Dispose()
		{
			_car.Dispose();
			goingToParking = false;
		}

		protected void OnLeaveParkingFinished()
		{
			hasArrivedToZone = true;
		}

		private void OnParkingSlotReached()
		{
			goingToParking = false;
			OnParkInSlotFinished?.Invoke();
		}

		private void OnDriveByFinished()
		{
			goingToParking = false;
			hasArrivedToZone = true;
		}

		private void OnCarClicked()
		{
			OnClicked?.Invoke(this);
		}
	}
}
