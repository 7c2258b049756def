/*
 * Moves one car or plane through its parking life and keeps the shared CarModel's phase, slot and
 * queue index in step with the ParkingController. Each trip sets a phase, gets a waypoint path and
 * slot bookkeeping from the ParkingController, stores one completion action, and hands the path to
 * the UnitWalkController. When the walk controller reports OnPathCompleted, that action runs once:
 * it either ends the trip or starts an animator-driven park in or park out. The
 * CarAnimatorBinder's end callbacks then continue the sequence. Initialize must run before
 * anything else, because almost every member reads _model.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Zenject;

using Zaltanix.IdleMarket.Behaviours;
using Zaltanix.IdleMarket.Market;

namespace Zaltanix.IdleMarket.Cars
{
	using Zaltanix.UnitWalk;
	using Zaltanix.IdleMarket.Parking;
	public class CarMovementView : MonoBehaviour, IDisposable, IUnitWalkEvents
	{
		[Header("References")]
		public bool isPlane = false;

		private readonly string PARK_IN_RIGHT_ANIMATION_STATE = "A_Car@ParkInRight";
		private readonly string PARK_IN_LEFT_ANIMATION_STATE = "A_Car@ParkInLeft";
		private readonly string PARKED_IN_RIGHT_ANIMATION_STATE = "A_Car@ParkedRight";
		private readonly string PARKED_IN_LEFT_ANIMATION_STATE = "A_Car@ParkedLeft";
		private readonly string PARKED_IN_VIP_ANIATION_STATE = "A_Car@ParkedVIP";
		/// <summary>
		/// Played at normalized time 1.0 by ParkInstantly, so the view shows the last frame of the
		/// park-in state at once instead of animating into it.
		/// </summary>
		private readonly string PARKED_IN_ANIATION_STATE = "A_Plane@ParkIn";

		[SerializeField] private SplineMovable _movable;
		[SerializeField] private CarAnimatorBinder  _animatorBinder;
		[KV.VisibilityWithBool("isPlane", true)]
		public int planeType;
		[SerializeField]
		[KV.VisibilityWithBool("isPlane", false)]
		private MeshFilter          _bodyMeshFilter;
		[SerializeField]
		[KV.VisibilityWithBool("isPlane", false)]
		private MeshFilter          _wheelsMeshFilter;
		[SerializeField]
		[KV.VisibilityWithBool("isPlane", true)]
		private SkinnedMeshRenderer          _planeMesh;
		[SerializeField] private UnitWalkController     _unitWalkController;

		/// <summary>
		/// Holds the one pending continuation for the current path. Each new trip overwrites it, so
		/// starting a path before the previous one finishes replaces the previous continuation.
		/// </summary>
		private Action  _onCompletePathFunction;

		[Header("Resources")]
		[SerializeField] private VisualSetup[]  _visuals;
		[SerializeField] private VisualPSetup[]  _planeVisuals;

		[Inject] protected MarketSystem         _marketSystem;
		[Inject] protected UnitWalkSystem       _unitWalkSystem;

		public  Action  OnClicked;
		private Action  OnGoToParkingFinished;
		private Action  OnDriveByFinished;
		private Action  OnLeaveParkingFinished;
		private Action  OnGoToUndergroundParkingFinished;

		private CarModel    _model;

		/// <summary>
		/// Built from the owner's Id, so an owner with Id 7 gives "Car_7". It reads _model, so it
		/// needs Initialize to have run.
		/// </summary>
		public string   Id              => $"Car_{_model.Owner.Id}";
		/// <summary>
		/// Covers surface and underground parking only. A car in Phase.ParkedInVipSlot does not
		/// count as parked here.
		/// </summary>
		public bool     IsParked        => _model.TravelPhase == CarMovementView.Phase.Parked 
											|| _model.TravelPhase == CarMovementView.Phase.ParkedUnderground;
		public CarView  Owner           => _model.Owner;
		public Phase    TravelPhase     => _model.TravelPhase;
		public Vector3  VisualWorldPoint=> _animatorBinder.Animator.transform.position;

		protected ParkingController ParkingController     => _marketSystem.parkingController;

		public bool IsWaitingToEnterParking { get { return _model.TravelPhase == Phase.WaitingOnParkingQueue 
															|| _model.TravelPhase == Phase.TravelingToParkingQueue; } }
		public bool IsUnderGround { get { return _model.TravelPhase == Phase.ParkedUnderground; } }

		/// <summary>
		/// Both -1 markers are instance fields and are written into the model to mean "holds no
		/// slot".
		/// </summary>
		public readonly int NO_PARKING_SLOT_INDEX = -1;
		public readonly int NO_QUEUE_SLOT_INDEX = -1;

		/// <summary>
		/// Resets the model's slot and queue index. It binds the walk controller to the movable
		/// transform, with this view as the receiver of segment and path events. It also routes
		/// clicks from the animator binder to OnClicked.
		/// </summary>
		public void Initialize(CarView Owner, CarModel model)
		{
			_model = model;
			_model.Owner = Owner;
			_model.UsedSlot = null;
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
			_unitWalkController.Initialize(_unitWalkSystem, _movable.transform, this, true);
			_animatorBinder.OnClicked = OnClickedEvent;
		}

		/// <summary>
		/// Picks an index in [0, length) from the array that matches isPlane, because Random.Range
		/// with ints excludes the maximum. The chosen array therefore needs at least one entry.
		/// </summary>
		public void RandomizeVisuals()
		{
			int visualIndex = UnityEngine.Random.Range(0, isPlane ? _planeVisuals.Length : _visuals.Length);

			if (isPlane) _planeMesh.sharedMesh = _planeVisuals[visualIndex].Body;
			else
			{
				_bodyMeshFilter.mesh = _visuals[visualIndex].Body;
				_wheelsMeshFilter.mesh = _visuals[visualIndex].Wheels;
			}
		}

		public void SetVisuals(VisualSetup visualSetup)
		{
			_bodyMeshFilter.mesh = visualSetup.Body;
			_wheelsMeshFilter.mesh = visualSetup.Wheels;
		}
		public void SetVisuals(Mesh visualPSetup)
		{
			_planeMesh.sharedMesh = visualPSetup;
		}

		/// <summary>
		/// Records the slot, tells the controller the car is heading to it, and jumps to the end of
		/// the current path. It then shows the final park-in frame. OnParkInFinished then marks the
		/// car Parked and invokes whatever OnGoToParkingFinished currently holds.
		/// </summary>
		public void ParkInstantly(ParkingSlot slot)
		{
			_model.UsedSlot = slot;
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;

			ParkingController.OnCarStarstGoingToSurfaceSlot(_model);

			_movable.TeleportToLastPathNode();
			_unitWalkController.FinishInstantly(false);
			_animatorBinder.Animator.Play(PARKED_IN_ANIATION_STATE, 0, 1.0f);
			OnParkInFinished();
		}

		/// <summary>
		/// FinishCurrentTravelInstantly sets the phase to None first. OnUndergroundSlotReached then
		/// sets ParkedUnderground, reports the model's undergroundParkingSlotIndex to the
		/// controller and invokes OnGoToUndergroundParkingFinished.
		/// </summary>
		public void ParkUndergroundInstantly()
		{
			_model.UsedSlot = null;
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;

			FinishCurrentTravelInstantly();
			OnUndergroundSlotReached();
		}

		/// <summary>
		/// The trip has two stages. When the path completes, ParkIn fires the animator trigger, and
		/// only when the binder reports park-in finished does OnParkInFinished set Parked and call
		/// onFinished.
		/// </summary>
		public void GoToParkingSlot(ParkingSlot slot, Action onFinished = null)
		{
			_model.TravelPhase = Phase.TravelingToParking;
			_model.UsedSlot = slot;
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
			OnGoToParkingFinished = onFinished;

			Vector3[] path = _marketSystem.parkingController.CreatePathToEnterParkingSlot(slot);
			ParkingController.OnCarStarstGoingToSurfaceSlot(_model);
			_onCompletePathFunction = ParkIn;
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		public void GoToParkingSlotFromQueue(ParkingSlot slot, int queueIndex, Action onFinished = null)
		{
			// The queue slot must be freed while _model.QueueSlotIndex still holds it, because the
			// index is reset to -1 three lines later. The queueIndex parameter is used only to
			// build the path.
			ParkingController.FreeQueueSlot(_model.QueueSlotIndex);
			_model.TravelPhase = Phase.TravelingToParking;
			_model.UsedSlot = slot;
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
			OnGoToParkingFinished = onFinished;

			Vector3[] path = ParkingController.CreatePathToEnterParkingSlotFromQueue(slot, queueIndex);
			ParkingController.OnCarStarstGoingToSurfaceSlot(_model);
			_onCompletePathFunction = ParkIn;
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		/// <summary>
		/// The queue slot is reserved as soon as the trip starts, not on arrival. Any queue slot
		/// held before is not freed here. onFinished is captured by the lambda rather than stored
		/// in a field.
		/// </summary>
		public void GoToParkingQueueSlot(int queueSlotIndex, Action onFinished = null)
		{
			_model.TravelPhase = Phase.TravelingToParkingQueue;
			_model.QueueSlotIndex = queueSlotIndex;

			Vector3[] path = ParkingController.CreatePathToQueueSlot(queueSlotIndex);
			ParkingController.UseQueueSlot(queueSlotIndex, this);

			_onCompletePathFunction = () =>
				{
					_model.TravelPhase = Phase.WaitingOnParkingQueue;
					onFinished?.Invoke();
				};
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		/// <summary>
		/// The car moves only if the next available index is non-negative, lower than its current
		/// index, and free. For example, current 3 and next 1 reserves 1, frees 3 and walks there,
		/// returning true. If next is -1 or 4, onFinished is invoked immediately and the method
		/// returns false.
		/// </summary>
		public bool TryAdvanceInQueue(Action onFinished = null)
		{
			int currentQueueIndex = _model.QueueSlotIndex;
			int nextQueueIndex = ParkingController.GetNextAvailableQueueSlotIndex(currentQueueIndex);
			bool canGetCloser = nextQueueIndex >= 0 && nextQueueIndex < currentQueueIndex;
			bool nextIsFree = ParkingController.IsQueueSlotAvailable(nextQueueIndex);

			if (canGetCloser && nextIsFree)
			{
				_model.TravelPhase = Phase.TravelingToParkingQueue;
				_model.QueueSlotIndex = nextQueueIndex;

				// The new slot is taken before the old one is freed, so this car never holds
				// neither slot.
				ParkingController.UseQueueSlot(nextQueueIndex, this);
				ParkingController.FreeQueueSlot(currentQueueIndex);
				Vector3[] path = ParkingController.CreatePathToMoveInQueue(currentQueueIndex, nextQueueIndex);

				_onCompletePathFunction = () =>
					{
						_model.TravelPhase = Phase.WaitingOnParkingQueue;
						onFinished?.Invoke();
					};
				_unitWalkController.MoveWithPath(new List<Vector3>(path));
				return true;
			}
			else
			{
				onFinished?.Invoke();
				return false;
			}
		}

		/// <summary>
		/// On arrival OnUndergroundSlotReached reports the model's undergroundParkingSlotIndex, so
		/// that index must already be set on the model.
		/// </summary>
		public void GoToUndergroundParking(Action onFinished = null)
		{
			OnGoToUndergroundParkingFinished = onFinished;
			_model.TravelPhase = Phase.TravelingToUndergroundParking;

			Vector3[] path = ParkingController.CreatePathToEnterUndergroundParking();
			_onCompletePathFunction = OnUndergroundSlotReached;
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		/// <summary>
		/// Frees the queue slot the model holds, while the queueSlotIndex argument only selects the
		/// path. The arrival lambda does what OnUndergroundSlotReached does, but calls the
		/// onFinished argument instead of the stored field.
		/// </summary>
		public void GoToUndergroundParkingFromQueue(int queueSlotIndex, Action onFinished = null)
		{
			_model.TravelPhase = Phase.TravelingToUndergroundParking;
			ParkingController.FreeQueueSlot(_model.QueueSlotIndex);
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;

			Vector3[] path = ParkingController.CreatePathToEnterUndergroundParkingFromQueue(queueSlotIndex);

			_onCompletePathFunction = () =>
				{
					_model.TravelPhase = Phase.ParkedUnderground;
					ParkingController.OnCarEntersUndergroundParking(_model.undergroundParkingSlotIndex);
					onFinished?.Invoke();
				};
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		/// <summary>
		/// On arrival, ParkInVipSlot sets the animator bool, and the binder's park-in callback then
		/// runs OnParkInVipFinished, which invokes the stored action.
		/// </summary>
		public void GoToVipParkingSlot(Action onFinished = null)
		{
			OnGoToVipSlotFinishedAction = onFinished;
			_model.TravelPhase = Phase.TravelingToVipSlot;
			Vector3[] path = ParkingController.CreatePathToVipParkingSlot();
			
			_onCompletePathFunction = ParkInVipSlot;
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		/// <summary>
		/// The phase returns to None when the path ends. The lambda calls onFinished directly; the
		/// field copy is not what runs.
		/// </summary>
		public void DriveBy(Action onFinished = null)
		{
			_model.TravelPhase = Phase.DrivingBy;
			_model.UsedSlot = null;
			_model.QueueSlotIndex = NO_QUEUE_SLOT_INDEX;
			OnDriveByFinished = onFinished;

			Vector3[] path = _marketSystem.parkingController.CreatePathToDriveBy();

			_onCompletePathFunction = () =>
				{
					_model.TravelPhase = Phase.None;
					onFinished?.Invoke();
				};
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		/// <summary>
		/// The callback is kept in a field because it fires two steps later, after the park-out
		/// animation and then the exit path.
		/// </summary>
		public void LeaveParking(Action onFinished = null)
		{
			OnLeaveParkingFinished = onFinished;
			ParkOut();
		}

		/// <summary>
		/// The controller is told the underground slot is vacated when the car starts leaving,
		/// before the exit path is walked.
		/// </summary>
		public void LeaveParkingFromUndergroundParking(Action onFinished = null)
		{
			_model.TravelPhase = Phase.TravelingOutOfParking;
			ParkingController.OnCarLeavesUndergroundParking(_model.undergroundParkingSlotIndex);

			Vector3[] path = _marketSystem.parkingController.CreatePathToExitUndergroundParking();

			_onCompletePathFunction = () =>
				{
					_model.TravelPhase = Phase.None;
					onFinished?.Invoke();
				};
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		public void LeaveParkingFromVipSlot(Action onFinished = null)
		{
			OnLeaveParkingFromVipSlotAction = onFinished;
			ParkOutVipSlot();
		}

		public void ParkIn()
		{
			_model.TravelPhase = Phase.ParkingIn;
			_animatorBinder.OnParkInFinished = OnParkInFinished;
			_animatorBinder.Animator.SetTrigger("ParkIn");
		}

		/// <summary>
		/// The controller is notified when park-out starts. _model.UsedSlot must still be set,
		/// because OnParkOutFinished builds the exit path from it.
		/// </summary>
		public void ParkOut()
		{
			_model.TravelPhase = Phase.ParkingOut;
			_animatorBinder.OnParkOutFinished = OnParkOutFinished;
			ParkingController.OnCarStartsParkingOutOfSurfaceSlot(_model);
			_animatorBinder.Animator.SetTrigger("ParkOut");
		}

		public void ParkInVipSlot()
		{
			_model.TravelPhase = Phase.ParkingIn;
			_animatorBinder.OnParkInFinished = OnParkInVipFinished;
			_animatorBinder.Animator.SetBool("ParkedInVIP",true);
		}

		/// <summary>
		/// OnParkInFinished sets Parked and invokes OnGoToParkingFinished, so the phase assignment
		/// comes after it to leave the car in ParkedInVipSlot.
		/// </summary>
		public void ParkInVipSlotInstantly()
		{
			_animatorBinder.Animator.Play(PARKED_IN_VIP_ANIATION_STATE, 0, 1.0f);
			_animatorBinder.Animator.SetBool("ParkedInVIP",true);
			OnParkInFinished();
			_model.TravelPhase = Phase.ParkedInVipSlot;
		}
		

		public void ParkOutVipSlot()
		{
			_model.TravelPhase = Phase.ParkingOut;
			_animatorBinder.OnParkOutFinished = OnParkOutVipFinished;
			_animatorBinder.Animator.SetBool("ParkedInVIP",false);
		}

		public void FinishCurrentTravelInstantly()
		{
			_model.TravelPhase = Phase.None;
			_unitWalkController.FinishInstantly(false);
		}

		public void CancelTravel()
		{
			_unitWalkController.ForceStopWalk();
		}

		/// <summary>
		/// Loads the slot's entry path into the walk controller before ParkInstantly, which
		/// teleports the movable to the last node of its path.
		/// </summary>
		public void PlaceParkedInSlot(ParkingSlot slot)
		{
			Vector3[] path = _marketSystem.parkingController.CreatePathToEnterParkingSlot(slot);
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
			_unitWalkController.FinishInstantly(false);
			ParkInstantly(slot);
		}

		/// <summary>
		/// The phase is set last because FinishCurrentTravelInstantly resets it to None. The queue
		/// slot is reserved at the given index without checking whether it is free.
		/// </summary>
		public void PlaceWaitingInQueue(int queueSlotIndex)
		{
			this.FinishCurrentTravelInstantly();
			_model.QueueSlotIndex = queueSlotIndex;
			Vector3 position = ParkingController.GetQueueSlot(queueSlotIndex).Position;
			Teleport(position);
			ParkingController.UseQueueSlot(queueSlotIndex, this);
			_model.TravelPhase = Phase.WaitingOnParkingQueue;
		}

		/// <summary>
		/// Stops any walk before moving the transform directly.
		/// </summary>
		private void Teleport(Vector3 position)
		{
			_unitWalkController.ForceStopWalk();
			_movable.transform.position = position;
		}

		public void PlaceOutsideParking()
		{
			Vector3 position = _marketSystem.parkingController.ParkingExitFinalPoint;
			Teleport(position);
		}

		/// <summary>
		/// Uses the sign of x in the vector from the point to this transform. A car at x=5 and a
		/// point at x=2 give delta.x &gt; 0, so the point counts as "right". Equal x makes both
		/// this check and IsPointToLeft false.
		/// </summary>
		private bool IsPointToRight(Vector3 point)
		{
			Vector3 delta = (base.transform.position - point).normalized;

			return (delta.x > 0.0f);
		}

		private bool IsPointToLeft(Vector3 point)
		{
			Vector3 delta = (base.transform.position - point).normalized;

			return (delta.x < 0.0f);
		}

		/// <summary>
		/// The guard means a second call while already parked, surface or underground, neither
		/// changes the phase nor invokes the callback again.
		/// </summary>
		private void OnParkInFinished()
		{
			if (!IsParked)
			{
				_model.TravelPhase = Phase.Parked;
				OnGoToParkingFinished?.Invoke();
			}
		}
		
		/// <summary>
		/// Runs when the park-out animation ends and chains straight into the exit path. The stored
		/// LeaveParking callback fires only after that path completes.
		/// </summary>
		private void OnParkOutFinished()
		{
			_model.TravelPhase = Phase.TravelingOutOfParking;
			Vector3[] path = _marketSystem.parkingController.CreatePathToExitParkingFromSlot(_model.UsedSlot);

			_onCompletePathFunction = () =>
				{
					_model.TravelPhase = Phase.None;
					OnLeaveParkingFinished?.Invoke();
				};
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}

		private void OnClickedEvent()
		{
			OnClicked?.Invoke();
		}
		
		private void OnParkInVipFinished()
		{
			OnGoToVipSlotFinishedAction?.Invoke();
		}

		/// <summary>
		/// Same chaining as OnParkOutFinished, but the exit path starts from the VIP slot and the
		/// VIP leave callback is invoked at the end.
		/// </summary>
		private void OnParkOutVipFinished()
		{
			
			_model.TravelPhase = Phase.TravelingOutOfParking;
			Vector3[] path = _marketSystem.parkingController.CreatePathToLeaveVipParkingSlot();
			
			_onCompletePathFunction = () =>
				{
					_model.TravelPhase = Phase.None;
					OnLeaveParkingFromVipSlotAction?.Invoke();
				};
			_unitWalkController.MoveWithPath(new List<Vector3>(path));
		}
		

		private void OnUndergroundSlotReached()
		{
			_model.TravelPhase = Phase.ParkedUnderground;
			ParkingController.OnCarEntersUndergroundParking(_model.undergroundParkingSlotIndex);
			OnGoToUndergroundParkingFinished?.Invoke();
		}

		private Action OnGoToVipSlotFinishedAction;
		private Action OnLeaveParkingFromVipSlotAction;

		/// <summary>
		/// Rebind resets the animator's state and bindings before travel is ended, so a pooled view
		/// does not keep a parked pose.
		/// </summary>
		public void Dispose()
		{
			_animatorBinder.Animator.Rebind();
			FinishCurrentTravelInstantly();
		}

		/// <summary>
		/// Turns the movable to face along the new segment by looking at a point one direction
		/// vector ahead of its position.
		/// </summary>
		public void OnSegmentCompleted(Vector3 newDirection)
		{
			_movable.transform.LookAt(_movable.transform.position + newDirection);
			
		}

		public void OnPathCompleted()
		{
			if (_onCompletePathFunction != null)
			{
				// Cleared before the call, so a callback that starts a new path and sets a new
				// function keeps that function.
				Action onComplete = _onCompletePathFunction;
				_onCompletePathFunction = null;
				onComplete();
			}
		}
		
		/// <summary>
		/// Stored in CarModel.TravelPhase. IsParked, IsWaitingToEnterParking and IsUnderGround are
		/// all derived from it.
		/// </summary>
		public enum Phase
		{
			None,
			TravelingToParking,
			ParkingIn,
			Parked,
			ParkingOut,
			TravelingOutOfParking,
			DrivingBy,
			TravelingToParkingQueue,
			WaitingOnParkingQueue,
			TravelingToUndergroundParking,
			ParkedUnderground,
			TravelingToVipSlot,
			ParkedInVipSlot
		}

		/// <summary>
		/// A car needs separate body and wheel meshes, while VisualPSetup holds only the single
		/// skinned body of a plane.
		/// </summary>
		[Serializable]
		public struct VisualSetup
		{
			public Mesh Body;
			public Mesh Wheels;
		}

		[Serializable]
		public struct VisualPSetup
		{
			public Mesh Body;
		}
	}
}
