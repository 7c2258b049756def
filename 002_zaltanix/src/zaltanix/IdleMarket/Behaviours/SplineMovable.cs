using UnityEngine;

namespace Zaltanix.IdleMarket.Behaviours
{
    /// <summary>
    /// Root of a moved visual that follows a path of nodes, with quadratic curves at the corners.
    /// </summary>
    public class SplineMovable : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _pathNodes = new Transform[0];

        /// <summary>
        /// With no nodes the object stays where it is.
        /// </summary>
        public void TeleportToLastPathNode()
        {
            if (_pathNodes == null || _pathNodes.Length == 0) return;
            transform.position = _pathNodes[_pathNodes.Length - 1].position;
        }

        /// <summary>
        /// Quadratic Bézier from a through the pivot to b. t=0 gives a and t=1 gives b.
        /// </summary>
        public static Vector3 CalculateCurvePosition(Vector3 a, Vector3 b, Vector3 pivot, float t)
        {
            float oneMinusT = 1f - t;
            return a * oneMinusT * oneMinusT + pivot * 2 * oneMinusT * t + b * t * t;
        }
    }
}
