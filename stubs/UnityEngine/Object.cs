// Stand-in for UnityEngine (Unity 5.4 API): Object, the base of engine objects (name, Destroy, Instantiate, Unity's "fake null").
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId = 1;

        private string m_name = "";
        private int m_instanceId = s_nextId++;
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // A field-for-field copy with its own id (Instantiate of an asset such as a material).
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = s_nextId++;
            copy.m_destroyed = false;
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return Compare(this, o);
        }

        // A destroyed object compares equal to null, as in Unity.
        private static bool Compare(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull)
            {
                return true;
            }
            if (bNull)
            {
                return a.m_destroyed;
            }
            if (aNull)
            {
                return b.m_destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Compare(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Compare(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !Compare(o, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // A copy of the object (with its children and components when it is a GameObject or a
        // component) put into the running world; the copy's root is named "<name>(Clone)".
        public static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return Cloner.Clone(original);
        }

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // At the end of the first frame at least t (game) seconds from now.
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
            {
                return;
            }
            World.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null)
            {
                return;
            }
            World.DestroyNow(obj);
        }

        // Keeps the root of the object through scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (c != null)
            {
                go = c.gameObject;
            }
            if ((object)go == null)
            {
                return;
            }
            Transform t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.m_dontDestroyOnLoad = true;
        }
    }
}
