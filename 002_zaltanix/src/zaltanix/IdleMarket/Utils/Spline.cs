/*
 * In the scene view, draws a green path through this object's direct children in sibling order,
 * using _angle and _curveApperture.
 */
using Zaltanix.Editor.Utils;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class Spline : MonoBehaviour {
		[SerializeField, Range(0, 90)]
		float _angle = default;
		[SerializeField, Range(0, 10)]
		float _curveApperture = default;

		void OnDrawGizmos() {
			SplineDrawer.DrawPath(transform.GetAllChildPoints(), _angle, _curveApperture, Color.green);
		}
	}

	public static class TransformExtensions {
		/// <summary>
		/// Returns only direct children in sibling order, or an empty array when there are none.
		/// </summary>
		public static Transform[] GetAllChildPoints(this Transform transform) {
			Transform[] points = new Transform[transform.childCount];
			for (int i = 0; i < points.Length; i++) {
				points[i] = transform.GetChild(i);
			}
			return points;
		}
	}
}
