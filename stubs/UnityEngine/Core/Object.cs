// Stand-in for UnityEngine.Object (fake null, Destroy, Instantiate, Find) and small engine enums/attributes (engine stand-in run headless by host/).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;   // set once really destroyed: compares equal to null from then on
        internal bool m_dying;       // destruction under way (guards re-entry)
        internal bool m_queued;      // Destroy()ed, waiting for the end of the frame

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID()
        {
            return m_id;
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override bool Equals(object other)
        {
            return other == null ? m_destroyed : ReferenceEquals(this, other);
        }

        static bool IsNull(Object o)
        {
            return o is null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override string ToString()
        {
            return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o.m_id = ++s_nextId;
            return o;
        }

        public static void Destroy(Object obj)
        {
            EngineHost.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        /// <summary>
        /// This marks the root of whatever hierarchy the object sits in. Unity only accepts root
        /// objects or components on them, and for a child it warns instead.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null)
                g.transform.root.gameObject.m_ddol = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineHost.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)EngineHost.Clone(original, parent, false);
        }

        public static Object Instantiate(Object original)
        {
            return EngineHost.Clone(original, null, false);
        }

        /// <summary>
        /// Only components are searched, so a GameObject type gives an empty array here and null
        /// from FindObjectOfType, while Unity also finds GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> r = new List<T>();
            foreach (Component c in EngineHost.LiveComponents())
                if (c is T t)
                    r.Add(t);
            return r.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in EngineHost.LiveComponents())
                if (c is T t)
                    return t;
            return null;
        }
    }

    public enum SendMessageOptions { DontRequireReceiver = 1 }

    public enum Space { World = 0, Self = 1 }

    public enum LogType { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, while Unity keeps it in a header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    // The game's scripts import this namespace (using UnityEngine.Rendering), so it keeps one (empty) type.
    public enum ShadowCastingMode { }
}
