/*
 * Runs one car through a parking round trip as a state machine polled by Tick. StartParking spawns
 * the view and records whether it found parking. Once parking ends, the car either releases its
 * passengers one at a time through a coroutine on the market system, or deletes itself and its
 * passengers. Passengers report back through OnePeopleReturned, and ExitParking then drives the
 * car out until it is deleted. View callbacks wired in the constructor report slot arrival and
 * departure to the parking controller, and Dispose stops the coroutine and returns the view to the
 * pool.
 */
using System;
using System.Collections;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Cars {
	public class CarController {
		[Inject(Id = "gameplay")] private GameObjectPool _gameplayerObjectPool;
		[Inject] private CarSystem _carSystem;       
		[Inject] private PeopleSystem _peopleSystem;
		[Inject] private MarketSystem _marketSystem;

		[Inject]
		protected IMessageBus MessageBus { get; private set; }

		public CarModel Model { get; private set; }
		public CarView View { get; private set; }

		protected eStatus Status;

		public bool IsCarParked => View.IsCarParked;


		/// <summary>
		/// Initialize receives the model before the callbacks are attached. The view's click and
		/// park-in/park-out events then route back into this controller.
		/// </summary>
		public CarController(CarModel model, CarView view) {
			Model = model;
			View = view;

			Status = eStatus.NONE;

			View.Initialize(Model);
			View.OnClicked = OnClickedEvent;
			View.OnParkInSlotFinished = OnParkInSlotFinished;
			View.OnParkOutOfSlotFinised = OnParkOutOfSlotFinished;
		}

		public void AssociateWithParkingSlot(int parkingSlotIndex) {
			Model.parkingSlotIndex = parkingSlotIndex;
		}

		/// <summary>
		/// Sets the index to -2, so HasParkingSlot and IsParkingSlotUnderground (-1) both read
		/// false afterwards.
		/// </summary>
		public void BreakParkingSlotAssociation() {
			Model.parkingSlotIndex = CarModel.NO_PARKING_SLOT_INDEX;
		}

		public void StartParking() {
			Status = eStatus.GOING_TO_PARKING;
			View.SpawnCar();
			// The result of EnterParking is kept in hasParking. StateGoingToParking uses it to
			// choose between releasing passengers and deleting everything.
			hasParking = View.EnterParking();
		}

		public void Dispose() {
			// Stops the passenger coroutine first, so it does not resume on a disposed car.
			// SpawnPeople also exits on its own once Model is null.
			if (coroutine != null) {
				_marketSystem.StopCoroutine(coroutine);
			}

			View.Dispose();
			_gameplayerObjectPool.unloadObject(View.gameObject);

			View = null;
			Model = null;
		}

		public void ForcePark() {
			View.ForcePark();
		}

		/// <summary>
		/// Skips the animation and the staggered coroutine. Every passenger is enabled at the slot
		/// at once, and Tick then idles until ExitParking is called.
		/// </summary>
		public void ForceParked() {
			View.ForcePark();
			Status = eStatus.WAITING_TO_RETURN_PEOPLE;

			foreach (PeopleController person in Model.peopleInside) {
				person.EnablePerson(Model.parkingSlotIndex, this);
			}
		}

		/// <summary>
		/// Only the GOING_TO_PARKING and EXITTING states poll the view. NONE and
		/// WAITING_TO_RETURN_PEOPLE do nothing here, and deltaTime is not used.
		/// </summary>
		public void Tick(float deltaTime) {
			switch (Status) {
				case eStatus.GOING_TO_PARKING:
					StateGoingToParking();
					break;
				case eStatus.EXITTING:
					StateExitting();
					break;
			}
		}

		protected virtual void StateExitting() {
			if (View.hasArrivedToZone) {
				_carSystem.DeleteCar(Model.id);
				// Resetting to NONE stops later ticks from deleting the same car again.
				Status = eStatus.NONE;
			}
		}

		protected virtual void StateGoingToParking() {
			if (View.IsParkingFinished()) {
				if (hasParking) {
					// The status changes before the coroutine starts, so the next Tick no longer
					// re-enters this branch.
					Status = eStatus.WAITING_TO_RETURN_PEOPLE;
					coroutine = _marketSystem.StartCoroutine(SpawnPeople());
				}
				else {
					PrepareDeleteCarAndPeople();
				}
			}
		}

		private IEnumerator SpawnPeople() {
			foreach (PeopleController people in Model.peopleInside) {
				// Waits a random 0.2 to 0.8 seconds before each passenger steps out, so the exits
				// are staggered.
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.8f));

				if (people == null || Model == null) {
					yield break;
				}

				people.StartFromCar(Model.parkingSlotIndex, this);
				MessageBus.Notify<PeopleSpawnedFromCarEvent>(new PeopleSpawnedFromCarEvent(people, this));
			}

			// This runs only after every passenger has been released without an early break.
			SetOnlyReturnToCarFirstPeople();
		}

		/// <summary>
		/// Only the first passenger keeps a link to the car. The others get SetCarNull and are
		/// dropped from the list, so a single return is enough for OnePeopleReturned to trigger the
		/// exit.
		/// </summary>
		private void SetOnlyReturnToCarFirstPeople() {
			if (Model != null && Model.peopleInside != null) {
				for (int i = 1; i < Model.peopleInside.Count; i++) {
					Model.peopleInside[i].SetCarNull();
				}
			
				Model.peopleInside.RemoveRange(1, Model.peopleInside.Count - 1);
			}
		}


		/// <summary>
		/// Used when EnterParking found no parking. Null entries in the passenger list are skipped.
		/// </summary>
		private void PrepareDeleteCarAndPeople() {
			_carSystem.DeleteCar(Model.id);
			foreach(PeopleController person in Model.peopleInside) {
				if (person != null) {
					_peopleSystem.DeletePeople(person.GetId());
				}
			}
		}

		public void AddPeople(PeopleController newPeople) {
			Model.peopleInside.Add(newPeople);
		}

		/// <summary>
		/// For example, once the list is trimmed to one passenger, the first return makes the count
		/// 1 &gt;= 1 and the car leaves.
		/// </summary>
		public void OnePeopleReturned() {
			Model.returnedPeopleCount++;
			if (Model.returnedPeopleCount >= Model.peopleInside.Count) {
				ExitParking();
			}
		}

		public void ExitParking() {
			Status = eStatus.EXITTING;
			View.ExitParking();
		}

		/// <summary>
		/// Does nothing here; subclasses can override it to react to taps.
		/// </summary>
		protected virtual void OnClickedEvent(CarView clickedCarView) {
		}

		private void OnParkInSlotFinished() {
			// For an underground slot, the parking controller gets the underground index and the
			// car's visual object is hidden. For a surface slot, it gets the whole model.
			if (Model.IsParkingSlotUnderground) {
				_marketSystem.parkingController.OnCarEntersUndergroundParking(Model.undergroundParkingSlotIndex);
				View.VisualObject.SetActive(false);
			} else {
				_marketSystem.parkingController.OnCarParkInSurfaceSlotFinished(Model);
			}
		}

		private void OnParkOutOfSlotFinished() {
			// This mirrors OnParkInSlotFinished: leaving an underground slot makes the visual
			// object visible again.
			if (Model.IsParkingSlotUnderground) {
				_marketSystem.parkingController.OnCarLeavesUndergroundParking(Model.undergroundParkingSlotIndex);
				View.VisualObject.SetActive(true);
			} else {
				_marketSystem.parkingController.OnCarStartsParkingOutOfSurfaceSlot(Model);
			}
		}

		protected enum eStatus {
			NONE, 
			GOING_TO_PARKING,
			WAITING_TO_RETURN_PEOPLE,
			EXITTING
		}

		private bool hasParking;
		private Coroutine coroutine;

		/// <summary>
		/// A Zenject factory built from a model and a view. Creating controllers through it lets
		/// the container fill the injected fields.
		/// </summary>
		public class Factory : Factory<CarModel, CarView, CarController> {
		}
	}
}
