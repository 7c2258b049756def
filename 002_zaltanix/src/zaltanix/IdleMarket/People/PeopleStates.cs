/*
 * Holds the per-status behaviour objects used by PeopleController, each built over the customer's
 * shared model and view, with some also given the people or VIP system. Enter sets a target and
 * starts movement, Tick polls view flags such as TargetReached or hasArrivedToZone and reports
 * arrival or timeouts to the systems, and some Exit methods cancel animations or reset timers.
 * Each status keeps one object for the person's whole life, so Enter resets every flag and timer
 * the state depends on.
 */
using System.Collections;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.VIP;
using UnityEngine;

namespace Zaltanix.IdleMarket.People {
	/// <summary>
	/// Default state with no behaviour; it is used directly for NONE, where the controller drives
	/// the view through callbacks instead.
	/// </summary>
	internal class PeopleStateBase {
		protected MarketSystem _marketSystem;
		protected PeopleModel _model;
		protected PeopleView _view;

		public PeopleStateBase(PeopleModel model, PeopleView view, MarketSystem marketSystem) {
			_marketSystem = marketSystem;
			_model = model;
			_view = view;
		}

		public virtual void Enter() {
		}

		public virtual void Tick(float deltaTime) {
		}

		public virtual void Exit() {
		}
	}

	internal class PeopleStateBuyingTickets : PeopleStateBase {
		public bool informedZone;

		public PeopleStateBuyingTickets(
			PeopleModel model,
			PeopleView view,
			MarketSystem market) : base(model, view, market) {
		}

		public override void Enter() {
			informedZone = false;
			// The arrival flag is cleared and walking stops, so this state only marks informedZone
			// after something else moves the view and reports a new arrival.
			_view.TargetReached = false;
			_view.StopWalking();
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			if (_view.TargetReached && !informedZone) {
				informedZone = true;
			}
		}
	}

	internal class PeopleStateCheckout : PeopleStateBase {
		public PeopleStateCheckout(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			// Asks the checkout stored by EnterCheckout for this person's queue slot; it throws if
			// no checkout was set.
			_model.targetPosition = _model.checkoutController.GetPositionInQueue(_model.id);
			_view.MoveToTargetPosition();
		}

		public override void Exit() {
			base.Exit();
		}
	}

	internal class PeopleStateExit : PeopleStateBase {
		private PeopleSystem _peopleSystem;
		/// <summary>
		/// Guards DeletePeople so it runs once, even though the view keeps reporting arrival on
		/// later ticks.
		/// </summary>
		private bool readyToDelete;

		public PeopleStateExit(
			PeopleModel model,
			PeopleView view,
			MarketSystem market,
			PeopleSystem peopleSystem) : base(model, view, market) {
			_peopleSystem = peopleSystem;
		}

		public override void Enter() {
			readyToDelete = false;
			_view.ExitMarket();
		}

		public override void Tick(float deltaTime) {
			// On reaching the car, the car is told one passenger has returned before the person is
			// deleted.
			if (_view.hasArrivedToZone && !readyToDelete) {
				if (_model.car != null)
					_model.car.OnePeopleReturned();
				readyToDelete = true;
				_peopleSystem.DeletePeople(_model.id);
			}
		}
	}

	internal class PeopleStateExitBridge : PeopleStateBase {
		private PeopleSystem _peopleSystem;
		private bool readyToDelete;

		public PeopleStateExitBridge(
			PeopleModel model,
			PeopleView view,
			MarketSystem market,
			PeopleSystem peopleSystem) : base(model, view, market) {
			_peopleSystem = peopleSystem;
		}

		public override void Enter() {
			readyToDelete = false;
			_view.ExitWalkingOutOfMap();
		}

		public override void Tick(float deltaTime) {
			// Same one-shot deletion as PeopleStateExit but with no car to notify, for people
			// leaving on foot.
			if (_view.hasArrivedToZone && !readyToDelete) {
				readyToDelete = true;
				_peopleSystem.DeletePeople(_model.id);
			}
		}
	}

	internal class PeopleStateMoveVIP : PeopleStateBase {
		private VIPSystem _vipSystem;
		private PeopleVIPView _vipView => _view as PeopleVIPView;
		private float waitingTime;
		private int actualPoint;
		private Transform[] points;
		private bool fxShow;
		private double _totalMoneyPerPoint;

		public PeopleStateMoveVIP(
			PeopleModel model,
			PeopleView view,
			MarketSystem market,
			VIPSystem vipSystem) : base(model, view, market) {
			_vipSystem = vipSystem;
		}

		/// <summary>
		/// Gem rewards follow the gems path; otherwise the money path is used and the cash is split
		/// evenly across its points, for example 300 over 3 points gives 100 per point.
		/// </summary>
		public override void Enter() {
			actualPoint = 0;

			if (_model.rewardVIPGems > 0)
				points = _marketSystem.GetVIPGemsPathPoints();
			else {
				points = _marketSystem.GetVIPMoneyPathPoints();
				_totalMoneyPerPoint = _model.accumulatedCash / points.Length;
			}

			fxShow = false;

			// An empty path pays out all accumulated cash at once and sends the person straight
			// out through the VIP system.
			if (!GoToNextPoint()) {
				Debug.LogError("No points defined in market for VIP path!");
				_marketSystem.AddMoneyAmount(_model.accumulatedCash);
				_vipSystem.ExitMarket(_model.id);
			}
			
			waitingTime = 0;
		}

		public override void Exit() {
			_view.CancelPersonAnimation();
		}

		public override void Tick(float deltaTime) {
		}

		private IEnumerator WaitAndGoNextPoint() {
			// Pauses half a second at a point before moving on, and hands the person to the VIP
			// system when no points remain.
			yield return new WaitForSeconds(0.5f);
			if (!GoToNextPoint())
				_vipSystem.ExitMarket(_model.id);
			fxShow = false;
		}

		/// <summary>
		/// Sets the target and advances the index: with 3 points the first three calls return true
		/// and the fourth returns false.
		/// </summary>
		protected bool GoToNextPoint() {
			if (actualPoint < points.Length) {
				_model.targetPosition = points[actualPoint].position;
				_view.MoveToTargetPosition();
				actualPoint++;
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Idle state: nothing happens until some other call changes the status.
	/// </summary>
	internal class PeopleStateParking : PeopleStateBase {
		public PeopleStateParking(PeopleModel model, PeopleView view,
			MarketSystem marketSystem) : base(model, view, marketSystem) {
		}

		public override void Enter() {
		}

		public override void Exit() {
		}

		public override void Tick(float deltaTime) {
		}
	}

	internal class PeopleStateWaiting : PeopleStateBase {
		private float waitingTime;

		public PeopleStateWaiting(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			// Picks a random spot in the waiting zone and wanders there.
			_model.targetPosition = _marketSystem.GetRandomWaitingPosition();
			_view.MoveToTargetPosition();
			waitingTime = 0;
		}

		public override void Exit() {
			if(_model.status != PeopleModel.eStatus.CHECKOUT)
				_model.extraTimeForNextWaitInZone = 0;
			_view.CancelPersonAnimation();
		}

		public override void Tick(float deltaTime) {
			waitingTime += deltaTime;
			// The limit is the configured maximum plus any extra time: with a maximum of 20 and an
			// extra of 5, the market is asked to move the person out once the stay passes 25
			// seconds. No flag stops this, so the request repeats on every tick until the status
			// changes.
			if (waitingTime > MarketConfigurationStaticModel.maxTimeInWaitingZone +
			    _model.extraTimeForNextWaitInZone)
				_marketSystem.ForceExitWaitingZone(_model.id);


			// Each time the view arrives, a fresh random spot is chosen, so the person keeps
			// milling about while waiting.
			if (_view.TargetReached) {
				_model.targetPosition = _marketSystem.GetRandomWaitingPosition();
				_view.MoveToTargetPosition();
			}
		}
	}
	
	internal class PeopleStateWaitingWC : PeopleStateBase {
		private float waitingTime;

		public PeopleStateWaitingWC(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			_model.targetPosition = _marketSystem.GetRandomWaitingPosition();
			_view.MoveToTargetPosition();
			waitingTime = 0;
		}

		public override void Exit() {
			_model.extraTimeForNextWaitInZone = 0;
			_view.CancelPersonAnimation();
		}

		public override void Tick(float deltaTime) {
			waitingTime += deltaTime;
			// Uses its own configured maximum and ignores extraTimeForNextWaitInZone, though Exit
			// still resets that value.
			if (waitingTime > MarketConfigurationStaticModel.maxTimeInWaitingWCZone)
				_marketSystem.ForceExitWaitingWCZone(_model.id);

			if (_view.TargetReached) {
				_model.targetPosition = _marketSystem.GetRandomWaitingPosition();
				_view.MoveToTargetPosition();
			}
		}
	}

	internal class PeopleStateWayToBuyTickets : PeopleStateBase {
		public bool informedZone;

		public PeopleStateWayToBuyTickets(
			PeopleModel model,
			PeopleView view,
			MarketSystem market) : base(model, view, market) {
		}

		public override void Enter() {
			informedZone = false;
			_view.MoveToTargetPosition();
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			// Only marks the flag; the payment itself happens in PeopleController's move-complete
			// callback.
			if (_view.TargetReached && !informedZone) {
				informedZone = true;
			}
		}
	}

	internal class PeopleStateWayToCheckout : PeopleStateBase {
		private bool informed;
		private float timeToWait;

		public PeopleStateWayToCheckout(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			// Waits at least one second before joining the queue. The check runs before the
			// decrement, so the earliest join is on the tick after timeToWait reaches zero or
			// below.
			timeToWait = 1f;
			informed = false;
			_model.targetPosition = _marketSystem.GetRandomCheckoutWaitingPosition();
			_view.MoveToTargetPosition();
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			if (timeToWait <= 0 && _view.TargetReached && !informed) {
				informed = true;
				// The informed flag ensures this person is added to the checkout queue only once
				// per entry into this state.
				_marketSystem.AddToCheckoutQueue(_model.id);
			}

			timeToWait -= deltaTime;
		}
	}

	internal class PeopleStateWayToEmployee : PeopleStateBase {
		private bool _informedZone;

		public PeopleStateWayToEmployee(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			_informedZone = false;
			// When the view is already on target, for example after a teleport or seat jump, the
			// employee is informed right away instead of waiting for a TargetReached tick.
			if (_view.IsInTargetPosition) {
				InformArrived();
			}
			else {
				_view.MoveToTargetPosition();
			}
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			if (_view.TargetReached && !_informedZone) {
				InformArrived();
			}
		}
		
		private void InformArrived() {
			// Requires targetEmployee to have been set by the controller before this status was
			// entered.
			_model.targetEmployee.CustomerArrived();
			_informedZone = true;
		}
	}

	internal class PeopleStateWayToParking : PeopleStateBase {
		private bool informed;
		private float timeToWait;

		public PeopleStateWayToParking(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			timeToWait = 1f;
			informed = false;
			// The exit point depends on the view's isAngle flag.
			_model.targetPosition =
				_marketSystem.GetExitTransform(_view.isAngle).position;
			_view.MoveToTargetPosition();
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			// Like the checkout wait: a minimum of one second, then a single ExitMarket call,
			// after which the market chooses EXIT or EXIT_BRIDGE through the controller.
			if (timeToWait <= 0 && _view.TargetReached && !informed) {
				informed = true;
				_marketSystem.ExitMarket(_model.id);
			}

			timeToWait -= deltaTime;
		}
	}

	internal class PeopleStateWayToShop : PeopleStateBase {
		/// <summary>
		/// Public because PeopleController.IsArrivedToShopQueue reads it to tell whether the person
		/// has reached the queue spot.
		/// </summary>
		public bool informedZone;

		public PeopleStateWayToShop(PeopleModel model, PeopleView view, MarketSystem market) : base(
			model, view, market) {
		}

		public override void Enter() {
			informedZone = false;
			_view.MoveToTargetPosition();
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			if (_view.TargetReached && !informedZone) {
				informedZone = true;
			}
		}
	}

	internal class PeopleStateWayToWc : PeopleStateBase {
		private bool _informedZone;

		public PeopleStateWayToWc(PeopleModel model, PeopleView view, MarketSystem market) : base(model,
			view, market) {
		}

		public override void Enter() {
			_informedZone = false;
			// Mirrors PeopleStateWayToEmployee but reports arrival to targetWc, which the
			// controller must have set beforehand.
			if (_view.IsInTargetPosition) {
				InformArrived();
			}
			else {
				_view.MoveToTargetPosition();
			}
		}

		public override void Exit() {
			base.Exit();
		}

		public override void Tick(float deltaTime) {
			if (_view.TargetReached && !_informedZone) {
				InformArrived();
			}
		}
		
		private void InformArrived() {
			_model.targetWc.CustomerArrived();
			_informedZone = true;
		}
	}
}
