// Stand-in for UnityEngine.GameObject (engine stand-in run headless by host/).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_comps = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_inHier;     // cached activeInHierarchy
        internal bool m_live;       // in the scene (false: dormant asset built by the prefab loader)
        internal bool m_ddol;       // DontDestroyOnLoad root
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_live = EngineHost.s_dormant == 0;
            m_inHier = true;
            Transform t = new Transform();
            m_transform = t;
            Attach(t);
            if (m_live)
                EngineHost.s_roots.Add(t);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_transform; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy { get { return m_inHier; } }

        /// <summary>
        /// Any int is accepted here as a layer in this stub, unlike Unity, which only allows layers
        /// 0 to 31 and reports an error for any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }

        /// <summary>
        /// This stub does a plain string comparison, so a tag that is not defined just gives false,
        /// unlike Unity, which reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            m_activeSelf = value;
            EngineHost.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_comps.Add(c);
            if (m_live)
                EngineHost.Register(c);
        }

        /// <summary>Turns the Transform into a RectTransform (keeps pose, parent, children and sibling index).</summary>
        internal RectTransform ToRect()
        {
            if (m_transform is RectTransform rt)
                return rt;
            Transform old = m_transform;
            rt = new RectTransform();
            rt.CopyLocal(old);
            rt.m_parent = old.m_parent;
            List<Transform> sib = old.Siblings();
            int i = sib == null ? -1 : sib.IndexOf(old);
            if (i >= 0)
                sib[i] = rt;
            rt.m_children.AddRange(old.m_children);
            foreach (Transform c in rt.m_children)
                c.m_parent = rt;
            old.m_children.Clear();
            rt.m_go = this;
            m_comps[m_comps.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_destroyed = true;
            if (m_live)
                EngineHost.Register(rt);
            return rt;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return m_transform;
            if (type == typeof(RectTransform))
                return ToRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineHost.Sync(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_comps)
                if (c is T t)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_comps)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_comps)
                if (c is T t)
                    r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !m_inHier)
                return default(T);
            T r = GetComponent<T>();
            if (r != null)
                return r;
            foreach (Transform c in m_transform.m_children)
            {
                if (!includeInactive && !c.m_go.m_activeSelf)
                    continue;
                r = c.m_go.GetComponentInChildren<T>(includeInactive);
                if (r != null)
                    return r;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> r = new List<T>();
            if (includeInactive || m_inHier)
                Collect(r, includeInactive);
            return r.ToArray();
        }

        void Collect<T>(List<T> r, bool includeInactive)
        {
            foreach (Component c in m_comps)
                if (c is T t)
                    r.Add(t);
            foreach (Transform c in m_transform.m_children)
                if (includeInactive || c.m_go.m_activeSelf)
                    c.m_go.Collect(r, includeInactive);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name (0 or 1 parameter, any access) on every MonoBehaviour, enabled or not; not on inactive objects.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored in this stub, so RequireReceiver never reports a
            // missing receiver, unlike Unity, which logs an error when no method of that name is
            // found.
            if (m_inHier && !m_destroyed)
                foreach (Component c in m_comps.ToArray())
                    if (c is MonoBehaviour && !c.m_destroyed)
                        EngineHost.CallMessage(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (Transform root in EngineHost.s_roots.ToArray())
            {
                if (!root.m_go.m_inHier || root.m_destroyed)
                    continue;
                GameObject g = name.Contains("/") ? FindPath(root, name.TrimStart('/')) : FindName(root, name);
                if (g != null)
                    return g;
            }
            return null;
        }

        static GameObject FindPath(Transform root, string path)
        {
            int i = path.IndexOf('/');
            if (i < 0)
                return root.name == path ? root.m_go : null;
            if (root.name != path.Substring(0, i))
                return null;
            Transform t = root.Find(path.Substring(i + 1));
            return t != null && t.m_go.m_inHier ? t.m_go : null;
        }

        static GameObject FindName(Transform t, string name)
        {
            if (t.m_go.name == name)
                return t.m_go;
            foreach (Transform c in t.m_children)
            {
                if (!c.m_go.m_activeSelf)
                    continue;
                GameObject g = FindName(c, name);
                if (g != null)
                    return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (Transform root in EngineHost.s_roots.ToArray())
                if (root.m_go.m_inHier)
                    CollectTag(root, tag, r);
            return r.ToArray();
        }

        static void CollectTag(Transform t, string tag, List<GameObject> r)
        {
            if (t.m_go.m_tag == tag)
                r.Add(t.m_go);
            foreach (Transform c in t.m_children)
                if (c.m_go.m_activeSelf)
                    CollectTag(c, tag, r);
        }
    }
}
