// Stand-in for the Unity player loop: frame stepping, object registry, lifecycle messages, Destroy, Instantiate, scenes (engine stand-in run headless by host/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Drives the engine stand-in: the host and tests call Step/Run and the setters here.</summary>
    public static class EngineHost
    {
        static string s_dataPath, s_persistentPath;
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_sceneLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static string s_activeScene = "";
        internal static int s_dormant;   // > 0 while assets are built: new GameObjects stay out of the scene
        internal static readonly List<Transform> s_roots = new List<Transform>();
        static readonly List<Component> s_all = new List<Component>();
        static readonly List<Component> s_ticked = new List<Component>();
        static readonly List<Object> s_pending = new List<Object>();
        static readonly List<Coroutine> s_routines = new List<Coroutine>();
        static readonly List<Timer> s_timers = new List<Timer>();
        static Vector3 s_mousePos;
        static bool s_mouseDown;

        public static string DataPath
        {
            get { return s_dataPath ?? (s_dataPath = Path.Combine(AppContext.BaseDirectory, "Assets")); }
        }

        public static string PersistentDataPath
        {
            get
            {
                if (s_persistentPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    // Unity's persistentDataPath is chosen by the platform and player settings.
                    // Here it is the UNITY_PERSISTENT_DATA_PATH variable when set, else a fixed
                    // folder under the user profile, and every read creates the folder.
                    s_persistentPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "PririTo", "ColorShoot");
                }
                Directory.CreateDirectory(s_persistentPath);
                return s_persistentPath;
            }
            set { s_persistentPath = value; }
        }

        /// <summary>Unscaled seconds per Step (1/60).</summary>
        public static float FrameTime { get; } = 1f / 60f;

        public static void RegisterScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        public static void LoadFirstScene(string name)
        {
            LoadSceneNow(name, LoadSceneMode.Single);
        }

        /// <summary>Button 0 state and position, seen by Input from the next Step.</summary>
        public static void SetMouse(Vector2 screenPos, bool pressed)
        {
            s_mousePos = new Vector3(screenPos.x, screenPos.y, 0f);
            s_mouseDown = pressed;
        }

        public static void SendFocus(bool focus)
        {
            Broadcast(m => m.Focus, new object[] { focus });
        }

        public static void Quit()
        {
            Broadcast(m => m.Quit, null);
        }

        public static IEnumerable<GameObject> RootObjects()
        {
            return s_roots.Where(t => !t.m_destroyed && !t.m_go.m_destroyed).Select(t => t.m_go).ToArray();
        }

        public static void Run(float seconds)
        {
            // Time here is virtual: each Step advances exactly FrameTime however long it really
            // takes, unlike Unity, where frame times follow the real clock. Run(1f) gives ceil(60
            // − 0.0001) = 60 Steps, and the small subtraction stops float error just above a whole
            // count from adding one more Step.
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++)
                Step();
        }

        /// <summary>One frame: time, input, scene loads, Start, FixedUpdate, physics, WaitForFixedUpdate, Update, coroutines, Invoke, LateUpdate, Destroy.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.Frame(s_mousePos, s_mouseDown);
            var loads = s_sceneLoads.ToArray();
            s_sceneLoads.Clear();
            foreach (var l in loads)
            {
                // A queued async load finishes at the start of the next Step, with progress
                // jumping straight to 1, where Unity spreads the load over frames and raises
                // progress gradually.
                LoadSceneNow(l.name, l.mode);
                l.op.progress = 1f;
                l.op.isDone = true;
            }
            // Start runs before the first physics step and Update of a new component, as in Unity.
            int n = s_ticked.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = s_ticked[i];
                if (c.m_on && !c.m_started && !c.m_destroyed)
                {
                    c.m_started = true;
                    Call(c, Msgs(c).Start, null);
                }
            }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate, the 2D physics step and WaitForFixedUpdate coroutines run exactly
                // once per Step with the frame's scaled deltaTime. Unity runs them zero or more
                // times per frame in Time.fixedDeltaTime steps.
                for (int i = 0; i < n; i++)
                    Tick(s_ticked[i], m => m.FixedUpdate);
                try
                {
                    PhysicsWorld2D.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                RunRoutines(true);
            }
            for (int i = 0; i < n; i++)
                Tick(s_ticked[i], m => m.Update);
            RunRoutines(false);
            RunTimers();
            for (int i = 0; i < n; i++)
                Tick(s_ticked[i], m => m.LateUpdate);
            FlushDestroys();
            s_all.RemoveAll(c => c.m_destroyed);
            s_ticked.RemoveAll(c => c.m_destroyed);
            s_routines.RemoveAll(r => r.m_done);
        }

        /// <summary>Destroys everything and clears time, input, timers and the Resources cache (registered scenes stay).</summary>
        public static void Reset()
        {
            foreach (Transform t in s_roots.ToArray())
                DestroyNow(t.m_go);
            FlushDestroys();
            s_roots.Clear();
            s_all.Clear();
            s_ticked.Clear();
            s_routines.Clear();
            s_timers.Clear();
            s_sceneLoads.Clear();
            s_activeScene = "";
            s_mouseDown = false;
            s_mousePos = Vector3.zero;
            Time.Reset();
            Input.Frame(Vector3.zero, false, true);
            Resources.ClearCache();
        }

        // ---------------------------------------------------------------- registry and lifecycle

        internal sealed class Messages
        {
            internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, FixedUpdate, LateUpdate, OnDestroy, Focus, Quit;
            internal bool Ticked;
        }

        static readonly Dictionary<Type, Messages> s_msgs = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_named = new Dictionary<(Type, string), MethodInfo[]>();

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        /// <summary>Methods of that name with at most one parameter, most-derived declaration first, any access.</summary>
        static MethodInfo[] Named(Type type, string name)
        {
            if (s_named.TryGetValue((type, name), out MethodInfo[] r))
                return r;
            List<MethodInfo> l = new List<MethodInfo>();
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && !l.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        l.Add(m);
            return s_named[(type, name)] = l.ToArray();
        }

        static MethodInfo Find(Type type, string name, Type arg = null)
        {
            foreach (MethodInfo m in Named(type, name))
            {
                ParameterInfo[] p = m.GetParameters();
                if (arg == null ? p.Length == 0 : p.Length == 1 && p[0].ParameterType == arg)
                    return m;
            }
            return null;
        }

        internal static Messages Msgs(Component c)
        {
            Type t = c.GetType();
            if (!s_msgs.TryGetValue(t, out Messages m))
            {
                m = new Messages
                {
                    Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), OnDisable = Find(t, "OnDisable"), Start = Find(t, "Start"),
                    Update = Find(t, "Update"), FixedUpdate = Find(t, "FixedUpdate"), LateUpdate = Find(t, "LateUpdate"),
                    OnDestroy = Find(t, "OnDestroy"), Focus = Find(t, "OnApplicationFocus", typeof(bool)), Quit = Find(t, "OnApplicationQuit"),
                };
                m.Ticked = m.Start != null || m.Update != null || m.FixedUpdate != null || m.LateUpdate != null;
                s_msgs[t] = m;
            }
            return m;
        }

        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            if (m == null)
                return;
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns an IEnumerator is started as a coroutine here, Update
                // included. Unity runs only some messages as coroutines, Start among them, and
                // reports an error for an Update written as one.
                if (r is IEnumerator e && c is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Tick(Component c, Func<Messages, MethodInfo> pick)
        {
            if (c.m_on && c.m_started && !c.m_destroyed)
                Call(c, pick(Msgs(c)), null);
        }

        static void Broadcast(Func<Messages, MethodInfo> pick, object[] args)
        {
            foreach (Component c in LiveComponents().ToArray())
                if (!c.m_destroyed)
                    Call(c, pick(Msgs(c)), args);
        }

        /// <summary>SendMessage target: a 1-parameter method accepting the value, else a 0-parameter one.</summary>
        internal static void CallMessage(Component c, string name, object value)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in Named(c.GetType(), name))
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
                {
                    best = m;
                    break;
                }
                if (p.Length == 0 && best == null)
                    best = m;
            }
            if (best == null)
                return;
            Call(c, best, best.GetParameters().Length == 1 ? new[] { value } : null);
        }

        internal static void Register(Component c)
        {
            s_all.Add(c);
            if (Msgs(c).Ticked)
                s_ticked.Add(c);
        }

        /// <summary>Live components on objects active in the hierarchy (for FindObjectsOfType).</summary>
        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (Component c in s_all)
                if (!c.m_destroyed && c.m_go.m_inHier && !c.m_go.m_destroyed)
                    yield return c;
        }

        static bool Enabled(Component c)
        {
            return !(c is Behaviour b) || b.m_enabled;
        }

        /// <summary>Brings one component's Awake/OnEnable/OnDisable state in line with its object's activity and enabled flag.</summary>
        internal static void Sync(Component c)
        {
            GameObject g = c.m_go;
            if (c.m_destroyed || c.m_dying || g == null || !g.m_live || g.m_dying)
                return;
            Messages m = Msgs(c);
            if (g.m_inHier && !c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, m.Awake, null);
                if (c.m_destroyed)
                    return;
            }
            bool want = g.m_inHier && c.m_awoken && Enabled(c);
            if (want != c.m_on)
            {
                c.m_on = want;
                Call(c, want ? m.OnEnable : m.OnDisable, null);
            }
        }

        /// <summary>Recomputes activeInHierarchy below g, then syncs the components of every object that changed.</summary>
        internal static void Refresh(GameObject g)
        {
            List<GameObject> changed = new List<GameObject>();
            Collect(g, changed, false);
            foreach (GameObject o in changed)
            {
                if (!o.m_live || o.m_destroyed)
                    continue;
                if (!o.m_inHier)
                    foreach (Coroutine r in s_routines)
                        if (ReferenceEquals(r.m_owner.m_go, o))
                            r.m_done = true;
                foreach (Component c in o.m_comps.ToArray())
                    Sync(c);
            }
        }

        static void Collect(GameObject g, List<GameObject> changed, bool force)
        {
            Transform p = g.m_transform.m_parent;
            bool now = g.m_activeSelf && (p == null || p.m_go.m_inHier);
            if (now == g.m_inHier && !force)
                return;
            g.m_inHier = now;
            changed.Add(g);
            foreach (Transform c in g.m_transform.m_children)
                Collect(c.m_go, changed, force);
        }

        // ---------------------------------------------------------------- destroy

        internal static void DestroyLater(Object o)
        {
            if (o is null || o.m_destroyed || o.m_dying || o.m_queued)
                return;
            o.m_queued = true;
            s_pending.Add(o);
        }

        static void FlushDestroys()
        {
            while (s_pending.Count > 0)
            {
                Object[] batch = s_pending.ToArray();
                s_pending.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_destroyed || o.m_dying)
                return;
            if (o.m_queued)
                s_pending.Remove(o);
            o.m_queued = false;
            o.m_dying = true;
            if (o is GameObject g)
            {
                List<GameObject> all = new List<GameObject>();
                Subtree(g, all);
                foreach (GameObject x in all)
                {
                    x.m_dying = true;
                    foreach (Component c in x.m_comps.ToArray())
                        Disable(c);
                }
                foreach (GameObject x in all)
                    foreach (Component c in x.m_comps.ToArray())
                        Kill(c);
                List<Transform> sib = g.m_transform.Siblings();
                sib?.Remove(g.m_transform);
                if (g.m_transform.m_parent != null)
                    g.m_transform.m_parent = null;
                foreach (GameObject x in all)
                    x.m_destroyed = true;
            }
            else if (o is Transform)
            {
                o.m_dying = false;
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead");
            }
            else if (o is Component c)
            {
                Disable(c);
                Kill(c);
                c.m_go.m_comps.Remove(c);
            }
            else
                o.m_destroyed = true;
        }

        static void Subtree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform c in g.m_transform.m_children)
                Subtree(c.m_go, all);
        }

        static void Disable(Component c)
        {
            c.m_dying = true;
            if (c.m_on)
            {
                c.m_on = false;
                Call(c, Msgs(c).OnDisable, null);
            }
        }

        static void Kill(Component c)
        {
            if (c.m_destroyed)
                return;
            if (c.m_awoken)
                Call(c, Msgs(c).OnDestroy, null);
            c.m_destroyed = true;
            foreach (Coroutine r in s_routines)
                if (ReferenceEquals(r.m_owner, c))
                    r.m_done = true;
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose = false, Vector3 pos = default(Vector3), Quaternion rot = default(Quaternion))
        {
            if (original is null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_go;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            s_dormant++;
            try
            {
                root = CloneTree(src, map);
                Collect(root, new List<GameObject>(), true);
                foreach (KeyValuePair<object, object> kv in map.ToArray())
                    if (kv.Key is Component c && !(c is Transform))
                        CopyFields(c, kv.Value, c.GetType(), map, 0);
            }
            finally
            {
                s_dormant--;
            }
            root.name = src.name + "(Clone)";
            Transform rt = root.m_transform, st = src.m_transform;
            if (parent == null && st.m_parent != null)
            {
                rt.m_pos = st.position;
                rt.m_rot = st.rotation;
            }
            if (parent != null)
                rt.SetParent(parent, false);
            if (parent != null && worldStays)
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            if (setPose)
            {
                rt.position = pos;
                rt.rotation = rot;
            }
            List<GameObject> all = new List<GameObject>();
            Subtree(root, all);
            foreach (GameObject g in all)
            {
                g.m_live = true;
                foreach (Component c in g.m_comps)
                    Register(c);
            }
            if (parent == null)
                s_roots.Add(rt);
            Collect(root, new List<GameObject>(), true);
            foreach (GameObject g in all)
                foreach (Component c in g.m_comps.ToArray())
                    Sync(c);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            g.m_activeSelf = src.m_activeSelf;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            if (src.m_transform is RectTransform)
                g.ToRect();
            g.m_transform.CopyLocal(src.m_transform);
            map[src.m_transform] = g.m_transform;
            foreach (Component c in src.m_comps)
            {
                if (c is Transform)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)n).m_enabled = b.m_enabled;
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform ch in src.m_transform.m_children)
            {
                GameObject cg = CloneTree(ch.m_go, map);
                cg.m_transform.m_parent = g.m_transform;
                g.m_transform.m_children.Add(cg.m_transform);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_copyable = new Dictionary<Type, bool>();

        static FieldInfo[] Fields(Type type)
        {
            if (!s_fields.TryGetValue(type, out FieldInfo[] r))
            {
                List<FieldInfo> l = new List<FieldInfo>();
                // Every instance field declared below the engine bases is taken, private and
                // readonly ones included, unless marked [NonSerialized]. Unity's Instantiate
                // copies only public or [SerializeField] fields that are not readonly, so private
                // state such as a counter carries over to clones here but not in Unity.
                for (Type t = type; !IsEngineBase(t) && t != typeof(Transform); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType))
                            l.Add(f);
                s_fields[type] = r = l.ToArray();
            }
            return r;
        }

        /// <summary>Types Instantiate copies: values, strings, Objects (remapped), interfaces, arrays/List of those, [Serializable] classes.
        /// Others (Dictionary, delegates, plain classes) keep the clone's constructor value, as Unity does.</summary>
        static bool Copyable(Type t)
        {
            if (s_copyable.TryGetValue(t, out bool r))
                return r;
            s_copyable[t] = false;
            // Interface- and object-typed fields count as copyable here, so the clone gets the
            // original's value (remapped when it is a Unity Object). Unity's serializer skips such
            // fields unless [SerializeReference] is used, leaving the clone's constructor value.
            if (t.IsValueType || t == typeof(string) || t == typeof(object) || t.IsInterface || typeof(Object).IsAssignableFrom(t))
                r = true;
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
                r = false;
            else if (t.IsArray)
                r = t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                r = Copyable(t.GetGenericArguments()[0]);
            else
                r = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
            return s_copyable[t] = r;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(type))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l)
                    n.Add(CopyValue(e, map, depth));
                return n;
            }
            if (depth > 8 || !Copyable(v.GetType()))
                return v;
            Type vt = v.GetType();
            object c = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(v, c, vt, map, depth + 1);
            return c;
        }

        // ---------------------------------------------------------------- coroutines and timers

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            foreach (Coroutine r in s_routines)
                if (ReferenceEquals(r.m_owner, owner) && (which is null || ReferenceEquals(r, which)) && (routine == null || r.m_root == routine))
                    r.m_done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_done = true;
                    return;
                }
                if (co.m_done)
                    return;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count > 0)
                        continue;
                    co.m_done = true;
                    foreach (Coroutine waiter in s_routines.ToArray())
                        if (ReferenceEquals(waiter.m_wait, co) && !waiter.m_done && !waiter.m_owner.m_destroyed)
                        {
                            waiter.m_wait = null;
                            Advance(waiter);
                        }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_wait = y;
                co.m_frame = Time.frameCount;
                return;
            }
        }

        static void RunRoutines(bool fixedPhase)
        {
            int n = s_routines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = s_routines[i];
                if (co.m_done)
                    continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_go.m_inHier)
                {
                    co.m_done = true;
                    continue;
                }
                object w = co.m_wait;
                if (Time.frameCount <= co.m_frame || (w is WaitForFixedUpdate) != fixedPhase)
                    continue;
                if (w is AsyncOperation op && !op.isDone || w is Coroutine c && !c.m_done)
                    continue;
                Advance(co);
            }
        }

        sealed class Timer
        {
            internal float due;
            internal MonoBehaviour owner;
            internal string method;
            internal Action action;
        }

        internal static void AddTimer(float delay, MonoBehaviour owner, string method, Action action)
        {
            s_timers.Add(new Timer { due = Time.time + delay, owner = owner, method = method, action = action });
        }

        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            s_timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            foreach (Timer t in s_timers.Where(x => Time.time >= x.due).OrderBy(x => x.due).ToArray())
            {
                s_timers.Remove(t);
                if (t.action != null)
                    t.action();
                else if (!t.owner.m_destroyed)
                {
                    MethodInfo m = Find(t.owner.GetType(), t.method);
                    if (m == null)
                        Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                    Call(t.owner, m, null);
                }
            }
        }

        // ---------------------------------------------------------------- scenes

        internal static AsyncOperation QueueScene(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            s_sceneLoads.Add((name, mode, op));
            return op;
        }

        static void LoadSceneNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (Transform t in s_roots.ToArray())
                    if (!t.m_go.m_ddol)
                        DestroyNow(t.m_go);
                s_activeScene = name;
            }
            if (s_scenes.TryGetValue(name, out Action build))
            {
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                return;
            }
            // With no builder registered, a scene name is taken as a MonoBehaviour type name, and
            // loading adds that component to a new GameObject of the same name; Unity instead
            // loads a scene asset from the build.
            Type type = PrefabLoader.FindType(name, typeof(MonoBehaviour));
            if (type == null)
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered and no MonoBehaviour named " + name);
            else
                new GameObject(name).AddComponent(type);
        }
    }
}
