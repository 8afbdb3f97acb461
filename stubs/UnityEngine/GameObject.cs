// Stand-in for UnityEngine (Unity 5.4 API): GameObject (active state, components, SendMessage, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_inWorld;
        internal bool m_dontDestroyOnLoad;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object", true)
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        // inWorld false builds an object outside the running world (a loaded prefab or a scene being built).
        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inWorld)
            {
                m_inWorld = true;
                World.AddObject(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        // Camera.main looks for the tag "MainCamera"; views set it with GameObject(tag=...).
        public string tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf)
                {
                    return false;
                }
                Transform p = m_transform.m_parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (m_inWorld && was != now)
            {
                World.HierarchyActiveChanged(this, now);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed)
            {
                return null;
            }
            return World.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        // Depth-first, itself first, active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in m_transform.m_children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in m_transform.m_children)
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        // Calls the method of that name (any access, 0 or 1 parameter) on every MonoBehaviour of the
        // object, if the object is active.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (m_destroyed)
            {
                return;
            }
            World.SendMessage(this, methodName, value, options);
        }

        // An active object by name, or by path ("a/b/c"; a leading '/' starts at a root).
        public static GameObject Find(string name)
        {
            return World.Find(name);
        }
    }
}
