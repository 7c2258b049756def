// Stand-in for UnityEngine's physics (Ray, Plane, colliders, Rigidbody) (engine not available here): plain geometry; bodies move their transforms.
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
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_normal), ndot = -Vector3.Dot(ray.origin, m_normal) - m_distance;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// Sets the transform at once, while Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }
}
