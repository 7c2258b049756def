using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

namespace Zaltanix.UnitWalk
{
    using ABPath = Pathfinding.ABPath;

    /// <summary>
    /// Drives one figure along a ring of segments in its UnitWalkModel and mirrors the segment
    /// being read into the shared native array, slot jobHandle, that UnitWalkJob reads.
    /// </summary>
    public class UnitWalkController : MonoBehaviour
    {
        /// <summary>
        /// Degrees. Only a bend sharper than this between two legs is rounded into a curve.
        /// </summary>
        protected const float _angleToSetAsCurve = 5f;
        /// <summary>
        /// World units cut back from each side of a rounded corner. Legs shorter than this
        /// overshoot the corner point.
        /// </summary>
        protected const float _curveTurnDistance = 1.4f;
        public const bool ENABLE_CURVE = true;
        public const bool DISABLE_CURVE = false;
        [DortanorInspectorLabel("是否开启特效")] 
        public bool isOpenEffect = true;
        
        [SerializeField]
        private Seeker _seeker;
        
        public float speedForPath;
        private bool _initialized;
        private ABPath _calculatedPath;


        /// <summary>
        /// Index into the system's segment and transform arrays. It stays -1 until Initialize runs.
        /// </summary>
        public int jobHandle
        {
            get { return _myJobHandle; }
        }

        private UnitWalkModel _model = new UnitWalkModel();

        private UnitWalkSystem _unitWalkSystem;
        private IUnitWalkEvents _eventReceiver;

        private string _pointFromName;
        private string _pointToName;
        private int _myJobHandle = -1;
        private Vector3 _lastPointInPath;
        private Vector3 _lastDirectionInPath;
        private Transform _visualUnit;

        private bool _isManualPathCalculating;
        private Action<List<Vector3>, bool> _manualPathCalculationCallback;

        [SerializeField]
        protected ParticleSystem _transferFx;

        bool isLog = false;
        /// <summary>
        /// Can be called again for reuse. The unit is only registered with the system on the first
        /// call, so a pooled figure keeps its handle.
        /// </summary>
        public void Initialize(UnitWalkSystem unitWalkSystem, Transform visualUnit, IUnitWalkEvents eventReceiver, bool enableCurves = false)
        {
            _unitWalkSystem = unitWalkSystem;
            _eventReceiver = eventReceiver;
            _visualUnit = visualUnit;
            if (_initialized == false)
            {
                _myJobHandle = unitWalkSystem.AddNewUnit(visualUnit);
            }

            // ResetPathfinding reads and writes through the handle, so it must run after the
            // handle is assigned.
            ResetPathfinding();
            
            if (enableCurves)
            {
                // Curves are never switched off again here, so passing false on a later call keeps
                // them on.
                _model.useCurves = true;
            }
            _initialized = true;
        }

        private void ResetPathfinding()
        {
            // Writing inUse = 0 to the native slot makes the job stop moving this transform.
            UnitWalkSegment initialSegment = _unitWalkSystem.GetSegment(_myJobHandle);
            initialSegment.inUse = 0;
            _unitWalkSystem.SetSegment(_myJobHandle,initialSegment);
            
            ResetSegments();

            if (_seeker != null)
            {
                // Removing the handler before adding it keeps repeated Initialize calls from
                // registering it twice.
                _seeker.pathCallback -= OnPathCalculationCompleted;
                _seeker.pathCallback += OnPathCalculationCompleted;
            }
        }

        /// <summary>
        /// Borrows the seeker only to compute a route. The answer goes to onPathCalculated and the
        /// unit does not move. The bool passed back is isLog, which is always false here.
        /// </summary>
        public void CalculatePath(Vector3 startPoint, Vector3 endPoint, Action<List<Vector3>, bool> onPathCalculated)
        {
            _isManualPathCalculating = true;
            _manualPathCalculationCallback = onPathCalculated;
            _seeker.StartPath(startPoint, endPoint);
        }

        private void OnManualPathCalculationFinished(Path path)
        {
            _isManualPathCalculating = false;
            _manualPathCalculationCallback?.Invoke(path.vectorPath, isLog);
        }

        /// <summary>
        /// An empty from name skips the cache both on lookup and on save. On a hit, the seeker is
        /// never asked.
        /// </summary>
        public void MoveWithPathfinding(Vector3 fromPoint, Vector3 targetPoint, string from = "", string to = "")
        {
            //If we are using the manual path calculator, we can't move
            if (_isManualPathCalculating)
            {
                return;
            }

            // Stops any current walk before anything else, so the ring buffer is empty before the
            // cache or the new path fills it.
            ForceStopWalk();
            _pointFromName = from;
            _pointToName = to;
            if (from != "")
            {
                UnitWalkModel cacheModel = _unitWalkSystem.GetFromCache(from, to);
                if (cacheModel != null)
                {
                    OnPathcompleteFromCache(cacheModel);
                    return;
                }
            }

            _seeker.CancelCurrentPathRequest();
            _seeker.StartPath(fromPoint, targetPoint);
        }

        private void SetNativeSegment(UnitWalkSegment segment)
        {
            _unitWalkSystem.SetSegment(_myJobHandle, segment);
        }

        /// <summary>
        /// Seeker callback. Manual requests are only forwarded, and only ABPath results move the
        /// unit.
        /// </summary>
        private void OnPathCalculationCompleted(Path _p)
        {
            if (_isManualPathCalculating)
            {
                OnManualPathCalculationFinished(_p);
                return;
            }
            ABPath path = _p as ABPath;
            if (path == null)
            {
                throw new Exception("This function only handles ABPaths, do not use special path types");
            }
            
            
            // Increase the reference count on the path.
            // This is used by the caching system to be able
            // to know when it is safe to pool a path for
            // example. It will also check for if the path should be
            // destroyed.
            // See Pathfinding.Path.Claim
            path.Claim(this);
            // A failed path is released at once and the unit stays stopped, because ForceStopWalk
            // has already run and no event fires.
            if (path.error)
            {
                path.Release(this);
                return;
            }

            // Keeps one claimed path at a time. The previous one is released so the pool can reuse
            // it.
            if (_calculatedPath != null)
            {
                _calculatedPath.Release(this);
            }
            
            _calculatedPath = path;
            
            ResolvePath(path.vectorPath);
            StartWalk();

        }

        /// <summary>
        /// Reports the first heading, publishes the first segment to the job, then joins the active
        /// list that ProcessEvents polls.
        /// </summary>
        private void StartWalk()
        {
            _eventReceiver.OnSegmentCompleted(GetCurrentSegment().Direction);
            SetNativeSegment(GetCurrentSegment());
            _unitWalkSystem.AddUnitActive(this);
        }

        /// <summary>
        /// Copies the cached segments and retimes them from the system's GetCurrentTime. The copy
        /// stops at the first slot that is not in use.
        /// Transfer segments keep their 0.01 s jump; the others are retimed as distance /
        /// speedForPath. The route's end is kept for FinishInstantly.
        /// </summary>
        private void OnPathcompleteFromCache(UnitWalkModel cacheModel)
        {
            float lastExitTime = _unitWalkSystem.GetCurrentTime();
            _model.CurrentReadSegment = 0;
            _model.CurrentWriterSegment = 0;
            // Loops over this unit's ring length, which equals the cached model's length because
            // both are MAX_SEGMENTS.
            for (int i = 0; i < _model.Segments.Length; i++)
            {
                UnitWalkSegment originalSegment = cacheModel.Segments[i];
                if (originalSegment.inUse != 1)
                {
                    break;
                }

                float movementDuration = originalSegment.isTransferPoitnt == 1 ? (float)originalSegment.MaxTimeToReachEnd : (originalSegment.End - originalSegment.Start).magnitude / speedForPath;
                float exitTime = lastExitTime + movementDuration;

                originalSegment.StartTime = lastExitTime;
                originalSegment.EndTime = exitTime;
                originalSegment.MaxTimeToReachEnd = exitTime - lastExitTime;
                lastExitTime = exitTime;
                _model.Segments[i] = originalSegment;
                _lastPointInPath = originalSegment.End;
                _lastDirectionInPath = originalSegment.Direction;
                _model.CurrentWriterSegment = (_model.CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
            }
            
            StartWalk();
        }

        /// <summary>
        /// Provides a prebuilt path to the unit walk controller. 
        /// </summary>
        /// <param name="pathPoints"></param>
        public void MoveWithPath(List<Vector3> pathPoints)
        {
            if (_seeker != null)
            {
                _seeker.CancelCurrentPathRequest();
            }
            ForceStopWalk();
            _pointFromName = "";
            ResolvePath(pathPoints);
            StartWalk();
        }

        /// <summary>
        /// Point turnDistance along a to b from a. Example: a=(0,0,0), b=(5,0,0), distance 1.4
        /// gives (1.4,0,0).
        /// </summary>
        Vector3 CalculateInTurnPoint(Vector3 a, Vector3 b, float turnDistance)
        {
            Vector3 dir = (b - a).normalized;
            return a + dir * turnDistance;
        }

        /// <summary>
        /// Point turnDistance back from b toward a. Example: a=(0,0,0), b=(5,0,0), distance 1.4
        /// gives (3.6,0,0).
        /// </summary>
        private Vector3 CalculateOutTurnPoint(Vector3 a, Vector3 b, float turnDistance)
        {
            Vector3 dir = (b - a).normalized;
            return b - dir * turnDistance;
        }
        
        /// <summary>
        /// Reads the path points into the segments of this unit
        /// Then you can use the start walk event to start walking
        /// </summary>
        private void ResolvePath(List<Vector3> pathPoints)
        {
            double lastExitTime = 0;
            float baseTime = _unitWalkSystem.GetCurrentTime();

            if (pathPoints.Count < 2)
            {
                return;
            }
            
            // Snaps the controller's own transform to the start. The moved visual is the one
            // registered in the system.
            transform.position = pathPoints[0];

            int i = 0;
            Vector3 previousPoint = pathPoints[0];
            while (i < pathPoints.Count - 1)
            {
                bool isCurve = false;
                Vector3 currentPoint = pathPoints[i + 1];
                
                if (_model.useCurves)
                {
                    // A corner needs a following point, so the last leg is always straight.
                    if ((pathPoints.Count > i + 2))
                    {
                        Vector3 outPoint = pathPoints[i + 2];
                        Vector3 dirIn = (currentPoint - previousPoint).normalized;
                        Vector3 dirOut = (outPoint - currentPoint).normalized;

                        float angleInOut = Vector3.Angle(dirIn, dirOut);
                        // A rounded corner writes two segments: the straight part up to 1.4 before
                        // the corner, then a curve through the corner to 1.4 after it, pivoting on
                        // the corner. The next leg then starts from the curve's exit point.
                        if (Mathf.Abs(angleInOut) > _angleToSetAsCurve)
                        {
                            isCurve = true;
                            Vector3 outTurnPoint = CalculateOutTurnPoint(previousPoint, currentPoint, _curveTurnDistance);
                            Vector3 inTurnPoint = CalculateInTurnPoint(currentPoint, outPoint, _curveTurnDistance);
                
                            lastExitTime += AddNewSegment(baseTime + lastExitTime, previousPoint, outTurnPoint, false, Vector3.zero);
                            lastExitTime += AddNewSegment(baseTime + lastExitTime, outTurnPoint, inTurnPoint, true, currentPoint);
                            
                            previousPoint = inTurnPoint;
                            i++;
                        }
                    }
                }

                if (_model.useCurves == false || (isCurve == false))
                {
                    lastExitTime += AddNewSegment(baseTime + lastExitTime, previousPoint, currentPoint, false, Vector3.zero);
                    previousPoint = currentPoint;
                    i++;
                }
            }

            _lastPointInPath = pathPoints[pathPoints.Count - 1];
            // Used by FinishInstantly. Two consecutive equal points give a zero vector.
            _lastDirectionInPath = (pathPoints[pathPoints.Count - 1] - pathPoints[pathPoints.Count - 2]).normalized;
            
            //If the path is cached, we can save this path to being used in the future
            if (_pointFromName != "")
            {
                // The cache keeps a copy of the segments, so later resets and walks leave it intact.
                _unitWalkSystem.AddToCache(_pointFromName,_pointToName ,_model);
            }
        }

        /// <summary>
        /// Resets the data for all the segments in this unit
        /// </summary>
        private void ResetSegments()
        {
            // Arrays of structs are already zeroed. This creates slots only on the first use and
            // then marks every slot unused. StartTime = -1 is the "empty" marker checked by
            // GetCurrentSegment and GetNextSegment.
            for (int i = 0; i < UnitWalkModel.MAX_SEGMENTS; i++)
            {
                if (_initialized == false)
                {
                    _model.Segments[i] = new UnitWalkSegment();
                }
                _model.Segments[i].StartTime = -1;
                _model.Segments[i].inUse = 0;
                _model.Segments[i].isCurve = 0;
            }

            _model.CurrentReadSegment = 0;
            _model.CurrentWriterSegment = 0;
        }

        /// <summary>
        /// Adds a new segment to be read
        /// </summary>
        /// <param name="from">Starting point for the segment</param>
        /// <param name="to">Destination point for the segment</param>
        /// <returns>Time it takes to fully travel this segment</returns>
        private double AddNewSegment(double startTime, Vector3 from, Vector3 to, bool isCurve, Vector3 curvePivotPoint)
        {
            double movementDuration = 0;
            // A change of more than 50 along z makes this a transfer: the segment lasts only 0.01
            // s, so the figure jumps, and the transfer effect fires when the segment before it
            // completes.
            if (Mathf.Abs(to.z - from.z) > 50)
            {
                Vector3 dir = (to - from).normalized;    
                // for飞机场景 直接移动到目的地的点
                _model.Segments[_model.CurrentWriterSegment].inUse = 1;
                _model.Segments[_model.CurrentWriterSegment].StartTime = startTime;
                _model.Segments[_model.CurrentWriterSegment].Start = from;
                _model.Segments[_model.CurrentWriterSegment].Direction = dir;
                _model.Segments[_model.CurrentWriterSegment].End = to;
                _model.Segments[_model.CurrentWriterSegment].isCurve = isCurve == true? 1 : 0;
                _model.Segments[_model.CurrentWriterSegment].curvePivotPoint = curvePivotPoint;
                float distance = (to - from).magnitude;
                _model.Segments[_model.CurrentWriterSegment].MaxTimeToReachEnd = 0.01f;
                _model.Segments[_model.CurrentWriterSegment].isTransferPoitnt = 1;
                _model.Segments[_model.CurrentWriterSegment].Displacement = to - from;
                movementDuration = _model.Segments[_model.CurrentWriterSegment].MaxTimeToReachEnd;
                _model.Segments[_model.CurrentWriterSegment].EndTime = startTime + movementDuration; //This is cheaper to do, we just need to be careful when using the same path for two characters
                _model.CurrentWriterSegment = (_model.CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS; //Next segment, or the first if this is the last
            }
            else
            {
                Vector3 dir = (to - from).normalized;

                _model.Segments[_model.CurrentWriterSegment].inUse = 1;
                _model.Segments[_model.CurrentWriterSegment].StartTime = startTime;
                _model.Segments[_model.CurrentWriterSegment].Start = from;
                _model.Segments[_model.CurrentWriterSegment].Direction = dir;
                _model.Segments[_model.CurrentWriterSegment].End = to;
                _model.Segments[_model.CurrentWriterSegment].isCurve = isCurve == true? 1 : 0;
                _model.Segments[_model.CurrentWriterSegment].curvePivotPoint = curvePivotPoint;
                float distance = (to - from).magnitude;
                _model.Segments[_model.CurrentWriterSegment].MaxTimeToReachEnd = distance / speedForPath;
                _model.Segments[_model.CurrentWriterSegment].isTransferPoitnt = 0;
                _model.Segments[_model.CurrentWriterSegment].Displacement = to - from;
                movementDuration = _model.Segments[_model.CurrentWriterSegment].MaxTimeToReachEnd;
                _model.Segments[_model.CurrentWriterSegment].EndTime = startTime + movementDuration; //This is cheaper to do, we just need to be careful when using the same path for two characters
                _model.CurrentWriterSegment = (_model.CurrentWriterSegment + 1) % UnitWalkModel.MAX_SEGMENTS; //Next segment, or the first if this is the last
            }

            // The writer has wrapped around onto the reader, so unread segments are overwritten.
            // This is only logged.
            if (_model.CurrentWriterSegment == _model.CurrentReadSegment)
            {
                Debug.LogError("#Character# CharacterGameplayModel: Overwriting segments");
            }

            return movementDuration;

        }

        /// <summary>
        /// Gets the current segment, used to calculate the position
        /// </summary>
        /// <returns>UnitWalkSegment</returns>
        private UnitWalkSegment GetCurrentSegment()
        {
            // An empty slot yields a default segment with inUse 0, which callers treat as the end
            // of the path.
            if (_model.Segments[_model.CurrentReadSegment].StartTime == -1)
            {
                return new UnitWalkSegment();
            }
            return _model.Segments[_model.CurrentReadSegment];
        }

        /// <summary>
        /// Gets the next segment, used to calculate the position
        /// </summary>
        /// <returns>UnitWalkSegment</returns>
        private UnitWalkSegment GetNextSegment()
        {
            if (_model.Segments[(_model.CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS].StartTime == -1)
            {
                return new UnitWalkSegment();
            }
            return _model.Segments[(_model.CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS];
        }

        /// <summary>
        /// Invalidates the current segment in this unit
        /// </summary>
        private void InvalidateActualSegment()
        {
            // Frees the slot, then moves the reader forward around the ring.
            _model.Segments[_model.CurrentReadSegment].StartTime = -1;
            _model.Segments[_model.CurrentReadSegment].inUse = 0;
            _model.CurrentReadSegment = (_model.CurrentReadSegment + 1) % UnitWalkModel.MAX_SEGMENTS;
        }

        /// <summary>
        /// Forcely stops a walk. Does not trigger on completed
        /// </summary>
        public void ForceStopWalk()
        {
            // Removal is deferred until ProcessEvents ends. Publishing the reset slot 0 with inUse
            // 0 stops the job from moving this unit.
            _unitWalkSystem.RemoveUnitActive(this);
            ResetSegments();
            SetNativeSegment(_model.Segments[0]);
        }

        /// <summary>
        /// Executed once for each segment of a length
        /// </summary>
        public void OnSegmentCompleted()
        {

            InvalidateActualSegment();
            UnitWalkSegment segment = GetCurrentSegment();
            if (segment.isTransferPoitnt == 1)
            {
                // This clears only the local copy, and the native slot receives it with the flag
                // cleared.
                segment.isTransferPoitnt = 0;
                if (_transferFx && isOpenEffect)
                {
                    _transferFx.Stop();
                    _transferFx.Play();
                }
            }
            // Published before the events, so a walk the receiver starts from them is not
            // overwritten.
            SetNativeSegment(segment);
            if (_eventReceiver != null)
            {
                if (segment.inUse == 0)
                {
                    //Segment not in use?
                    _unitWalkSystem.RemoveUnitActive(this);
                    ResetSegments();
                    // The reset happens before OnPathCompleted, so the receiver can start a new
                    // walk from the callback.
                    _eventReceiver.OnPathCompleted();
                }
                else
                {
                    _eventReceiver.OnSegmentCompleted(_model.Segments[_model.CurrentReadSegment].Direction);
                }
            }
            else
            {
                Debug.LogError("Event Receiver missing reference inside OnSegmentCompleted for UnitWalkController");
            }
        }

        public void FinishInstantly(bool fireEvents)
        {
            // Moves straight to the end of the last path, resolved or taken from the cache.
            _visualUnit.position = _lastPointInPath;
            ForceStopWalk();
            if (_eventReceiver != null)
            {
                _eventReceiver.OnSegmentCompleted(_lastDirectionInPath);
                if (fireEvents)
                {
                    _eventReceiver.OnPathCompleted();
                }
            }
            else
            {
                Debug.LogError("Event Receiver missing reference inside FinishInstantly for UnitWalkController");
            }
        }
    }
}
