// Stand-in for UnityEngine's Component and Behaviour (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        internal override string GetName() => m_gameObject?.name;
        internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; }
        /// <summary>
        /// A tag that is not defined just compares unequal here, whereas Unity reports an error for
        /// an undefined tag.
        /// </summary>
        public bool CompareTag(string t) => m_gameObject.tag == t;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_enableCalled;

        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (this is MonoBehaviour mb) Engine.Refresh(mb); }
        }
        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }
}
