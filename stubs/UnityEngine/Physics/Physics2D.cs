// Stand-in for Unity's 2D physics: colliders, Rigidbody2D, Collision2D and the trigger/collision messages (engine stand-in run headless by host/).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0 }

    /// <summary>Base 2D collider. Shapes are placed in world space each physics step (boxes as axis-aligned bounds).</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        [NonSerialized] internal float cx, cy, ex, ey, wr;   // world centre, AABB half extents, world radius (< 0: box)
        [NonSerialized] internal Rigidbody2D body;

        public Collider2D()
        {
            PhysicsWorld2D.colliders.Add(this);
        }

        /// <summary>World-space axis-aligned bounds (size only).</summary>
        public Bounds bounds
        {
            get
            {
                Place();
                return new Bounds(new Vector3(2f * ex, 2f * ey, 0f));
            }
        }

        internal void Place()
        {
            Transform t = transform;
            Vector3 c = t.position;
            Vector3 s = t.lossyScale;
            cx = c.x;
            cy = c.y;
            Shape(Math.Abs(s.x), Math.Abs(s.y), t);
        }

        internal virtual void Shape(float sx, float sy, Transform t)
        {
            wr = -1f;
            ex = ey = 0f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        /// <summary>
        /// There is no offset, so the shape is always centred on the transform's position. Unity
        /// adds Collider2D.offset to the centre.
        /// </summary>
        public float radius = 0.5f;

        internal override void Shape(float sx, float sy, Transform t)
        {
            wr = radius * Math.Max(sx, sy);
            ex = ey = wr;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void Shape(float sx, float sy, Transform t)
        {
            float hw = size.x * sx * 0.5f, hh = size.y * sy * 0.5f;
            Vector3 r = t.rotation * Vector3.right;
            float co = Math.Abs(r.x), si = Math.Abs(r.y);
            wr = -1f;
            ex = co * hw + si * hh;
            ey = si * hw + co * hh;
        }
    }

    /// <summary>3D collider: only here so GetComponent&lt;Collider&gt;() compiles (and returns null).</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>Simple dynamic body of mass 1: velocity integration, gravity (-981 units/s²), AddForce applied at the next step.</summary>
    public sealed class Rigidbody2D : Component
    {
        /// <summary>
        /// There is no mass, gravityScale, drag or body type, so every body is dynamic and falls at
        /// the same rate. Unity's default gravity is (0, -9.81) times each body's gravityScale, and
        /// kinematic or static bodies do not fall.
        /// </summary>
        public Vector2 velocity;
        [NonSerialized] internal Vector2 force;

        public Rigidbody2D()
        {
            PhysicsWorld2D.bodies.Add(this);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            this.force += force;
        }
    }

    /// <summary>The argument of the OnCollision*2D messages; it carries no details here (the game reads none).</summary>
    public class Collision2D
    {
    }

    /// <summary>Called once per frame by the frame loop: moves bodies, then finds overlaps and sends Enter/Stay/Exit messages.</summary>
    internal static class PhysicsWorld2D
    {
        internal const float Gravity = -981f;
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Collider2D> s_live = new List<Collider2D>();
        static readonly List<Pair> s_touching = new List<Pair>();
        static readonly Dictionary<(Collider2D, Collider2D), Pair> s_pairs = new Dictionary<(Collider2D, Collider2D), Pair>();
        static readonly Comparison<Collider2D> s_byMinX = (a, b) => (a.cx - a.ex).CompareTo(b.cx - b.ex);
        static int s_stamp;

        sealed class Pair
        {
            internal Collider2D a, b;
            internal bool trigger, entered;
            internal int stamp;
        }

        static bool Live(Component c)
        {
            GameObject g = c.m_go;
            return !c.m_destroyed && g != null && g.m_live && g.m_inHier && !g.m_destroyed && (!(c is Behaviour b) || b.m_enabled);
        }

        internal static Rigidbody2D BodyOf(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.m_parent)
            {
                Rigidbody2D rb = t.m_go.GetComponent<Rigidbody2D>();
                if (rb != null)
                    return rb;
            }
            return null;
        }

        internal static void Step(float dt)
        {
            s_stamp++;
            Integrate(dt);
            s_live.Clear();
            colliders.RemoveAll(c => c.m_destroyed);
            foreach (Collider2D c in colliders)
            {
                if (!Live(c))
                    continue;
                c.Place();
                c.body = BodyOf(c);
                s_live.Add(c);
            }
            s_live.Sort(s_byMinX);
            s_touching.Clear();
            int n = s_live.Count;
            for (int i = 0; i < n; i++)
            {
                Collider2D a = s_live[i];
                float maxX = a.cx + a.ex;
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D b = s_live[j];
                    if (b.cx - b.ex > maxX)
                        break;
                    if (Math.Abs(a.cy - b.cy) > a.ey + b.ey || !Overlap(a, b) || Ignored(a, b))
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A pair is reported here even when neither side has a Rigidbody2D, as long as
                    // one of them is a trigger. Unity reports no contact, trigger or not, between
                    // two colliders without bodies.
                    if (!trigger && a.body == null && b.body == null)
                        continue;
                    if (!trigger)
                        Resolve(a, b);
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (!s_pairs.TryGetValue(key, out Pair p))
                        s_pairs[key] = p = new Pair { a = key.Item1, b = key.Item2, trigger = trigger };
                    p.stamp = s_stamp;
                    s_touching.Add(p);
                    if (p.trigger != trigger)
                    {
                        if (p.entered)
                            Send(p, "Exit");
                        p.entered = false;
                        p.trigger = trigger;
                    }
                }
            }
            foreach (Pair p in s_touching)
            {
                // A handler earlier in this step may have disabled, deactivated or destroyed one side.
                if (!Live(p.a) || !Live(p.b))
                    continue;
                Send(p, p.entered ? "Stay" : "Enter");
                p.entered = true;
            }
            List<(Collider2D, Collider2D)> gone = null;
            foreach (var kv in s_pairs)
            {
                if (kv.Value.stamp == s_stamp)
                    continue;
                (gone ??= new List<(Collider2D, Collider2D)>()).Add(kv.Key);
            }
            if (gone == null)
                return;
            foreach (var k in gone)
            {
                Pair p = s_pairs[k];
                s_pairs.Remove(k);
                if (p.entered)
                    Send(p, "Exit");
            }
        }

        static void Integrate(float dt)
        {
            bodies.RemoveAll(b => b.m_destroyed);
            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (!Live(rb))
                    continue;
                rb.velocity += rb.force * dt;
                rb.velocity.y += Gravity * dt;
                rb.force = Vector2.zero;
                Transform t = rb.transform;
                t.position += (Vector3)(rb.velocity * dt);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            float dx = a.cx - b.cx, dy = a.cy - b.cy;
            if (a.wr >= 0f && b.wr >= 0f)
                return dx * dx + dy * dy <= (a.wr + b.wr) * (a.wr + b.wr);
            if (a.wr < 0f && b.wr < 0f)
                return true;   // the caller already found the AABBs overlapping
            Collider2D c = a.wr >= 0f ? a : b, box = a.wr >= 0f ? b : a;
            float qx = Math.Max(Math.Abs(c.cx - box.cx) - box.ex, 0f), qy = Math.Max(Math.Abs(c.cy - box.cy) - box.ey, 0f);
            return qx * qx + qy * qy <= c.wr * c.wr;
        }

        /// <summary>Pairs Unity never reports: same object, same body, or (without bodies) a collider and its own ancestor's.</summary>
        static bool Ignored(Collider2D a, Collider2D b)
        {
            if (ReferenceEquals(a.m_go, b.m_go) || (a.body != null && ReferenceEquals(a.body, b.body)))
                return true;
            if (a.body != null || b.body != null)
                return false;
            return b.transform.IsChildOf(a.transform) || a.transform.IsChildOf(b.transform);
        }

        /// <summary>Minimal contact: a body is pushed out of a body-less solid along the shallower axis, and stops moving into it.</summary>
        static void Resolve(Collider2D a, Collider2D b)
        {
            bool da = a.body != null;
            bool db = b.body != null;
            // Two colliders that both have bodies, or both lack one, are not separated, only
            // reported. Unity pushes overlapping dynamic bodies apart.
            if (da == db)
                return;
            Collider2D mover = da ? a : b, solid = da ? b : a;
            Rigidbody2D rb = mover.body;
            float dx = mover.cx - solid.cx, dy = mover.cy - solid.cy;
            float px = mover.ex + solid.ex - Math.Abs(dx), py = mover.ey + solid.ey - Math.Abs(dy);
            Vector3 push;
            if (px < py)
            {
                push = new Vector3(dx < 0f ? -px : px, 0f, 0f);
                if (rb.velocity.x * push.x < 0f)
                    rb.velocity.x = 0f;
            }
            else
            {
                push = new Vector3(0f, dy < 0f ? -py : py, 0f);
                if (rb.velocity.y * push.y < 0f)
                    rb.velocity.y = 0f;
            }
            rb.transform.position += push;
            mover.cx += push.x;
            mover.cy += push.y;
        }

        static void Send(Pair p, string phase)
        {
            if (p.trigger)
            {
                string msg = "OnTrigger" + phase + "2D";
                Deliver(p.a, msg, p.b);
                Deliver(p.b, msg, p.a);
            }
            else
            {
                string msg = "OnCollision" + phase + "2D";
                Deliver(p.a, msg, new Collision2D());
                Deliver(p.b, msg, new Collision2D());
            }
        }

        /// <summary>To the collider's object, and to its body's object if that is another one (SendMessage skips inactive/destroyed ones).</summary>
        static void Deliver(Collider2D self, string msg, object arg)
        {
            GameObject g = self.m_go;
            if (g != null && !g.m_destroyed)
                g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            GameObject bg = self.body != null ? self.body.m_go : null;
            if (bg != null && !ReferenceEquals(bg, g) && !bg.m_destroyed)
                bg.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
