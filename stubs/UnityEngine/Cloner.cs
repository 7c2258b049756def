// Stand-in for Unity's Instantiate copying: clones GameObject hierarchies and assets by their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Object -> its copy, for references that point inside the cloned hierarchy.
        class Map : Dictionary<object, object> { public Map() : base(ReferenceEqualityComparer.Instance) { } }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Map();
            switch (original)
            {
                case GameObject go:
                    CloneTree(go, parent, worldStays, pos, rot, map);
                    return (Object)map[go];
                case Component c:
                    CloneTree(c.m_gameObject, parent, worldStays, pos, rot, map);
                    return (Object)map[c];
                case ScriptableObject so:
                {
                    var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                    CopyFields(so, copy, map);
                    copy.name = so.name + "(Clone)";
                    Engine.Register(copy);
                    return copy;
                }
                default:
                {
                    var copy = original.ShallowCopy();
                    copy.name = original.name + "(Clone)";
                    return copy;
                }
            }
        }

        static void CloneTree(GameObject src, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot, Map map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject Make(GameObject s, Transform newParent)
            {
                var g = new GameObject(true) { name = s.name, tag = s.tag, layer = s.layer, m_activeSelf = s.m_activeSelf };
                map[s] = g;
                var st = s.m_transform;
                var t = st is RectTransform ? new RectTransform() : new Transform();
                t.m_gameObject = g; g.m_transform = t; g.m_components.Add(t);
                t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
                map[st] = t;
                pairs.Add(new KeyValuePair<Component, Component>(st, t));
                if (newParent != null) { t.m_parent = newParent; newParent.m_children.Add(t); }
                foreach (var c in s.m_components)
                {
                    if (c == (object)st || c.m_destroyed) continue;
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.m_gameObject = g;
                    g.m_components.Add(nc);
                    if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                    map[c] = nc;
                    pairs.Add(new KeyValuePair<Component, Component>(c, nc));
                }
                foreach (var ch in st.m_children) Make(ch.m_gameObject, t);
                return g;
            }
            var root = Make(src, null);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            foreach (var p in pairs) if (p.Value is MonoBehaviour mb) Engine.Register(mb);
            root.name = src.name + "(Clone)";
            var rt = root.m_transform;
            if (parent is null || parent.m_destroyed) Engine.PlaceNew(root);
            else { rt.m_parent = parent; parent.m_children.Add(rt); }
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot ?? Quaternion.identity; }
            else if (worldStays && parent != null) { rt.position = src.m_transform.position; rt.rotation = src.m_transform.rotation; }
            Engine.RefreshTree(root);
        }

        /// <summary>
        /// Only public fields not marked NonSerialized, and SerializeField fields, count here; a
        /// private field marked only SerializeReference is skipped, whereas Unity serializes it.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);

        static readonly Assembly s_stubs = typeof(Object).Assembly;

        // Copies the fields Unity would serialize (all fields for stand-in engine types), remapping references.
        static void CopyFields(object src, object dst, Map map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == s_stubs;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || (!engine && !Serialized(f))) continue;
                    if (TryCopy(f.GetValue(src), engine, map, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        static bool TryCopy(object v, bool engine, Map map, int depth, out object result)
        {
            result = v;
            // A null field stays null in the copy, whereas Unity's serializer has no null for
            // fields of a Serializable class or list type and gives them a new empty value.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var r)) result = r; return true; }
            if (v.GetType().IsValueType) return true;
            if (v is Delegate) return engine;
            if (depth > 8) return false;
            if (map.TryGetValue(v, out var seen)) { result = seen; return true; }
            if (v is UnityEventBase ev) { result = map[v] = ev.Copy(); return true; }
            if (v is Array arr)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) if (TryCopy(arr.GetValue(i), engine, map, depth + 1, out var e)) na.SetValue(e, i);
                result = map[v] = na;
                return true;
            }
            var type = v.GetType();
            // Lists are copied element by element even when nested, as in List<List<int>>; Unity
            // does not serialize nested lists, so such a field would keep its default there.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) nl.Add(TryCopy(item, engine, map, depth + 1, out var e) ? e : null);
                result = map[v] = nl;
                return true;
            }
            if ((type.IsDefined(typeof(SerializableAttribute), false) || v is IDeepCopied) && !type.IsAbstract)
            {
                object copy;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                map[v] = copy;
                CopyFields(v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return engine;
        }
    }
}
