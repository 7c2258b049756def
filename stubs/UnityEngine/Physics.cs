// Stand-in for UnityEngine's physics (Ray, Plane, RaycastHit, Physics, colliders, Rigidbody) (engine not available here): plain geometry; raycasts hit colliders' bounds; bodies move their transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;
        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
        public Vector3 origin { get => m_origin; set => m_origin = value; }
        public Vector3 direction { get => m_direction; set => m_direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_origin + m_direction * distance;
        public override string ToString() => $"Origin: {m_origin}, Dir: {m_direction}";
    }

    public struct Plane
    {
        Vector3 m_normal;
        float m_distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { m_normal = inNormal.normalized; m_distance = -Vector3.Dot(m_normal, inPoint); }
        public Plane(Vector3 inNormal, float d) { m_normal = inNormal.normalized; m_distance = d; }
        public Plane(Vector3 a, Vector3 b, Vector3 c) { m_normal = Vector3.Cross(b - a, c - a).normalized; m_distance = -Vector3.Dot(m_normal, a); }
        public Vector3 normal { get => m_normal; set => m_normal = value; }
        public float distance { get => m_distance; set => m_distance = value; }
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_normal), ndot = -Vector3.Dot(ray.origin, m_normal) - m_distance;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Material sharedMaterial { get; set; }
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBounds;
                Vector3 c = transform.TransformPoint(lb.center);
                var b = new Bounds(c, Vector3.zero);
                Vector3 e = lb.extents;
                for (int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Physics.IntersectBounds(bounds, ray, out float d, out Vector3 n) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * (radius * 2f));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBounds { get { var s = Vector3.one * (radius * 2f); s[direction] = Math.Max(height, radius * 2f); return new Bounds(center, s); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (mode == ForceMode.VelocityChange) velocity += force; else if (mode == ForceMode.Impulse) velocity += force / Math.Max(mass, 1e-6f); }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool queriesHitTriggers { get; set; } = true;

        // Slab test of a ray against an axis-aligned box; distance 0 when the ray starts inside.
        internal static bool IntersectBounds(Bounds b, Ray ray, out float distance, out Vector3 normal)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            normal = -ray.direction;
            Vector3 mn = b.min, mx = b.max, o = ray.origin, d = ray.direction;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) { distance = 0f; return false; } continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tmin) { tmin = near; var nv = Vector3.zero; nv[i] = d[i] > 0 ? -1f : 1f; normal = nv; }
                tmax = Math.Min(tmax, far);
                if (tmin > tmax) { distance = 0f; return false; }
            }
            distance = tmin;
            return true;
        }

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))))
                    yield return c;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, q)) if (c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            RaycastAll(new Ray(origin, direction), maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, q);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(ray, out _, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, q);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask, q);
    }

}
