/*
 * Drives all walking units from one shared clock. AddNewUnit gives each unit a handle that indexes
 * both the transform array and the segment array, and controllers publish their current segment
 * into that slot. Each frame, StartJob advances the clock, snapshots the segments and schedules
 * the parallel transform job on the snapshot, and EndJob waits for it. ProcessEvents hands
 * finished segments back to their controllers and then applies queued removals. Initialize must
 * run first, and Finish releases the native arrays.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;
using UnityEngine.Jobs;

namespace Zaltanix.UnitWalk
{
    public class UnitWalkSystem
    {
        /// <summary>
        /// Sizes both segment arrays and the transform array; handles index into all three.
        /// </summary>
        public const int MAX_SIMULATENOUS_PEOPLE = 2500;
        
        private List<UnitWalkController> _activeUnits = new List<UnitWalkController>();
        private List<UnitWalkController> _unitsToRemove = new List<UnitWalkController>();
        
        private NativeArray<UnitWalkSegment> _segments;
        /// <summary>
        /// Snapshot handed to the job, so _segments stays writable on the main thread while the job
        /// runs.
        /// </summary>
        private NativeArray<UnitWalkSegment> _segmentsNative;
        private TransformAccessArray _transforms;
        /// <summary>
        /// Only ever grows, so handles are never reused.
        /// </summary>
        private int _segmentAssignedCounter;
        private JobHandle _unitJobHandle;

        private UnitWalkCache _unitWalkCache = new UnitWalkCache();

        /// <summary>
        /// Entries here are copied into _segments at the next StartJob, before the snapshot is
        /// taken.
        /// </summary>
        private Dictionary<int, UnitWalkSegment> _pendentSegmentWrites = new Dictionary<int, UnitWalkSegment>();

        private bool _initialized;
        private float _currentTime;

        public void Initialize(float startTime)
        {
            // Calling Initialize again only resets the clock, so allocations and handles already
            // given out stay valid.
            if (_initialized == false)
            {
                _segments = new NativeArray<UnitWalkSegment>(MAX_SIMULATENOUS_PEOPLE, Allocator.Persistent);
                _segmentsNative = new NativeArray<UnitWalkSegment>(MAX_SIMULATENOUS_PEOPLE, Allocator.Persistent);
                _transforms = new TransformAccessArray(MAX_SIMULATENOUS_PEOPLE);
                _unitWalkCache.Initialize();
                _initialized = true;
            }

            _currentTime = startTime;
        }

       public int AddNewUnit(Transform visual)
       {
           _transforms.Add(visual);
           _segmentAssignedCounter++;
           // The first unit gets handle 0 and the counter becomes 1; handle and transform index
           // match because both advance together.
           return _segmentAssignedCounter - 1; //Return the handle as the current segment assignment
       }

        public float GetCurrentTime()
        {
            return _currentTime;
        }

        public UnitWalkSegment GetSegment(int handle)
        {
            return _segments[handle];
        }

        public void SetSegment(int handle, UnitWalkSegment segment)
        {
            _segments[handle] = segment;
        }

        public void AddUnitActive(UnitWalkController unit)
        {
            _activeUnits.Add(unit);
        }

        /// <summary>
        /// Deferred, because this can be called from OnSegmentCompleted while ProcessEvents is
        /// iterating _activeUnits. A unit is queued once, so a walk started after a second stop
        /// stays active.
        /// </summary>
        public void RemoveUnitActive(UnitWalkController unit)
        {
            if (_activeUnits.Contains(unit) && !_unitsToRemove.Contains(unit))
            {
                _unitsToRemove.Add(unit);
            }
        }

        public void ProcessEvents()
        {
            // A copy is walked, because a unit's events may start a new walk and add to the list.
            foreach (UnitWalkController activeUnit in _activeUnits.ToArray())
            {
                // Compared against the system clock, which every walk is timed on.
                if (_segments[activeUnit.jobHandle].EndTime < _currentTime)
                {
                    activeUnit.OnSegmentCompleted();
                }
            }

            // Removals queued during the loop, including ones from OnSegmentCompleted, take effect
            // only here.
            while (_unitsToRemove.Count > 0)
            {
                _activeUnits.Remove(_unitsToRemove[0]);
                _unitsToRemove.RemoveAt(0);
            }
        }

        
        public void StartJob(float deltaTime)
        {
            _currentTime += deltaTime;
            
            foreach (KeyValuePair<int,UnitWalkSegment> pendentSegment in _pendentSegmentWrites)
            {
                _segments[pendentSegment.Key] = pendentSegment.Value;
            }
            _pendentSegmentWrites.Clear();
            // Pending writes are merged before the copy, so the job sees them this frame.
            _segments.CopyTo(_segmentsNative);
                
            UnitWalkJob job = new UnitWalkJob
            {
                segments = _segmentsNative,
                time = _currentTime
            };

            // The job's index i pairs transform i with snapshot segment i.
            _unitJobHandle = job.Schedule(_transforms);
        }

        public void EndJob()
        {
            // Blocks until the scheduled job has moved every transform.
            _unitJobHandle.Complete();
        }

        public void Finish()
        {
            _segments.Dispose();
            _segmentsNative.Dispose();
            _transforms.Dispose();
        }

        /// <summary>
        /// ForceStopWalk queues each unit for removal, but both lists are then replaced, so the
        /// units drop out at once and no queued removal carries over.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < _activeUnits.Count; i++)
            {
                _activeUnits[i].ForceStopWalk();
            }
            _activeUnits = new List<UnitWalkController>();
            _unitsToRemove = new List<UnitWalkController>();
        }

        public UnitWalkModel GetFromCache(string @from, string to)
        {
            return _unitWalkCache.GetFromCache(@from, to);
        }

        public void AddToCache(string @from, string to, UnitWalkModel model)
        {
            _unitWalkCache.AddToCache(@from, to, model);
        }
    }
}
