// Stand-in for UnityEngine's Camera and Screen (engine not available here): plain projection math, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var o in Engine.FindAll(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.m_enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get; set; } = (float)Screen.width / Screen.height;

        // Half extents of the view at distance z in front of the camera.
        Vector2 HalfExtents(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector2 he = HalfExtents(p.z);
            var local = new Vector3((p.x / pixelWidth * 2f - 1f) * he.x, (p.y / pixelHeight * 2f - 1f) * he.y, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 he = HalfExtents(local.z);
            float sx = he.x == 0f ? 0f : local.x / he.x, sy = he.y == 0f ? 0f : local.y / he.y;
            return new Vector3((sx + 1f) * 0.5f * pixelWidth, (sy + 1f) * 0.5f * pixelHeight, local.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, whereas Unity reports the actual screen or window size in
        /// pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        /// <summary>
        /// Always the whole screen here, whereas on devices with screen cutouts Unity returns a
        /// smaller rectangle.
        /// </summary>
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }
}
