// Stand-in for UnityEngine's Transform (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value.normalized; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = (m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This stub multiplies the scales axis by axis and ignores rotation; Unity derives
        /// lossyScale from the world matrix, so the two differ under a rotated parent with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_localRotation) * (local - m_localPosition), m_localScale);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x == 0f ? 0f : a.x / s.x, s.y == 0f ? 0f : a.y / s.y, s.z == 0f ? 0f : a.z / s.z);

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // Hierarchy
        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.m_destroyed) p = null;
            if (p == m_parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot parent a transform to itself or a child."); return; }
            var go = m_gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var scene = root.m_gameObject.m_scene;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else scene?.roots.Remove(go);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else { go.m_scene = scene; scene?.roots.Add(go); }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            // Apart from this refresh when activeInHierarchy changes, nothing is notified here;
            // Unity also sends OnTransformParentChanged and OnTransformChildrenChanged whenever
            // the parent changes.
            if (wasActive != go.activeInHierarchy) Engine.RefreshTree(go);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        List<Transform> Siblings() => m_parent != null ? m_parent.m_children : null;
        List<GameObject> RootSiblings() => m_gameObject.m_scene?.roots;
        public void SetSiblingIndex(int index)
        {
            var s = Siblings();
            if (s != null) { s.Remove(this); s.Insert(Math.Clamp(index, 0, s.Count), this); return; }
            var r = RootSiblings();
            if (r != null) { r.Remove(m_gameObject); r.Insert(Math.Clamp(index, 0, r.Count), m_gameObject); }
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Replaces this plain Transform with a RectTransform on the same GameObject.
        internal RectTransform ToRect()
        {
            var r = new RectTransform { m_localPosition = m_localPosition, m_localRotation = m_localRotation, m_localScale = m_localScale, m_parent = m_parent, m_gameObject = m_gameObject };
            r.m_children.AddRange(m_children);
            foreach (var c in m_children) c.m_parent = r;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = r;
            m_gameObject.m_components[m_gameObject.m_components.IndexOf(this)] = r;
            m_gameObject.m_transform = r;
            m_destroyed = true;
            return r;
        }
    }
}
