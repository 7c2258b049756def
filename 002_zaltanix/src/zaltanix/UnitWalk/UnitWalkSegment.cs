/*
 * One timed stretch of a unit's walk; the int fields hold 0 or 1. GetPositionAt interpolates
 * linearly from Start along Displacement over MaxTimeToReachEnd seconds from StartTime, and
 * ignores curves. It returns Start before the segment begins or when the duration is zero or NaN,
 * and End once it has ended. For example, with StartTime 4, duration 2 and time 5, it returns
 * Start plus half the Displacement.
 */
using UnityEngine;

namespace Zaltanix.UnitWalk
{
    public struct UnitWalkSegment
    {
        public int inUse;
        public int isCurve;
        public double StartTime;
        public Vector3 Start;
        public Vector3 Direction;
        public Vector3 End;
        public Vector3 curvePivotPoint;
        public double EndTime;
        public double MaxTimeToReachEnd;
        public Vector3 Displacement;

        public int isTransferPoitnt;
        public Vector3 GetPositionAt(double time)
        {
            if (time < StartTime)
            {
                // Situation:
                // The StartTime lies ahead in the future, so the unit must wait
                return Start;
            }

            if (double.IsNaN(MaxTimeToReachEnd) || MaxTimeToReachEnd == 0)
            {
                return Start;
            }
            
            if (time > StartTime + MaxTimeToReachEnd)
            {
                // Situation: The unit has finished this stretch
                return End;
            }
            
            return Start + ((Displacement) * ((float)(time - StartTime) / (float)MaxTimeToReachEnd));
        }
    }
}
