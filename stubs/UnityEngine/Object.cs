// Stand-in for UnityEngine's Object base class (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        string m_name;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) => m_name = value;
        public HideFlags hideFlags { get; set; }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; return o; }

        public override int GetHashCode() => m_id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override string ToString() => m_destroyed ? "null" : $"{name} ({GetType().FullName})";

        static bool IsNull(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }
        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the object's hierarchy is moved even when a child is passed, whereas
            // Unity only acts on root objects and logs a warning for others.
            if (!IsNull(go)) SceneManagement.SceneManager.MoveToDontDestroy(go.transform.root.gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        // Of several, the last found: the one of the scene loaded last, which the game's callers want.
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            Object found = null;
            foreach (var o in Engine.FindAll(type, includeInactive)) found = o;
            return found;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.FindAll(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
    }
}
