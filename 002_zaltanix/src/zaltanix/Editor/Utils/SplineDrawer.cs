/*
 * Draws a path of Transforms as editor gizmos: a cube at each point and lines between points.
 * Where the turn at a middle point exceeds curveAngle degrees, it draws a curve instead. The curve
 * starts curveDistance before the corner and ends curveDistance after it, and is shaped by
 * SplineMovable.CalculateCurvePosition with the corner as pivot. A straight piece that follows a
 * curve is trimmed at its start so it begins where the curve ended. It must be called where Gizmos
 * drawing is allowed, such as OnDrawGizmos.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Behaviours;
using UnityEngine;

namespace Zaltanix.Editor.Utils
{
    public static class SplineDrawer
    {
        public static void DrawPath(IList<Transform> points, float curveAngle, float curveDistance, Color color)
        {
            // Records whether the previous iteration drew a curve, which means the curve already
            // covers the first curveDistance of the segment starting at point i.
            bool isLastCurved = false;
            for (int i = 0; i < points.Count; i++)
            {
                DrawTravelPoint(points[i].position);

                int aIndex = i;
                int bIndex = i + 1;
                int cIndex = i + 2;
                bool bIsNotLast = bIndex < points.Count - 1;
                bool cIsInBounds = cIndex < points.Count;

                float angle = 0;
                if (cIsInBounds)
                {
                    var a = (points[bIndex].position - points[aIndex].position).normalized;
                    var c = (points[cIndex].position - points[bIndex].position).normalized;
                    // Measures the angle between the incoming and outgoing directions: 0 for a
                    // straight continuation, 90 for a right-angle turn, up to 180 for a reversal.
                    angle = Mathf.Abs(Vector3.Angle(a, c));
                }
                // Angle stays 0 when there is no third point, so the final segment is always drawn
                // straight.
                bool angleIsBigEnough = angle > curveAngle;

                // Example: A(0,0,0), B(10,0,0), C(10,0,10) and curveDistance 2. The line runs from
                // A to (8,0,0), then the curve runs to (10,0,2) around B.
                if (bIsNotLast && cIsInBounds && angleIsBigEnough)
                {
                    var a = points[aIndex].position;
                    var b = points[bIndex].position;
                    var c = points[cIndex].position;

                    // correct point A because it overrides the turning point of the previous curve
                    if (isLastCurved)
                    {
                        // Moves A forward along AB by curveDistance, to where the previous curve
                        // ended.
                        a = a + (b - a).normalized * curveDistance;
                    }

                    var lineATurnPoint = CalculateOutTurnPoint(a, b, curveDistance);
                    var lineBTurnPoint = CalculateInTurnPoint(b, c, curveDistance);
                    var pivotPoint = b;

                    DrawTravelSegment(a, lineATurnPoint, color);
                    DrawTravelCurve(lineATurnPoint, lineBTurnPoint, pivotPoint, color);

                    isLastCurved = true;
                }
                else if (i < (points.Count - 1))
                {
                    var a = points[i].position;
                    var b = points[i + 1].position;

                    // correct A position because it overrides the turning point of the curve
                    if (isLastCurved)
                    {
                        a = a + (points[i + 1].position - points[i].position).normalized * curveDistance;
                    }

                    DrawTravelSegment(a, b, color);

                    isLastCurved = false;
                }
            }
        }

        /// <summary>
        /// Returns the point curveDistance from a toward b. Neither helper clamps, so a distance
        /// longer than the segment lands beyond its far end.
        /// </summary>
        private static Vector3 CalculateInTurnPoint(Vector3 a, Vector3 b, float turnDistance)
        {
            var lerp = (b - a).normalized;
            return a + lerp * turnDistance;
        }

        /// <summary>
        /// Returns the point curveDistance back from b toward a, where the curve leaves the
        /// straight line.
        /// </summary>
        private static Vector3 CalculateOutTurnPoint(Vector3 a, Vector3 b, float turnDistance)
        {
            var lerp = (b - a).normalized;
            return b - lerp * turnDistance;
        }

        /// <summary>
        /// Leaves Gizmos.color set to cyan, which later gizmo calls inherit unless they set their
        /// own color.
        /// </summary>
        private static void DrawTravelPoint(Vector3 point)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawWireCube(point, Vector3.one * .2f);

            Gizmos.color = Color.cyan;
        }

        private static void DrawTravelSegment(Vector3 a, Vector3 b, Color color)
        {
            Gizmos.color = color;
            Gizmos.DrawLine(a, b);
        }

        /// <summary>
        /// Marks the pivot with a small green cube, then samples the curve at t = 0, 0.1, ..., 1
        /// for 10 steps and joins consecutive samples with lines.
        /// </summary>
        private static void DrawTravelCurve(Vector3 a, Vector3 b, Vector3 pivot, Color color, int steps = 10)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(pivot, Vector3.one * 0.1f);
            Gizmos.color = color;

            var from = SplineMovable.CalculateCurvePosition(a, b, pivot, 0);
            for (int i = 0; i <= steps; i++)
            {
                var to = SplineMovable.CalculateCurvePosition(a, b, pivot, i / (float) steps);
                Gizmos.DrawLine(from, to);
                from = to;
            }
        }
    }
}
