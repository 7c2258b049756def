/*
 * Drives one market customer through a state machine in which each PeopleModel.eStatus value maps
 * to a PeopleStateBase object built in Initialize. EnterStatus swaps the active state by calling
 * Exit on the old one and Enter on the new one. The market, employee, checkout and generator code
 * call the public methods here, which write targets into the shared PeopleModel before switching
 * status. The state objects then read those targets and move the PeopleView. Initialize must run
 * before any status change, and while a cabin exit is in progress all status changes are ignored
 * until its completion callback runs.
 */
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.VIP;
using UnityEngine;

namespace Zaltanix.IdleMarket.People {
	public class PeopleController {
		/// <summary>
		/// Zenject factory that builds a controller from a model and view pair; the other
		/// constructor arguments come from the container.
		/// </summary>
		public class Factory : Zenject.Factory<PeopleModel, PeopleView, PeopleController> {
		}

		private MarketSystem _marketSystem;

		private PeopleModel _model;
		private PeopleView _view;
		private PeopleSystem _peopleSystem;
		private VIPSystem _vipSystem;

		/// <summary>
		/// One reusable state object per status, filled in Initialize and never changed afterwards.
		/// </summary>
		private Dictionary<PeopleModel.eStatus, PeopleStateBase> _states;
		/// <summary>
		/// Active state object; it stays null until the first EnterStatus, so Tick does nothing
		/// before then.
		/// </summary>
		private PeopleStateBase _lastStatus;

		public Vector3 WorldPosition {
			get { return _view.VisualWorldPosition; }
		}

		public GameObject VisualObject {
			get { return _view.VisualObject; }
		}

		/// <summary>
		/// True for statuses inside the shopping flow, from the waiting zone through checkout,
		/// tickets and the WC queue, and false while arriving, leaving, on the VIP path or idle.
		/// </summary>
		public bool IsPurchasingInMarket {
			get {
				switch (_model.status) {
					case PeopleModel.eStatus.PARKING:
					case PeopleModel.eStatus.WAY_TO_PARKING:
					case PeopleModel.eStatus.EXIT:
					case PeopleModel.eStatus.EXIT_BRIDGE:
					case PeopleModel.eStatus.VIP_PATH:
					case PeopleModel.eStatus.WAY_TO_WC:
					case PeopleModel.eStatus.NONE:
						return false;
					case PeopleModel.eStatus.WAITING:
					case PeopleModel.eStatus.WAY_TO_SHOP_QUEUE:
					case PeopleModel.eStatus.WAY_TO_EMPLOYEE:
					case PeopleModel.eStatus.WAY_TO_CHECKOUT:
					case PeopleModel.eStatus.CHECKOUT:
					case PeopleModel.eStatus.WAY_TO_BUY_TICKETS:
					case PeopleModel.eStatus.BUYING_TICKETS:
					case PeopleModel.eStatus.WAITING_WC:
						return true;
				}

				// Every named status is listed above, so this is reached only for an enum value
				// outside the declared members, such as an integer cast.
				Debug.LogError(
					"IsPurchasingInMarket not defined for the status " + _model.status
				);
				return false;
			}
		}

		public PeopleView GetPeopleView() {
			return _view;
		}

		public PeopleController(
			MarketSystem marketSystem,
			PeopleModel model,
			PeopleView view,
			PeopleSystem peopleSystem,
			VIPSystem vipSystem
		) {
			_marketSystem = marketSystem;
			_model = model;
			_view = view;
			_peopleSystem = peopleSystem;
			_vipSystem = vipSystem;
		}

		/// <summary>
		/// Every status that EnterStatus can be given needs an entry here.
		/// </summary>
		public void Initialize() {
			// All fifteen statuses are registered here, so the dictionary lookup in EnterStatus
			// cannot miss; Dictionary.Add throws if a status is added twice.
			_states = new Dictionary<PeopleModel.eStatus, PeopleStateBase>();
			_states.Add(PeopleModel.eStatus.WAITING,new PeopleStateWaiting(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.WAY_TO_SHOP_QUEUE,new PeopleStateWayToShop(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.WAY_TO_BUY_TICKETS,new PeopleStateWayToBuyTickets(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.BUYING_TICKETS,new PeopleStateBuyingTickets(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.WAY_TO_EMPLOYEE,new PeopleStateWayToEmployee(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.WAY_TO_WC,new PeopleStateWayToWc(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.WAY_TO_CHECKOUT,new PeopleStateWayToCheckout(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.CHECKOUT,new PeopleStateCheckout(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.WAY_TO_PARKING,new PeopleStateWayToParking(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.EXIT,new PeopleStateExit(_model, _view, _marketSystem, _peopleSystem));
			_states.Add(PeopleModel.eStatus.EXIT_BRIDGE,new PeopleStateExitBridge(_model, _view, _marketSystem, _peopleSystem));
			_states.Add(PeopleModel.eStatus.NONE,new PeopleStateBase(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.PARKING,new PeopleStateParking(_model, _view, _marketSystem));
			_states.Add(PeopleModel.eStatus.VIP_PATH,new PeopleStateMoveVIP(_model, _view, _marketSystem, _vipSystem));
			_states.Add(PeopleModel.eStatus.WAITING_WC,new PeopleStateWaitingWC(_model, _view, _marketSystem));
			
			// The view is initialized after the states are built, and it receives the same model
			// instance that the states share.
			_view.Initialize(_model);
		}

		/// <summary>
		/// Lengthens the next waiting-zone stay: PeopleStateWaiting adds this to the configured
		/// maximum, and its Exit resets it to zero.
		/// </summary>
		public void SetExtraTimeInWaitingZone(float extraTimeInWaitingZone) {
			_model.extraTimeForNextWaitInZone = extraTimeInWaitingZone;
		}
		
		/// <summary>
		/// Links the person to its car and has the car claim the parking slot before the visual is
		/// spawned, so parkingSlot on the model reflects the new slot.
		/// </summary>
		public void EnablePerson(int parkingSlotIndex, CarController car) {
			_model.car = car;
			car.AssociateWithParkingSlot(parkingSlotIndex);
			_view.SpawnPerson();
		}

		/// <summary>
		/// The person enters the market only when the walk to the sidewalk finishes, through the
		/// view callback.
		/// </summary>
		public void StartFromCar(int parkingSlotIndex, CarController car) {
			EnablePerson(parkingSlotIndex, car);
			_view.GoToMarketSidewalk(() => _marketSystem.EnterToMarket(_model.id));
		}
		
		/// <summary>
		/// Car is cleared, so a later ExitMarket picks EXIT_BRIDGE; the market is entered at once
		/// without any walk.
		/// </summary>
		public void StartFromTutorial(Vector3 point) {
			_model.car = null;
			_view.SpawnAt(point);
			_marketSystem.EnterToMarket(_model.id);
		}

		public void SetCarNull() {
			_model.car = null;
		}

		/// <summary>
		/// Without a car this person also leaves by EXIT_BRIDGE, and it enters the market once the
		/// bus-to-market walk completes.
		/// </summary>
		public void StartFromBus(Vector3 point) {
			SetCarNull();
			_view.SpawnAt(point);
			_view.GoFromBusToMarket(() => _marketSystem.EnterToMarket(_model.id));
		}

		/// <summary>
		/// Plays the angry feedback and then heads for the exit; PeopleStateWayToParking reports
		/// ExitMarket about one second later, once the exit point is reached.
		/// </summary>
		public void ExitMarketAngry() {
			_view.Angry();
			GoToExit();
		}
		
		public void ExitMarketSick() {
			_view.Sick();
			GoToExit();
		}
		
		public int GetId() {
			return _model.id;
		}

		/// <summary>
		/// Reads the view's arrival flag, so it is only meaningful after a move to the checkout
		/// position has been started.
		/// </summary>
		public bool InCheckoutPosition() {
			return _view.TargetReached;
		}

		/// <summary>
		/// zoneId is treated as a bit mask: with visitedZonesORed 0b101, zone 4 gives 4 &amp; 5 =
		/// 4, which is visited, and zone 2 gives 0, which is not.
		/// </summary>
		public bool HasVisited(int zoneId) {
			return (_model.visitedZonesORed & zoneId) > 0;
		}

		/// <summary>
		/// Flips the zone's bits with XOR and bumps the visit counter that GetZonesVisited returns.
		/// </summary>
		public void MarkHasVisited(int zoneId) {
			_model.visitedZonesORed ^= zoneId;
			_model.totalVisitedZones++;
		}

		/// <summary>
		/// Tears down the view and hands back its GameObject so the caller can destroy or pool it.
		/// </summary>
		public GameObject Dispose() {
			_view.Dispose();
			return _view.gameObject;
		}

		/// <summary>
		/// The state logic runs before the view update on every frame, so states see the view flags
		/// from the previous view tick.
		/// </summary>
		public void Tick(float deltaTime) {
			if (_lastStatus != null)
				_lastStatus.Tick(deltaTime);

			if (_view != null)
				_view.Tick(deltaTime);
		}

		public int GetZonesVisited() {
			return _model.totalVisitedZones;
		}

		/// <summary>
		/// People with a car walk back to it (EXIT); people without one, from the bus or tutorial,
		/// walk off the map (EXIT_BRIDGE).
		/// </summary>
		internal void ExitMarket() {
			if (_model.car == null) {
				EnterStatus(PeopleModel.eStatus.EXIT_BRIDGE);
			}
			else {
				EnterStatus(PeopleModel.eStatus.EXIT);
			}
		}

		internal void GoToExit() {
			EnterStatus(PeopleModel.eStatus.WAY_TO_PARKING);
		}

		internal void GoToCheckout() {
			EnterStatus(PeopleModel.eStatus.WAY_TO_CHECKOUT);
		}

		public void GoToWaitingZone() {
			EnterStatus(PeopleModel.eStatus.WAITING);
		}
		public void GoToWaitingWCZone() {
			EnterStatus(PeopleModel.eStatus.WAITING_WC);
		}

		public void EnterParking() {
			EnterStatus(PeopleModel.eStatus.PARKING);
		}

		public void EnterNoneState() {
			EnterStatus(PeopleModel.eStatus.NONE);
		}

		public double GetValue() {
			return _model.accumulatedCash;
		}

		/// <summary>
		/// The checkout must be stored before the status change, because PeopleStateCheckout.Enter
		/// asks it for this person's queue position.
		/// </summary>
		public void EnterCheckout(CheckoutController checkoutController) {
			_model.checkoutController = checkoutController;
			EnterStatus(PeopleModel.eStatus.CHECKOUT);
		}

		public void SetPositionTarget(Vector3 targetPosition) {
			_model.targetPosition = targetPosition;
			_view.MoveToTargetPosition();
		}

		public PeopleModel GetModel() {
			return _model;
		}

		/// <summary>
		/// Target employee and position are set first; PeopleStateWayToEmployee reads them in Enter
		/// and informs the employee on arrival.
		/// </summary>
		public void ComeToEmployee(EmployeeController employeeController, Vector3 generatorPosition) {
			_model.targetEmployee = employeeController;
			_model.targetPosition = generatorPosition;
			EnterStatus(PeopleModel.eStatus.WAY_TO_EMPLOYEE);
		}

		public void SetOnEmployee(EmployeeController employeeController, Vector3 generatorPosition) {
			_model.targetEmployee = employeeController;
			_model.targetPosition = generatorPosition;
			// Turns the person to face the target using only the horizontal direction, then
			// teleports there, so Enter usually finds it already in place and informs the employee
			// at once.
			var newDir = generatorPosition - this._view.transform.position;
			newDir.y = 0;
			newDir.Normalize();
			this._view.transform.forward = newDir;
			_view.TeleportToPosition(generatorPosition);
			EnterStatus(PeopleModel.eStatus.WAY_TO_EMPLOYEE);
		}

		public void ComeToWC(Toilets.WCController WCController, Vector3 generatorPosition) {
			_model.targetWc = WCController;
			_model.targetPosition = generatorPosition;
			EnterStatus(PeopleModel.eStatus.WAY_TO_WC);
		}

		public void SetOnWC(Toilets.WCController WCController, Vector3 generatorPosition) {
			_model.targetWc = WCController;
			_model.targetPosition = generatorPosition;
			var newDir = generatorPosition - this._view.transform.position;
			newDir.y = 0;
			newDir.Normalize();
			this._view.transform.forward = newDir;
			_view.TeleportToPosition(generatorPosition);
			EnterStatus(PeopleModel.eStatus.WAY_TO_WC);
		}

		/// <summary>
		/// Jumps into the cabin seat and, after waitTime, OnSitCompleted switches to
		/// WAY_TO_EMPLOYEE; because the target is the seat itself, arrival is normally reported
		/// immediately.
		/// </summary>
		public void SitOncabin(
			EmployeeController employeeController,
			Transform seat,
			Vector3 leaveCabinPosition,
			float waitTime) {
			_model.targetEmployee = employeeController;
			_model.targetPosition = seat.position;
			_view.JumpToPosition(seat, OnSitCompleted, waitTime);
			// Jitters the later exit point by up to 0.3 units on x and z so that people leaving
			// the cabin do not stack on one spot.
			var random = new Vector3(UnityEngine.Random.Range(-0.3f,0.3f), 0, UnityEngine.Random.Range(-0.3f, 0.3f));
			this.leaveCabinPosition = leaveCabinPosition + random;
		}

		/// <summary>
		/// Ends the seat jump early and still runs OnSitCompleted.
		/// </summary>
		public void ForceTerminateSitOnCabin(Transform seat) {
			_view.ForceTerminateJumpToPosition(seat, OnSitCompleted);
		}
		
		private void OnSitCompleted(Transform seat) {
			EnterStatus(PeopleModel.eStatus.WAY_TO_EMPLOYEE);
		}

		public void SetOnCheckout(Vector3 generatorPosition) {
			_model.targetPosition = generatorPosition;
			_view.TeleportToPosition(generatorPosition);
			_view.MoveToTargetPosition();
		}

		public void ComeToShop(GeneratorControllerBase generator, Vector3 queuePosition) {
			_model.targetPosition = queuePosition;
			_model.targetZone = generator;
			EnterStatus(PeopleModel.eStatus.WAY_TO_SHOP_QUEUE);
		}

		/// <summary>
		/// Same as ComeToShop but teleports to the queue spot first, so the shop-queue state sees
		/// the target reached on its next view update.
		/// </summary>
		public void ComeToShopNow(GeneratorControllerBase generator, Vector3 queuePosition) {
			_model.targetPosition = queuePosition;
			_model.targetZone = generator;
			_view.TeleportToPosition(queuePosition);
			EnterStatus(PeopleModel.eStatus.WAY_TO_SHOP_QUEUE);
		}

		/// <summary>
		/// Reuses the shop-queue status for toilets; only the target position changes, so
		/// targetZone keeps whatever it held before.
		/// </summary>
		public void ComeToToilet(Toilets.ToiletController generator, Vector3 queuePosition) {
			_model.targetPosition = queuePosition;
			EnterStatus(PeopleModel.eStatus.WAY_TO_SHOP_QUEUE);
		}

		public void ComeToToiletNow(Toilets.ToiletController generator, Vector3 queuePosition) {
			_model.targetPosition = queuePosition;
			_view.TeleportToPosition(queuePosition);
			EnterStatus(PeopleModel.eStatus.WAY_TO_SHOP_QUEUE);
		}

		public void ComeToTicket(
			GeneratorControllerBase generator,
			GeneratorModel generatorModel,
			Vector3 ticketPosition) {
			// Generators whose view reports IsTransBuild need a two-point hop: walk to the first
			// transfer point, teleport to the second, then go to the ticket spot.
			if (generator.View.IsTransBuild()) {
				TransPoint(generator, generatorModel, ticketPosition);
				return;
			}

			ComeTicket(generator, generatorModel, ticketPosition);
		}

		private void TransPoint(
			GeneratorControllerBase generator,
			GeneratorModel generatorModel,
			Vector3 ticketPosition) {
			// Reads GetTransPos() at index 0 here and at index 1 in the callback, so the view must
			// expose at least two points.
			_model.targetPosition = generator.View.GetTransPos()[0].position;
			_model.targetZone = generator;
			EnterStatus(PeopleModel.eStatus.WAY_TO_BUY_TICKETS);
			// The callback-taking move is issued after EnterStatus, whose Enter already started a
			// plain move to the same target.
			_view.MoveToTargetPosition(() => {
				TeleportToPosition(generator.View.GetTransPos()[1].position);
				ComeTicket(generator, generatorModel, ticketPosition);
			});
		}

		private void ComeTicket(
			GeneratorControllerBase generator, 
			GeneratorModel generatorModel,
			Vector3 ticketPosition) {
			// Entering WAY_TO_BUY_TICKETS again after TransPoint re-runs its Enter, which resets
			// informedZone.
			_model.targetPosition = ticketPosition;
			_model.targetZone = generator;
			EnterStatus(PeopleModel.eStatus.WAY_TO_BUY_TICKETS);
			_view.MoveToTargetPosition(() => {
				// On arrival the person pays once: the attended-customer statistic rises by 1, the
				// generator's current production is added to the market money and passed to the
				// generator queue, and the pay sound plays.
				EnterStatus(PeopleModel.eStatus.BUYING_TICKETS);
				_marketSystem.AddToStatistic(
					UMgrTask.GetAttendedCustomerStatistic(generatorModel.id), 1);
				var money = generatorModel.GetCurrentProduction();
				_marketSystem.AddMoneyAmount(money);
				generator.ComeToQueueFromTicket(this, money);
				_view.PlayPaySound();
			});
		}

		public void ShowPayPartickes(double amount) {
			_view.ShowPayInCheckoutFeedback(amount);
		}

		/// <summary>
		/// True only while the status is WAY_TO_SHOP_QUEUE and that state's Tick has seen the view
		/// reach its target.
		/// </summary>
		public bool IsArrivedToShopQueue() {
			return _model.status == PeopleModel.eStatus.WAY_TO_SHOP_QUEUE &&
			       ((PeopleStateWayToShop) _states[PeopleModel.eStatus.WAY_TO_SHOP_QUEUE]).informedZone;
		}

		public void AddValue(double v) {
			_model.accumulatedCash += v;
		}

		public void ExitFromZone() {
			EnterStatus(PeopleModel.eStatus.WAITING);
		}
		
		/// <summary>
		/// Finishes the cabin exit immediately toward the current target and still runs
		/// OnLeaveCabinComplete.
		/// </summary>
		public void ForceTerminateLeaveCabin() {
			_view.ForceTerminateLeaveCabin(_model.targetPosition, OnLeaveCabinComplete);
		}

		public Vector3 leaveCabinPosition;
		public bool selectedToEnterCabin;
		/// <summary>
		/// While set, EnterStatus ignores every status change, so nothing can interrupt the
		/// cabin-exit animation.
		/// </summary>
		private bool leavingCabin;

		public void LeaveCabin(float waitTime, bool goToWc = false, EmployeeController employee = null) {
			// The employee is replaced even when the argument is null; the completion callback
			// notifies it only if one was given.
			_model.targetEmployee = employee;

			// With no wait, the visual is reparented to the person's root transform at once
			// instead of after the view's delay.
			if (waitTime == 0)
				_view.VisualObject.transform.parent = _view.transform;

			_model.targetPosition = leaveCabinPosition;
			leavingCabin = true;
			_view.LeaveCabin(waitTime, leaveCabinPosition, OnLeaveCabinComplete, goToWc);
		}

		/// <summary>
		/// Clears leavingCabin before any status change, because EnterStatus would otherwise ignore
		/// the NONE switch below.
		/// </summary>
		private void OnLeaveCabinComplete(bool goToWc) {
			_model.targetEmployee?.CustomerLeaveCabin();
			leavingCabin = false;
			if (goToWc) {
				_peopleSystem.GoToWaitingWCZone(_model.id);
			} else if (_model.targetZone.View.IsTransBuild()) {
				_model.targetPosition = _model.targetZone.View.GetTransPos()[1].position;
				EnterStatus(PeopleModel.eStatus.NONE);
				_view.MoveToTargetPosition(() => {
					TeleportToPosition(_model.targetZone.View.GetTransPos()[0].position);
					_marketSystem.EnterWaitZone(_model.id);
				});
			}
			else {
				_marketSystem.EnterWaitZone(_model.id);
			}
		}

		protected void EnterStatus(PeopleModel.eStatus newStatus) {
			// Dropped silently, not queued: a status requested during a cabin exit is lost.
			if (leavingCabin)
				return;
			
			// The old state's Exit runs while _model.status still holds the old value. Re-entering
			// the current status calls Exit and then Enter on the same object, which resets its
			// timers and flags.
			if (_lastStatus != null)
				_lastStatus.Exit();

			_model.status = newStatus;
			_lastStatus = _states[_model.status];
			_lastStatus.Enter();
		}

		public void PayInCheckout(double money) {
			_view.ShowPayInCheckoutFeedback(money);
		}

		public void GoToCheckoutAngry() {
			_view.ShowGoToCheckoutAngry();
		}

		/// <summary>
		/// Jumps to the stored target and restarts movement toward it, so the view's arrival check
		/// re-evaluates from the new spot.
		/// </summary>
		public void TeleportToWaitZone() {
			_view.TeleportToPosition(_model.targetPosition);
			_view.MoveToTargetPosition();
		}

		public void TeleportToPosition(Vector3 pos) {
			_view.TeleportToPosition(pos);
			_view.MoveToTargetPosition();
		}

		public void ChangeManParentView() {
			if (_view != null && _view.VisualObject != null) {
				_view.VisualObject.transform.parent = _view.transform;
			}
		}
	}
}
