/*
 * Moves every registered unit transform in parallel. Entry i of segments belongs to transform i of
 * the scheduled TransformAccessArray, and the job evaluates that segment at the shared clock time.
 * Slots whose inUse is 0 are left where they are.
 */
using UnityEngine;
using Unity.Collections;
using UnityEngine.Jobs;

namespace Zaltanix.UnitWalk
{
    public struct UnitWalkJob : IJobParallelForTransform
    {
        [ReadOnly]
        public NativeArray<UnitWalkSegment> segments;
        [ReadOnly]
        public float time;
        
        public void Execute(int index, TransformAccess transform)
        {
            UnitWalkSegment segment =  segments[index];
            if (segment.inUse > 0)
            {
                if (time < segment.StartTime)
                {
                    transform.position = segment.Start;
                    return;
                }

                // A zero or NaN duration would make the division below undefined, so the unit is
                // held at Start.
                if (double.IsNaN(segment.MaxTimeToReachEnd) || segment.MaxTimeToReachEnd == 0)
                {
                    transform.position = segment.Start;
                    return;
                }

                if (time > segment.StartTime + segment.MaxTimeToReachEnd)
                {
                    transform.position = segment.End;
                    return;
                }

                if (segment.isCurve == 1)
                {
                    float t = (float)(time - segment.StartTime) / (float)segment.MaxTimeToReachEnd;
                    float oneMinusT = 1f - t;
                    // Quadratic Bézier with curvePivotPoint as control point, and the rotation
                    // faces the curve's tangent. With StartTime 10, MaxTimeToReachEnd 2 and time
                    // 11, t is 0.5 and the point sits halfway along the curve.
                    transform.position = segment.Start * oneMinusT * oneMinusT + segment.curvePivotPoint * 2 * oneMinusT * t + segment.End * t * t;
                    transform.rotation =
                        Quaternion.LookRotation(2*(1f-t) * (segment.curvePivotPoint-segment.Start) + 2* t * (segment.End-segment.curvePivotPoint));
                }
                else
                {
                    // Linear move: with the same numbers, the unit is at Start plus half of
                    // Displacement.
                    transform.position = segment.Start + ((segment.Displacement) * ((float) (time - segment.StartTime) / (float)segment.MaxTimeToReachEnd));
                }

            }

        }
    }
}
