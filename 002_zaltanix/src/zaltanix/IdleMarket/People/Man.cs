/*
 * Controls one walking person in the market scene. It picks a random walking speed, size and car
 * mesh, plays the walk or idle clip, and sends the person along waypoint lists built from the
 * market view or the parking controller. Every Walk method builds a point list and hands it to
 * MoveThrough, which copies it, offsets it for follower slots 1–3 and passes it to the injected
 * walk controller. The controller calls back through IUnitWalkEvents: segment ends turn the person
 * with a short tween, and path completion switches to idle and fires the one-shot callback stored
 * by MoveThrough. Initialize must run before any walking, because it records the parent for
 * ResetToParent and wires the controller to this object.
 */
using System;
using System.Collections.Generic;
using Zaltanix.UnitWalk;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.Market;
using UTools;
using Dortanor;

namespace Zaltanix.IdleMarket.People
{
    public class Man : MonoBehaviour, IUnitWalkEvents
    {
        [Header("References")]
        [SerializeField]
        private Animation _animation;
        [SerializeField]
        private AnimationClip _idleClip;
        [SerializeField]
        private AnimationClip _walkClip;
        [SerializeField]
        private SkinnedMeshRenderer _carMeshFilter;
        [SerializeField]
        private UnitWalkController _walkController;

        [Header("Parameters")]
        [SerializeField]
        private float _minMovementSpeed = 5f;
        [SerializeField]
        private float _maxMovementSpeed = 5.5f;
        /// <summary>
        /// The x component bounds both horizontal scale axes and the y component bounds vertical
        /// scale, as SelectRandomSize reads them.
        /// </summary>
        [SerializeField]
        private Vector2 _minSize = Vector2.one;
        [SerializeField]
        private Vector2 _maxSize = Vector2.one;

        [Header("Resources")]
        [SerializeField]
        private Mesh[] _carVisualMeshes;

        [Space]
        [DortanorInspectorLabel("是否是离座状态")]
        public bool isOffSeat = true;

        [HideInInspector]
        public int index;

        private Transform parentTransform;

        [Inject]
        private UnitWalkSystem _unitWalkSystem;
        [Inject]
        private MarketSystem _marketSystem;

        private Action<Man> _onPathFinished;

        /// <summary>
        /// Forwards straight to the controller, so a value set before Initialize is overwritten by
        /// the random speed chosen there.
        /// </summary>
        public float MovementSpeed { get => _walkController.speedForPath; set => _walkController.speedForPath = value; }
        public bool HasFinishedPath { get; private set; }


        public bool IsMoving
        {
            get => _animation.clip;
            // Both branches stop all playing clips before starting the chosen one, so walk and
            // idle never blend; nothing happens without an Animation component.
            set
            {
                if (_animation != null )
                {
                    if (value)
                    {
                        _animation.clip = _walkClip;
                        _animation.Play(name:_walkClip.name, PlayMode.StopAll);
                    }
                    else
                    {
                        _animation.clip = _idleClip;
                        _animation.Play(name:_idleClip.name, PlayMode.StopAll);
                    }
                }
            }
        }

        Action<Man> OnPathFinished { get => _onPathFinished; set => _onPathFinished = value; }

        public void ResetToParent()
        {
            // Restores the parent recorded in Initialize; before Initialize the field is null and
            // this unparents the transform to the scene root.
            transform.parent = parentTransform;
        }

        public void Initialize()
        {
            parentTransform = transform.parent;
            
            // Passing this object to the controller is what routes OnPathCompleted and
            // OnSegmentCompleted back here.
            var speed = UnityEngine.Random.Range(_minMovementSpeed, _maxMovementSpeed);
            _walkController.speedForPath = speed;
            _walkController.Initialize(_unitWalkSystem, transform, this, false);

            var speedMultiplier = 1f;
            if(_minMovementSpeed != _maxMovementSpeed)
            {
                // Maps the speed's place in the range onto a 0.8–1.2 clip-speed factor, so faster
                // walkers animate faster. Example: with 5 and 5.5, a speed of 5.25 gives t = 0.5
                // and a factor of 1.0, and 5.5 gives 1.2. With equal bounds the factor stays 1,
                // which also avoids dividing by zero.
                speedMultiplier = Mathf.Lerp(0.8f, 1.2f, (speed - _minMovementSpeed) / (_maxMovementSpeed - _minMovementSpeed));
            }


            // A state is missing if the clip was never added to the Animation component; those
            // cases are skipped below.
            var walkState = _animation[_walkClip.name];
            var idleState = _animation[_idleClip.name];
            if (walkState != null)
            {
                walkState.speed = speedMultiplier;
            }
            if (idleState != null)
            {
                idleState.speed = speedMultiplier;
            }
        }

        public void OnPathCompleted()
        {
            // Setting IsMoving to false swaps to the idle clip at the end of every path.
            HasFinishedPath = true; IsMoving = false;
            var onPathFinished = OnPathFinished;
            // Cleared before the call so each callback fires at most once per path.
            OnPathFinished = null;
            onPathFinished?.Invoke(this);
        }

        public void OnSegmentCompleted(Vector3 newDirection)
        {
            if (this.transform != null)
            {
                // Flattening the direction keeps the turn a pure yaw, so the person never tilts up
                // or down on sloped segments.
                newDirection.y = 0;
                // Kills every tween targeting this transform, including an unfinished turn from
                // the previous segment or a running Jump.
                this.transform.DOKill();
                var lookTargetPos = this.transform.position + newDirection;
                // The turn is skipped for a zero direction or when the look target lies within
                // about 0.32 units of world origin (squared distance 0.1).
                if (newDirection != Vector3.zero && lookTargetPos.sqrMagnitude > 0.1f)
                {
                    this.transform.DOLookAt(lookTargetPos, 0.2f);
                }
            }
            else
            {
                Debug.Log("Man has lost its transform and it's trying to access from OnSegmentCompleted");
            }
        }

        public void RandomizeVisuals()
        {
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length
            // - 1 can be chosen; the array needs at least one mesh or indexing throws.
            _carMeshFilter.sharedMesh = _carVisualMeshes[UnityEngine.Random.Range(0, _carVisualMeshes.Length)];

            transform.localScale = SelectRandomSize();
        }

        private Vector3 SelectRandomSize()
        {
            var x = UnityEngine.Random.Range(_minSize.x, _maxSize.x);
            var z = UnityEngine.Random.Range(_minSize.y, _maxSize.y);

            // Example: x = 1.1 and a vertical value of 0.9 give scale (1.1, 0.9, 1.1), keeping the
            // footprint square.
            return new Vector3(x, z, x);
        }

        public void CalculatePath(Vector3 startPoint, Vector3 endPoint, Action<List<Vector3>, bool> onPathCalculationFinished)
        {
            _walkController.CalculatePath(startPoint, endPoint, onPathCalculationFinished);
        }

        public void StopWalking()
        {
            // HasFinishedPath is set here without invoking the stored OnPathFinished callback.
            _walkController.ForceStopWalk();
            HasFinishedPath = true; IsMoving = false;
        }

        public void WalkOutOfMap(Action<Man> onFinished = null)
        {
            // The current position is the first waypoint so the walk starts where the person
            // stands; MoveThrough later overwrites index 0 with it anyway.
            var path = new List<Vector3> { transform.position };

            foreach (var point in _marketSystem.View.BusOnFootExitPath)
            {
                path.Add(point.position);
            }

            MoveThrough(path, onFinished);
        }


        public void WalkToCarInUndergroundParking(Action<Man> onFinished = null)
        {
            var path = new List<Vector3> { transform.position };

            path.AddRange(_marketSystem.parkingController.CreatePathToMoveFromMarketToUndergroundParking());

            MoveThrough(path, onFinished);
        }

        public void WalkToCarInParking(int slotIndex, Action<Man> onFinished = null)
        {
            var path = new List<Vector3> { transform.position };

            path.AddRange(_marketSystem.parkingController.CreatePathFromMarketToSlot(slotIndex));

            MoveThrough(path, onFinished);
        }

        public void WalkToVIPCar(Action<Man> onFinished = null)
        {
            var path = new List<Vector3> { transform.position };

            path.AddRange(_marketSystem.parkingController.CreatePathFromMarketToVIPCar());

            MoveThrough(path, onFinished);
        }

        public void WalkFromParkingToMarketEntry(int slotIndex, Action<Man> onFinished = null)
        {
            var path = new List<Vector3> { transform.position };

            path.AddRange(_marketSystem.parkingController.CreatePathFromSlotToMarket(slotIndex));

            MoveThrough(path, onFinished);
        }

        public void WalkFromUndergroundParkingToMarketEntry(Action<Man> onFinished = null)
        {
            // Unlike the other walks, the current position is not prepended; the path starts at
            // the parking controller's first point.
            var path = new List<Vector3>();

            path.AddRange(_marketSystem.parkingController.CreatePathToMoveFromUndergroundToMarket());

            MoveThrough(path, onFinished);
        }

        public void WalkFromBusStopToMarket(Action<Man> onFinished = null)
        {
            var path = new List<Vector3> { transform.position };

            foreach (var point in _marketSystem.View.BusOnFootEntryPath)
            {
                path.Add(point.position);
            }

            MoveThrough(path, onFinished);
        }

        public void MoveThrough(List<Vector3> path, Action<Man> onFinished = null)
        {
            if (isOffSeat == false)
            {
                // Reads names three and four levels up; this requires that deep a parent chain, or
                // it throws a NullReferenceException.
                var parentName = transform.parent.parent.parent.name;
                var parent2Name = transform.parent.parent.parent.parent.name;
                if (!string.IsNullOrEmpty(parentName) && !string.IsNullOrEmpty(parent2Name))
                {
                    DortanorLog.Error("强行暂停行走", parentName, parent2Name);
                }
                IsMoving = false;
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                return;
            }
            // Copying keeps the caller's list and the scene waypoint data unchanged by the offsets
            // below.
            List<Vector3> randomPath = new List<Vector3>(path);
            this.AddRandomness(randomPath, this.index);

            HasFinishedPath = false;
            IsMoving = true;
            // Stored before the controller starts so OnPathCompleted finds it; it replaces any
            // callback from an earlier unfinished walk.
            OnPathFinished = onFinished;

            _walkController.MoveWithPath(randomPath);
        }

        public Sequence Jump(Vector3 point, Vector3 lookDirection)
        {
            var sequence = DOTween.Sequence();

            // A zero direction cannot build a LookRotation, so an empty sequence is returned and
            // the person neither stops nor jumps.
            if (lookDirection == Vector3.zero)
                return sequence;

            var lookRotation = Quaternion.LookRotation(lookDirection).eulerAngles;

            // Stopping through a callback makes the walk halt when the sequence actually plays,
            // not when it is built.
            sequence.AppendCallback(() => { StopWalking(); });
            // One hop of 1 unit height over 0.5 seconds; the joined rotation runs over the same
            // half second.
            sequence.Append(transform.DOJump(point, 1f, 1, 0.5f));
            sequence.Join(transform.DORotate(lookRotation, 0.5f));

            return sequence;
        }

        public void Teleport(Vector3 point)
        {
            // Stopping first keeps the walk controller from continuing to move the person after
            // the position jump.
            StopWalking();

            transform.position = point;
        }

        public void Teleport(Vector3 point, Vector3 lookDirection)
        {
            StopWalking();

            transform.position = point;
            if (lookDirection != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(lookDirection);
            }
        }

        private List<Vector3> AddRandomness(List<Vector3> path, int index)
        {
            // A path with fewer than two points is returned as is, and its first point is not
            // replaced.
            if (path.Count < 2)
                return path;

            switch(index)
            {
                case 1:
                    AddRandomnessForFirstFollower(path);
                    break;
                case 2:
                    AddRandomnessForSecondFollower(path);
                    break;
                case 3:
                    AddRandomnessForThirdFollower(path);
                    break;
            }
            // Index 0 is never offset by the loops below and is set to the live position, so the
            // walk begins from where the person actually stands.
            path[0] = this.transform.position;

            return path;
        }

        public static Vector3 CalculateRandomPointForFollower(int followerID, Vector3 point)
        {
            switch (followerID)
            {
                case 1:
                    point = CalculateRandomPointForFirstFollower(point);
                    break;
                case 2:
                    point = CalculateRandomPointForSecondFollower(point);
                    break;
                case 3:
                    point = CalculateRandomPointForThirdFollower(point);
                    break;
            }
            return point;
        }

        private static Vector3 CalculateRandomPointForFirstFollower(Vector3 point)
        {
            // Both bounds are equal, so Random.Range returns exactly 0.5 and every point shifts by
            // (+0.5, 0, -0.5).
            var radius = GetRandom(0.5f, 0.5f);
            return point + new Vector3(radius, 0, -radius);
        }

        private static Vector3 CalculateRandomPointForSecondFollower(Vector3 point)
        {
            // Returns exactly 0.5, giving a fixed shift of (-0.5, 0, -0.5), mirroring the first
            // follower across the z axis.
            var radius = GetRandom(0.5f, 0.5f);
            return point + new Vector3(-radius, 0, -radius);
        }

        private static Vector3 CalculateRandomPointForThirdFollower(Vector3 point)
        {
            // Returns exactly 1.0, so the third follower stays one unit behind on z: (0, 0, -1).
            var radius = GetRandom(1.0f, 1.0f);
            return point + new Vector3(0, 0, -radius);
        }

        private static List<Vector3> AddRandomnessForFirstFollower(List<Vector3> path)
        {
            // Starts at 1 so the starting point is left for AddRandomness to set to the current
            // position.
            for (int i = 1; i < path.Count; i++)
            {
                path[i] = CalculateRandomPointForFirstFollower(path[i]);
            }
            return path;
        }

        private static List<Vector3> AddRandomnessForSecondFollower(List<Vector3> path)
        {
            for (int i = 1; i < path.Count; i++)
            {
                path[i] = CalculateRandomPointForSecondFollower(path[i]);
            }
            return path;
        }

        private static List<Vector3> AddRandomnessForThirdFollower(List<Vector3> path)
        {
            for (int i = 1; i < path.Count; i++)
            {
                path[i] = CalculateRandomPointForThirdFollower(path[i]);
            }
            return path;
        }

        private static float GetRandom(float minRange, float maxRange)
        {
            // The float overload includes both bounds, so equal bounds return that value.
            return UnityEngine.Random.Range(minRange, maxRange);
        }
    }
}
