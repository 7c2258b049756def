/*
 * Drives a Rigidbody along a list of points, or turns it in place toward a point, one physics step
 * at a time. Move or Stop loads a path and resets the index. Each Tick then advances along the
 * path, taking its speed from the warm-up curve on the first segment, from the deceleration curve
 * near the last point, or at full speed otherwise, and hands the step to the static MoveTowards
 * and RotateTowards helpers. LookAt switches to a rotate-only mode that ends within one degree of
 * the target. Initialize must run before any Move, Stop or Tick, because it fetches the body and
 * builds the single-point path array.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using Zenject;

namespace Zaltanix.IdleMarket.Behaviours
{
    [RequireComponent(typeof(Rigidbody))]
    public class Movable : MonoBehaviour, IPathMovable, IMovable, IInitializable
    {
        #region Types
        /// <summary>
        /// In Move mode Tick follows CurrentPath; in Look mode it only rotates toward
        /// CurrentTargetPoint until HasFinishedLooking is set.
        /// </summary>
        private enum EMode
        {
            Move,
            Look
        }
        #endregion

        #region Fields
        [Header("WarmpUp")]
        [SerializeField]
        private float _warmpUpTime;
        [SerializeField]
        private AnimationCurve _warmUpAcceleration;

        [Header("Movement")]
        [SerializeField]
        private float _movementSpeed;
        [SerializeField]
        public float RotationSpeed;
        [SerializeField]
        private bool _rotationBasedMovement;
        [SerializeField]
        private float _midPointsArrivalDistance;

        [Header("Cooldown")]
        [SerializeField]
        private float _arrivalDecelerationDistance;
        [SerializeField]
        private AnimationCurve _arrivalDeceleration;

        private Rigidbody _body;

        private float _elapsedTime;

        /// <summary>
        /// One-element array reused by Move(Vector3) so single-point moves need no new array;
        /// CurrentPath then refers to this array, so the next single-point move overwrites it.
        /// </summary>
        private Vector3[] _singleMoveCachePath;
        #endregion
        #region Properties
        public Vector3[] CurrentPath { get; private set; }
        public int CurrentIndex { get; private set; }
        public Vector3 CurrentTargetPoint { get; private set; }
        public bool IsInitialized { get; private set; }
        public float CurrentMovementSpeed { get; private set; }
        public float CurrentRotationSpeed { get; private set; }
        public bool HasFinishedPath { get; private set; }
        public bool HasFinishedLooking { get; private set; }
        /// <summary>
        /// Last point of the current path, held in a Behavior Designer shared variable that is
        /// created once in Initialize and updated in place by each Move.
        /// </summary>
        public SharedVector3 FinalPathPoint { get; private set; }
        /// <summary>
        /// Invoked each time Tick reaches the final point of a Move-mode path; Look mode never
        /// invokes it.
        /// </summary>
        public Action OnMovementFinished { private get; set; }

        public float MovementSpeed
        {
            get { return _movementSpeed; }
            set { _movementSpeed = value; }
        }
        #endregion

        #region Methods
        private EMode _currentMode = EMode.Move;
        public void Initialize()
        {
            // Repeat calls return at once and keep the current path.
            if (IsInitialized) return;
            _body = GetComponent<Rigidbody>();
            FinalPathPoint = new SharedVector3();
            _singleMoveCachePath = new Vector3[1];
            // Starts with a one-point path at the current position, so the first Tick arrives at
            // once and marks the path finished.
            Move(_body.position);
            _elapsedTime = 0f;
            IsInitialized = true;
        }

        public void Move(Vector3 position)
        {
            _singleMoveCachePath[0] = position;
            Move(_singleMoveCachePath);
        }

        public void Move(Vector3[] path)
        {
            // The path must hold at least one point, or the indexing below throws. _elapsedTime is
            // left as is; it is reset only when a point is reached or the path finishes.
            CurrentPath = path;
            CurrentIndex = 0;
            CurrentTargetPoint = GetPointOnPath(CurrentPath, CurrentIndex);
            FinalPathPoint.Value = GetPointOnPath(CurrentPath, CurrentPath.Length - 1);
            // Switching back to Move mode here is what ends any Look started by LookAt.
            _currentMode = EMode.Move;
            HasFinishedPath = false;
        }

        public void Stop()
        {
            // Replaces the path with one point straight ahead at the deceleration distance, so
            // once warm-up no longer applies, the arrival curve slows the body over that distance
            // instead of halting it.
            Vector3 point = _body.position + _body.transform.forward * _arrivalDecelerationDistance;
            Move(point);
        }

        public static void MoveTowards(Rigidbody body, Vector3 targetPosition, float speed, float rotationSpeed,
            bool useRotationBasedMovement)
        {
            // If the body is already at the target, the normalized direction is zero, so the
            // direct step below does not move.
            Vector3 direction = (targetPosition - body.position).normalized;
            Vector3 forwardPosition = Vector3.zero;

            if (useRotationBasedMovement)
            {
                // Rotation-based mode steps along the body's current facing and takes only the
                // vertical part from the target direction, so the route curves as the rotation
                // catches up instead of heading straight at the point.
                Vector3 forwardDirection = body.transform.forward;
                forwardDirection.y = direction.y;
                forwardPosition = body.position + forwardDirection * speed;
                
                float distanceToTargetPosition = Vector3.Distance(body.position, targetPosition);
                float forwardDistanceToTargetPosition = Vector3.Distance(targetPosition, forwardPosition);
                // Within 0.5 of the target, a forward step that gets no closer can make the body
                // circle it, so the step is blended toward the direct one. Example: 0.25 away
                // gives t = 1 - 0.25 / 0.5 = 0.5, an even mix; 0.1 away gives t = 0.8.
                if (distanceToTargetPosition < 0.5f && forwardDistanceToTargetPosition >= distanceToTargetPosition)
                {
                    Vector3 directionForwardPosition = body.position + direction * speed;
                    float t = 1f - (distanceToTargetPosition / 0.5f);
                    forwardPosition = Vector3.Lerp(forwardPosition, directionForwardPosition, t);
                    Debug.LogWarning("Possible spiral of death. Correcting movement.");
                }
            }
            else
            {
                forwardPosition = body.position + direction * speed;
            }

            direction.y = 0f; // Zero out Y
            body.MovePosition(forwardPosition);
            // Flattening keeps the rotation a turn about the vertical axis; a target straight
            // above or below leaves a zero direction, and RotateTowards then returns without
            // turning.
            RotateTowards(body, direction, rotationSpeed);
        }

        public void MoveTowards(Vector3 targetPosition)
        {
            // Scales the serialized full speeds by the frame delta; Tick instead passes the
            // curve-adjusted current speeds with its own delta.
            MoveTowards(_body, targetPosition,
                MovementSpeed * Time.deltaTime,
                RotationSpeed * Time.deltaTime,
                _rotationBasedMovement);
        }

        public void LookAt(Vector3 point)
        {
            // Stop must come first, because it calls Move, which resets the mode and target that
            // the next lines overwrite. The path Stop sets stays unfinished while in Look mode,
            // since Look ticks do not move the body.
            Stop();
            // The target keeps this object's height so the look check and the rotation stay
            // horizontal.
            CurrentTargetPoint = new Vector3(point.x, transform.position.y, point.z);
            _currentMode = EMode.Look;
            HasFinishedLooking = false;
        }

        public static void RotateTowards(Rigidbody body, Vector3 direction, float rotationSpeed)
        {
            if (direction == Vector3.zero)
                return;
            var rotation = Quaternion.LookRotation(direction, Vector3.up);
            // rotationSpeed is a Slerp fraction of the remaining angle per call, not degrees, and
            // Slerp clamps it to 1. Example: RotationSpeed 5 at a 0.02 step covers 10% of the
            // remaining turn.
            var currentRotation = Quaternion.Slerp(body.rotation, rotation, rotationSpeed);
            body.MoveRotation(currentRotation);
        }

        public void RotateTowards(Vector3 direction)
        {
            RotateTowards(_body, direction, RotationSpeed * Time.deltaTime);
        }

        public bool IsLookingAtPoint(Vector3 point)
        {
            Vector3 direction = point - _body.position;
            return IsLookingInDirection(direction);
        }

        public bool IsLookingInDirection(Vector3 direction)
        {
            // Both vectors are flattened and normalized so only the heading counts; a facing
            // within one degree counts as looking.
            Vector3 forward = _body.transform.forward;
            direction.y = 0f;
            forward.y = 0f;
            direction = direction.normalized;
            forward = forward.normalized;

            return Mathf.Abs(Vector3.Angle(direction, forward)) < 1f;
        }
        #endregion

        #region Conditions
        #region CalculateSpeedProcess
        private float CalculateWarmUpSpeed(float maxSpeed, float warmUpTime, AnimationCurve warmUpAcceleration, float timeElapsed)
        {
            // Maps elapsed time onto curve input over the warm-up. Example: a warm-up of 0.5 s
            // with 0.25 s elapsed gives t = 0.5, so the speed is maxSpeed times the curve value at
            // 0.5.
            float t = timeElapsed / warmUpTime;
            var accelerationFactor = warmUpAcceleration.Evaluate(t);
            var result = maxSpeed * accelerationFactor;
            return result;
        }

        private float CalculateCooldownSpeed(float maxSpeed, float arrivalDistance, AnimationCurve arrivalAceleration, float distance)
        {
            // Input grows from 0 at the edge of the deceleration zone to 1 at the target. Example:
            // zone 2 and distance 0.5 give 1 - 0.25 = 0.75, so the speed is maxSpeed times the
            // curve value there.
            float current = 1 - distance / arrivalDistance;
            float decelerationFactor = arrivalAceleration.Evaluate(current);
            var result = maxSpeed * decelerationFactor;
            return result;
        }
        #endregion

        private bool IsWarmUpState(int currentPointIndex, float timeElapsed, float warmUpTime)
        {
            // Warm-up applies only to the first segment of a path, and only until the warm-up time
            // has passed.
            if (currentPointIndex > 0) return false;
            if (timeElapsed > warmUpTime) return false;
            return true;
        }

        private bool IsCooldownState(Vector3[] path, int currentPointIndex, float currentDistance, float arrivalDistance)
        {
            // Only the final point decelerates, so intermediate points are passed at full speed.
            if (currentPointIndex < path.Length - 1) return false;
            if (currentDistance > arrivalDistance) return false;
            return true;
        }

        private bool HasArrived(Rigidbody body, Vector3 targetPosition, float arrivalThreshold)
        {
            if (Vector3.Distance(targetPosition, body.position) > arrivalThreshold) return false;
            return true;
        }

        private bool HasPoint(Vector3[] path, int currentIndex)
        {
            if (currentIndex < 0) return false;
            if (currentIndex >= path.Length) return false;
            return true;
        }
        #endregion

        #region Operations
        private Vector3 GetPointOnPath(Vector3[] path, int currentIndex)
        {
            return path[currentIndex];
        }

        private float StartCountingTime()
        {
            return 0f;
        }

        private float RefreshElapsedTime(float elapsedTime, float deltaTime)
        {
            return elapsedTime + deltaTime;
        }
        #endregion

        #region Ticks
        public void Tick(float deltaTime)
        {
            if (_currentMode == EMode.Move)
            {
                if (HasFinishedPath) return;

                _elapsedTime = RefreshElapsedTime(_elapsedTime, deltaTime);

                //Reserve extra move for lerping (this is done to make the curves approach, otherwise it will
                //do a trapezoid because of frames and speed)
                bool isInMidPoint = CurrentIndex < CurrentPath.Length - 1;
                // One step's travel at full speed counts as arrival, so the body does not
                // overshoot and come back. Example: speed 4 at a 0.02 step gives 0.08; with a
                // mid-point distance of 0.5, an intermediate point counts as reached at 0.58, so
                // the turn toward the next point starts early.
                float arrivalDistance = MovementSpeed * deltaTime;
                if (isInMidPoint)
                    arrivalDistance += _midPointsArrivalDistance;

                if (HasArrived(_body, CurrentTargetPoint, arrivalDistance))
                {
                    // Advancing returns at once, so the body makes no move on this step; resetting
                    // elapsed time here does not restart warm-up, because warm-up applies only at
                    // index 0.
                    if (HasPoint(CurrentPath, CurrentIndex + 1))
                    {
                        CurrentIndex += 1;
                        CurrentTargetPoint = GetPointOnPath(CurrentPath, CurrentIndex);
                        _elapsedTime = StartCountingTime();
                        return;
                    }

                    // Snap to the closest path of the point
                    _body.MovePosition(CurrentTargetPoint);
                    // Zeroed speeds let readers such as the animator binder see the body as
                    // stopped.
                    CurrentMovementSpeed = 0;
                    CurrentRotationSpeed = 0;
                    _elapsedTime = 0;

                    // HasFinishedPath makes later Move ticks return early until the next Move
                    // call.
                    HasFinishedPath = true;
                    OnMovementFinished?.Invoke();
                }
                else
                {
                    float distanceToTargetPosition = Vector3.Distance(CurrentTargetPoint, _body.position);
                    // Warm-up is checked before deceleration, so on a single-point path a short
                    // move can still be accelerating when it enters the deceleration zone.
                    if (IsWarmUpState(CurrentIndex, _elapsedTime, _warmpUpTime))
                    {
                        CurrentMovementSpeed = CalculateWarmUpSpeed(MovementSpeed, _warmpUpTime, _warmUpAcceleration, _elapsedTime);
                        CurrentRotationSpeed = CalculateWarmUpSpeed(RotationSpeed, _warmpUpTime, _warmUpAcceleration, _elapsedTime);
                    }
                    else if (IsCooldownState(CurrentPath, CurrentIndex, distanceToTargetPosition, _arrivalDecelerationDistance))
                    {
                        CurrentMovementSpeed = CalculateCooldownSpeed(MovementSpeed, _arrivalDecelerationDistance, _arrivalDeceleration, distanceToTargetPosition);
                        CurrentRotationSpeed = CalculateCooldownSpeed(RotationSpeed, _arrivalDecelerationDistance, _arrivalDeceleration, distanceToTargetPosition);
                    }
                    else
                    {
                        CurrentMovementSpeed = MovementSpeed;
                        CurrentRotationSpeed = RotationSpeed;
                    }


                    // Rotation speed follows the same curve as movement, so turning also eases in
                    // and out.
                    MoveTowards(_body, CurrentTargetPoint,
                        CurrentMovementSpeed * deltaTime,
                        CurrentRotationSpeed * deltaTime,
                        _rotationBasedMovement);
                }
            }
            else if (_currentMode == EMode.Look && !HasFinishedLooking)
            {
                _elapsedTime = RefreshElapsedTime(_elapsedTime, deltaTime);
                // Once within one degree, HasFinishedLooking stops further Look ticks until the
                // next LookAt.
                if (IsLookingAtPoint(CurrentTargetPoint))
                {
                    HasFinishedLooking = true;
                    return;
                }

                Vector3 direction = (CurrentTargetPoint - _body.position).normalized;
                // Look mode turns at full RotationSpeed, with no warm-up or deceleration curve.
                RotateTowards(_body, direction, RotationSpeed * deltaTime);
            }
        }
        #endregion
    }
}
