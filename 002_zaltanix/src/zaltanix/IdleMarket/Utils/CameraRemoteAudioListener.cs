/*
 * Keeps the AudioListener on the point where the centre of the camera's view meets the ground
 * plane (y = 0), so sound is heard from the middle of the visible scene. The plane is built in
 * Start before the first Reposition, and RepositionListener moves the listener to the hit point.
 * Callers must call Reposition again after the camera moves. In the editor, selecting the object
 * also moves the listener and draws the camera's footprint on the plane as a red outline.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
	public class CameraRemoteAudioListener : MonoBehaviour
	{
		[Header("References")]
		[SerializeField]
		private AudioListener _audioListener;
		[SerializeField]
		private Camera _camera;
		/// <summary>
		/// Horizontal plane through the world origin with an upward normal; every raycast is
		/// measured against it.
		/// </summary>
		private Plane _plane;

		protected void Start()
		{
			_plane = new Plane(Vector3.up, Vector3.zero);
			Reposition();
		}

		public void Reposition()
		{
			Vector3 center = RaycastViewportPoint(Vector2.one * 0.5f);

			RepositionListener(center);
		}

		protected void RepositionListener(Vector3 position)
		{
			_audioListener.transform.position = position;
		}

		protected Vector3 RaycastScreenPoint(Vector2 screenPoint)
		{
			Ray      ray      = _camera.ScreenPointToRay(screenPoint);
			float    enter    = 0f;
			if (_plane.Raycast(ray, out enter))
				return ray.GetPoint(enter);
			
			// Plane.Raycast returns false when the ray is parallel to the plane or meets it behind
			// the camera, so Vector3.zero is used then.
			return Vector3.zero;
		}

		protected Vector3 RaycastViewportPoint(Vector2 viewportPoint)
		{
			Ray      ray      = _camera.ViewportPointToRay(viewportPoint);
			float    enter    = 0f;
			if (_plane.Raycast(ray, out enter))
				return ray.GetPoint(enter);

			return Vector3.zero;
		}

		protected void OnDrawGizmosSelected()
		{
			if (_audioListener == null || _camera == null)
				return;

			// The plane is rebuilt here because Start does not run in edit mode, and the plane
			// would otherwise be left at its default value.
			_plane = new Plane(Vector3.up, Vector3.zero);

			Vector3 center = RaycastViewportPoint(new Vector2(0.5f, 0.5f));
			RepositionListener(center);

			Gizmos.color = Color.green;
			// Draw Center
			Gizmos.DrawWireCube(_audioListener.transform.position, Vector3.one * 0.25f);

			// The four viewport corners traced onto the plane give the part of the ground the
			// camera sees.
			Vector3 topLeft     = RaycastViewportPoint(new Vector2(0f, 1f));
			Vector3 topRight    = RaycastViewportPoint(new Vector2(1f, 1f));

			Vector3 bottomRight = RaycastViewportPoint(new Vector2(1f, 0f));
			Vector3 bottomLeft  = RaycastViewportPoint(new Vector2(0f, 0f));

			Gizmos.color = Color.red;
			Gizmos.DrawLine(topLeft, topRight);
			Gizmos.DrawLine(topRight, bottomRight);
			Gizmos.DrawLine(bottomRight, bottomLeft);
			Gizmos.DrawLine(bottomLeft, topLeft);
		}
	}
}
