/*
 * One unit's ring buffer of 500 segments, with separate read and write indices and a curve switch.
 */
using UnityEngine;

namespace Zaltanix.UnitWalk
{
    public class UnitWalkModel
    {

        public bool useCurves;
        public readonly UnitWalkSegment[] Segments = new UnitWalkSegment[MAX_SEGMENTS];
        public int CurrentReadSegment;
        public int CurrentWriterSegment;
        public const int MAX_SEGMENTS = 500;
    }
}
