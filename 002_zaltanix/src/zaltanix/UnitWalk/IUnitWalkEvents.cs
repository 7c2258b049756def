using UnityEngine;

namespace Zaltanix.UnitWalk
{
    /// <summary>
    /// Receives the walk events of a UnitWalkController.
    /// </summary>
    public interface IUnitWalkEvents
    {
        void OnPathCompleted();
        void OnSegmentCompleted(Vector3 newDirection);
    }
}
