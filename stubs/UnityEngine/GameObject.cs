// Stand-in for UnityEngine's GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal SceneData m_scene;   // meaningful on roots only
        internal bool m_asset;        // root of a prefab asset: never active in hierarchy

        internal GameObject(bool raw) { }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.PlaceNew(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        /// <summary>
        /// Any string is accepted here; Unity rejects a tag that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    var g = t.m_gameObject;
                    if (!g.m_activeSelf || g.m_asset) return false;
                }
                return true;
            }
        }
        public Scene scene => new Scene(m_transform.root.m_gameObject.m_scene);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Unlike Unity, this stub does not check DisallowMultipleComponent, so a second copy of
        /// such a component is added rather than refused.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (m_destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) return m_transform.ToRect();
                return type.IsInstanceOfType(m_transform) ? m_transform : null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && !req.IsInterface && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb) Engine.Register(mb);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components) if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = Collect(type, true, includeInactive, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), true, includeInactive).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (t.m_gameObject.activeInHierarchy) { var c = t.m_gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }

        internal List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly = false)
        {
            var list = new List<Component>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return; }
                if (!children) return;
                foreach (var ch in g.m_transform.m_children)
                {
                    if (firstOnly && list.Count > 0) return;
                    Walk(ch.m_gameObject);
                }
            }
            Walk(this);
            return list;
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int i = path.IndexOf('/');
                    if (root.name == path.Substring(0, i))
                    {
                        var t = root.m_transform.Find(path.Substring(i + 1));
                        if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                    }
                    continue;
                }
                var found = FindIn(root, g => g.name == name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindIn(GameObject g, Predicate<GameObject> match)
        {
            if (!g.m_activeSelf) return null;
            if (match(g)) return g;
            foreach (var ch in g.m_transform.m_children) { var f = FindIn(ch.m_gameObject, match); if (f != null) return f; }
            return null;
        }
    }
}
