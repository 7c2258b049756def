/*
 * Drives the on-screen figure of one customer. It turns requests from controller code into walks,
 * path moves, seat jumps and cabin exits performed by the Man component, and plays the matching
 * effects and sounds. Progress is written into the shared PeopleModel through TargetReached,
 * hasArrivedToZone and walkingOut, so other code reads state from the model rather than from this
 * view. Initialize must run before anything else, because almost every member reads _model. Walk
 * speed is chosen at the start of each walk, using the tutorial speed while any tutorial is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Pool;
using DG.Tweening;
using Pathfinding;
using UnityEngine;
using Zenject;
using Zaltanix.UnitWalk;
using Zaltanix.IdleMarket.Tutorial;
using Newtonsoft.Json.Linq;
using Sirenix.OdinInspector;
using PathFindingSystem = Zaltanix.IdleMarket.PathFinding.PathFindingSystem;
using Random = UnityEngine.Random;
namespace Zaltanix.IdleMarket.People
{
    public class PeopleView : MonoBehaviour
    {
        /// <summary>
        /// Compared with the squared planar distance, so the real threshold is 0.1 units. A man
        /// 0.05 away counts as arrived (0.0025 &lt; 0.01); one 0.2 away does not (0.04).
        /// </summary>
        private const float DISTANCE_TO_DIFFERENTIATE = 0.01f;
        
        [Inject]
        protected MarketSystem _marketSystem;
        
        [Inject]
        private UnitWalkSystem _unitWalkSystem;
        
        [Inject]
        private AudioSystem _audioSystem;
        
        [Inject]
        private PeopleSystem _peopleSystem;
        
        [Inject]
        private TutorialSystem _tutorialSystem;

        [HeaderAttribute("References")]
        [SerializeField]
        protected Man _man;

        [SerializeField]
        protected Transform _visualMan;
        
        

        [HeaderAttribute("Fx")] [SerializeField]
        protected ParticleSystem _payFx;
        [SerializeField] private ParticleSystem _angryFx;
        [SerializeField] private ParticleSystem _angryOfWaitingFx;
        [SerializeField] private ParticleSystem _sickFx;
        [SerializeField] private ParticleSystem _respawnFromCabinFx;

        [SerializeField] 
        private AudioClip[] _paySounds;
        [SerializeField]
        private AudioSource _audio;

        public Action OnSitOnTable;
        public Action OnLeaveTable;
        
        [HeaderAttribute("Parameters")]
        [SerializeField] private float _minClientSpawnTime = 0.1f;
        [SerializeField] private float _maxClientSpawnTime = 0.1f;
        
        protected PeopleModel _model;
        protected bool goingToParking;
        
        [DortanorInspectorLabel("引导时车速")] public float TutorialMoveSpeen = 15;

        public int peopleID => _model.id;

        [Inject] 
        protected zaltanix.corebase.IGameStaticModel StaticModel { get; private set; }

        /// <summary>
        /// Casts the shared configuration on every access; it must be a
        /// MarketConfigurationStaticModel or the cast throws.
        /// </summary>
        private Zaltanix.IdleMarket.Model.MarketConfigurationStaticModel _config
        {
            get { return (Zaltanix.IdleMarket.Model.MarketConfigurationStaticModel)StaticModel.GetConfiguration(); }
        }
        
        /// <summary>
        /// Stored in the model, not the view, so the flag is shared with any other code holding the
        /// same PeopleModel.
        /// </summary>
        [ReadOnly] public bool TargetReached
        {
            get { return _model.targetReached; }
            set
            {
                _model.targetReached = value;
            }
        }

        [ReadOnly]
        public bool hasArrivedToZone
        {
            get { return _model.hasArrivedToZone; }
            set
            {
                _model.hasArrivedToZone = value;
            }
        }

        private Action _onPathCompletedFunction;

        public float MovementSpeed => _config.clientSpeed;

        public Vector3 VisualWorldPosition => _visualMan.position;

        public GameObject VisualObject => _visualMan != null ? _visualMan.gameObject : null;
        
        /// <summary>
        /// Slot chosen in the model; used for surface parking routes and ignored when the car is
        /// underground.
        /// </summary>
        private int _parkingSlotIndex => _model.parkingSlot;
        private Coroutine _leaveCabinCorutine;

        public int Id => _model.id;
        
        public bool IsVIP => _model.isVIP;
        
        public bool isAngle;

        /// <summary>
        /// Full 3D comparison using Unity's approximate Vector3 equality, unlike the planar check
        /// in MoveToTargetPosition, which ignores height.
        /// </summary>
        public bool IsInTargetPosition => _man.transform.position == _model.targetPosition;

        /// <summary>
        /// Views come from a pool, so the flags of a previous customer are reset here. The figure
        /// gets new random visuals and starts hidden.
        /// </summary>
        public virtual void Initialize(PeopleModel model)
        {
            isAngle = false;
            goingToParking = false;
            _model = model;
            _man.Initialize();
            _man.RandomizeVisuals();
            Hide();
        }

        public void Dispose()
        {
        }

        public void Tick(float deltaTime)
        {
        }

        /// <summary>
        /// Kills any DOTween animation on the figure before the exit walk so it cannot keep moving
        /// the transform. hasArrivedToZone stays false until the walk ends.
        /// </summary>
        public virtual void ExitMarket()
        {
            CancelPersonAnimation();
            hasArrivedToZone = false;
            WalkToCar();
        }

        /// <summary>
        /// Same cleanup as ExitMarket, but the man walks off the map instead of to a car;
        /// OnWalkOutOfMapFinished ends it the same way a car arrival does.
        /// </summary>
        public virtual void ExitWalkingOutOfMap()
        {
            CancelPersonAnimation();
            hasArrivedToZone = false;
            WalkOutOfMap();
        }

        private void OnPersonFinishesPath(Man person)
        {
            TargetReached = true;
        }

        /// <summary>
        /// Setting walkingOut makes later MoveToTargetPosition path results be dropped, so a late
        /// path cannot pull the person back.
        /// </summary>
        private void WalkOutOfMap()
        {
            _model.walkingOut = true;
            OnWalkTaskStarted();
            _man.WalkOutOfMap(OnWalkOutOfMapFinished);
        }

        /// <summary>
        /// Route order: underground parking wins over VIP, and only a non-VIP surface car uses the
        /// parking slot index.
        /// </summary>
        protected virtual void WalkToCar()
        {
            _model.walkingOut = true;
            OnWalkTaskStarted();
            if (_model.IsCarParkedUnderground)
            {
                _man.WalkToCarInUndergroundParking(OnWalkToCarFinished);
            }
            else if (_model.isVIP) _man.WalkToVIPCar(OnWalkToCarFinished);
            else _man.WalkToCarInParking(_parkingSlotIndex, OnWalkToCarFinished);
        }

        /// <summary>
        /// Reaching the car hides the figure and sets both progress flags, which controller code
        /// can poll to finish the exit.
        /// </summary>
        private void OnWalkToCarFinished(Man man)
        {
            Hide();
            TargetReached = true;
            hasArrivedToZone = true;
        }

        public void OnWalkOutOfMapFinished(Man man = null)
        {
            Hide();
            TargetReached = true;
            hasArrivedToZone = true;
        }
        
        public void Angry()
        {
            isAngle = true;
            _angryFx.Play();
        }

        public void Sick()
        {
            _sickFx.Play();
        }
        
        private void OnGoToQueueSlotFinished()
        {
        }

        /// <summary>
        /// Picks the route by where the car is. The callback marks the target reached, clears
        /// goingToParking, then calls onFinished if one was given.
        /// </summary>
        public void GoToMarketSidewalk(Action onFinished = null)
        {
            OnWalkTaskStarted();
            if (this._model.IsCarParkedUnderground)
            {
                _man.WalkFromUndergroundParkingToMarketEntry(person =>
                {
                    OnPersonFinishesPath(person);
                    goingToParking = false;
                    onFinished?.Invoke();
                });   
            }
            else
            {
                _man.WalkFromParkingToMarketEntry(_parkingSlotIndex, person =>
                {
                    OnPersonFinishesPath(person);
                    goingToParking = false;
                    onFinished?.Invoke();
                });
            }
        }

        /// <summary>
        /// Read once per walk start, so a tutorial that starts or ends mid-walk changes the speed
        /// only on the next walk.
        /// </summary>
        private void OnWalkTaskStarted()
        {
            if (_tutorialSystem.IsAnyTutorialRunning)
            {
                _man.MovementSpeed = TutorialMoveSpeen;
            }
            else
            {
                _man.MovementSpeed =  MovementSpeed;
            }
        }

        public void GoFromBusToMarket(Action onFinished = null)
        {
            OnWalkTaskStarted();
            _man.WalkFromBusStopToMarket(person =>
            {
                OnPersonFinishesPath(person);
                goingToParking = false;
                onFinished?.Invoke();
            });
        }

        /// <summary>
        /// Any unfinished walk is stopped first. If the man is already within 0.1 units of the
        /// target in the XZ plane, the method finishes synchronously and calls onFinished at once.
        /// Otherwise it clears TargetReached and requests a path asynchronously.
        /// </summary>
        public void MoveToTargetPosition(Action onFinished = null)
        {
            if (!_man.HasFinishedPath)
            {
                _man.StopWalking();
            }

            var manPosition2D = new Vector2(_man.transform.position.x, _man.transform.position.z);
            var targetPosition2D = new Vector2(_model.targetPosition.x, _model.targetPosition.z);

            var delta = manPosition2D - targetPosition2D;
            
            if (Vector2.SqrMagnitude(delta) < DISTANCE_TO_DIFFERENTIATE)
            {
                TargetReached = true;
                _man.StopWalking();
                onFinished?.Invoke();
                return;
            }
            
            OnWalkTaskStarted();

            TargetReached = false;
            _man.CalculatePath(_man.transform.position, _model.targetPosition,
                (path, isLog1) =>
                {
                    // If the person started walking out before the path arrived, the result is
                    // discarded and onFinished is never called.
                    if (!_model.walkingOut) OnPathCalculationCompleted(path, onFinished);
                });
        }

        /// <summary>
        /// Repeats the distance check because the man or the target may have moved while the path
        /// was being calculated.
        /// </summary>
        private void OnPathCalculationCompleted(List<Vector3> path, Action onFinished=null)
        {
            TargetReached = false;
            var manPosition2D = new Vector2(_man.transform.position.x, _man.transform.position.z);
            var targetPosition2D = new Vector2(_model.targetPosition.x, _model.targetPosition.z);

            var delta = manPosition2D - targetPosition2D;

            if (Vector2.SqrMagnitude(delta) < DISTANCE_TO_DIFFERENTIATE)
            {
                TargetReached = true;
                _man.StopWalking();
                onFinished?.Invoke();
                return;
            }
            
            // onFinished runs only after MoveThrough reports the end of the path.
            _man.MoveThrough(path, person =>
            {
                OnPersonFinishesPath(person);
                TargetReached = true;
                onFinished?.Invoke();
            });
        }

        /// <summary>
        /// The start position comes from the parking controller: the shared underground spot, or
        /// the start spot of the model's surface slot.
        /// </summary>
        public virtual void SpawnPerson()
        {
            if (_model.IsCarParkedUnderground)
            {
                var position = _marketSystem.parkingController.GetUndergroundStartManPosition();
                SpawnAt(position);
            }
            else
            {
                var position = _marketSystem.parkingController.GetSlotStartManPosition(_model.parkingSlot);
                SpawnAt(position);
            }
        }

        public void SpawnAt(Vector3 point)
        {
            _visualMan.gameObject.SetActive(true);
            _visualMan.position = point;
        }

        public void CancelPersonAnimation()
        {
            _man.transform.DOKill();
        }

        public void Hide()
        {
            _man.StopWalking();
            _man.gameObject.SetActive(false);
        }

        public void ShowPayInCheckoutFeedback(double amount)
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Length - 1 can
            // be picked.
            _audio.PlayOneShot(_paySounds[UnityEngine.Random.Range(0, _paySounds.Length)]);
            _payFx.Play();
        }

        public void PlayPaySound()
        {
            // Integer Random.Range excludes 5, so the clip name ends in 1 to 4 and is looked up in
            // the REWARDS category.
            var name = $"cash_register_{UnityEngine.Random.Range(1, 5)}";
            var clip = _audioSystem.FindClip(name, AudioSystem.ECategory.REWARDS);
            _audio.PlayOneShot(clip);
            _payFx.Play();
        }

        public void ShowGoToCheckoutAngry()
        {
            _angryOfWaitingFx.Play();
        }

        private float CalculateTotalDistance(Vector3[] path)
        {
            var distance = Vector3.Distance(_man.transform.position, path[0]);

            for (var i = 0; i < (path.Length - 1); i++)
            {
                distance += Vector3.Distance(path[i], path[i + 1]);
            }

            return distance;
        }
        
        /// <summary>
        /// Lifts the target by 0.1 on y before placing the man, and marks the target reached
        /// without any walk.
        /// </summary>
        public void TeleportToPosition(Vector3 position)
        {
            _man.StopWalking();
            position.y += 0.1f;
            _man.transform.position = position;
            TargetReached = true;
        }
        
        /// <summary>
        /// Returns at once; WaitAndJump seats the man after waitTime. The handle is kept so
        /// ForceTerminateJumpToPosition can cut the wait short.
        /// </summary>
        public void JumpToPosition(Transform seat, Action<Transform> callback, float waitTime)
        {
            _man.StopWalking();
            
            waitAndJumpCoroutine = StartCoroutine(WaitAndJump(seat, callback, waitTime));
            
        }
        
        Coroutine waitAndJumpCoroutine;

        /// <summary>
        /// Does nothing unless a jump is still pending. Otherwise it seats the man now and notifies
        /// the target employee; unlike in WaitAndJump, neither the seat nor the employee is
        /// null-checked here.
        /// </summary>
        public void ForceTerminateJumpToPosition(Transform seat, Action<Transform> callback)
        {
            if (waitAndJumpCoroutine !=null)
            {
                StopCoroutine(waitAndJumpCoroutine);
                waitAndJumpCoroutine = null;
                SetInSeat(seat, callback);
                _model.targetEmployee.CustomerArrivedToSeat();
            }
            
            
        }

        /// <summary>
        /// The effect plays 0.1 s before seating, so the total delay stays waitTime. Example:
        /// waitTime 2 gives 1.9 s, then the effect, then 0.1 s. A null seat skips seating, but the
        /// employee is still notified when present. The handle is cleared at the end so a later
        /// force-terminate does nothing.
        /// </summary>
        private IEnumerator WaitAndJump(Transform seat, Action<Transform> callback, float waitTime)
        {
            yield return new WaitForSeconds(waitTime - 0.1f);
            _respawnFromCabinFx.Play();

            yield return new WaitForSeconds(0.1f);
            if (seat != null)
            {
                SetInSeat(seat, callback);
            }
            _model.targetEmployee?.CustomerArrivedToSeat();

            waitAndJumpCoroutine = null;
        }

        /// <summary>
        /// Parenting to the seat with a zero local position makes the man follow the seat. The
        /// callback runs last, after TargetReached is set.
        /// </summary>
        private void SetInSeat(Transform seat, Action<Transform> callback)
        {
            _man.StopWalking();
            _man.transform.parent = seat;
            _man.transform.forward = seat.forward;
            _man.transform.localPosition = Vector3.zero;
            _man.isOffSeat = false;
            TargetReached = true;
            callback.Invoke(seat);
        }

        /// <summary>
        /// Acts only while a delayed exit is pending, and then leaves immediately. goToWc defaults
        /// to false here, so the callback receives false even if the delayed call asked for the
        /// toilet.
        /// </summary>
        public void ForceTerminateLeaveCabin(Vector3 leaveCabinPosition, Action<bool> callback)
        {
            if (_leaveCabinCorutine !=null)
            {
                StopCoroutine(_leaveCabinCorutine);
                _leaveCabinCorutine = null;
                DoLeaveCabin(leaveCabinPosition, callback);
            }
            
            DortanorLog.Error(new []{"强制跳出 协程为空"});
        }
        
        /// <summary>
        /// A positive waitTime defers the exit through a coroutine whose handle
        /// ForceTerminateLeaveCabin checks. Zero or negative leaves at once, synchronously.
        /// </summary>
        public void LeaveCabin(float waitTime,Vector3 leaveCabinPosition, Action<bool> callback,bool goToWc = false)
        {
            if (_man != null)
            {
                _man.StopWalking();
                
                if (waitTime > 0)
                {
                    _leaveCabinCorutine = StartCoroutine(WaitAndLeaveCabin(waitTime,leaveCabinPosition, callback, goToWc));
                }
                else
                {
                    DoLeaveCabin(leaveCabinPosition, callback,goToWc);
                }
            }
            else
            {
                Debug.LogError("Man was null on LeaveCabin");
            }
        }

        /// <summary>
        /// Clears the handle after leaving, so a later ForceTerminateLeaveCabin finds nothing
        /// pending.
        /// </summary>
        private IEnumerator WaitAndLeaveCabin(float waitTime,Vector3 leaveCabinPosition, Action<bool> callback,bool goToWc = false)
        {
            yield return new WaitForSeconds(waitTime);
            DoLeaveCabin(leaveCabinPosition, callback, goToWc);
            _leaveCabinCorutine = null;
        }

        /// <summary>
        /// Reparents the man back under this view, places him at the exit, marks him off-seat and
        /// plays the effect. The callback receives goToWc before the rotation is reset to identity.
        /// </summary>
        private void DoLeaveCabin(Vector3 leaveCabinPosition, Action<bool> callback,bool goToWc = false)
        {
            if (_man!=  null)
            {
                _man.transform.parent = this.transform;
                _man.transform.position = leaveCabinPosition;
                _man.isOffSeat = true;
                _respawnFromCabinFx.Play();
                callback.Invoke(goToWc);
                _man.transform.rotation = Quaternion.identity;
            }
            else
            {
                Debug.LogError("Man was null on WaitAndLeaveCabin");
            }
        }
        
        /// <summary>
        /// Read from the Man transform, while VisualWorldPosition reads _visualMan.
        /// </summary>
        public Vector3 GetManWorldPosition()
        {
            return _man.transform.position;
        }

        public  void StopWalking()
        {
            _man.StopWalking();
        }
    };
}
