// Stand-in for UnityEngine.Transform, RectTransform and RectTransformUtility (engine stand-in run headless by host/).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_pos;
        internal Quaternion m_rot = Quaternion.identity;
        internal Vector3 m_scale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        internal virtual void CopyLocal(Transform t)
        {
            m_pos = t.m_pos;
            m_rot = t.m_rot;
            m_scale = t.m_scale;
        }

        public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }

        public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }

        public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }

        public Vector3 position
        {
            get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
            set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
            set { m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>
        /// The product of the local scales up the parent chain, with rotation ignored. Unity
        /// derives lossyScale from the world matrix, so the two differ under a rotated parent with
        /// non-uniform scale: with a parent turned 90° about z and scaled (2, 1, 1), Unity gives
        /// about (1, 2, 1) and this gives (2, 1, 1).
        /// </summary>
        public Vector3 lossyScale { get { return m_parent == null ? m_scale : Mul(m_parent.lossyScale, m_scale); } }

        public Vector3 localEulerAngles { get { return m_rot.eulerAngles; } set { m_rot = Quaternion.Euler(value); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                    t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a snapshot array, so reparenting or destroying children inside a foreach
            // still visits each of them. Unity walks the live child list by index, where removing
            // children during the loop skips some.
            return m_children.ToArray().GetEnumerator();
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_parent)
                if (t == p)
                    return true;
            return false;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
                return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Can't parent " + name + " under its own descendant");
                return;
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            List<Transform> old = Siblings();
            if (old != null)
                old.Remove(this);
            m_parent = p;
            List<Transform> sib = Siblings();
            if (sib != null)
                sib.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_scale = p == null ? ws : Div(ws, p.lossyScale);
            }
            EngineHost.Refresh(m_go);
        }

        /// <summary>The list this transform sits in: its parent's children, or the scene roots (null for a dormant root).</summary>
        internal List<Transform> Siblings()
        {
            if (m_parent != null)
                return m_parent.m_children;
            return m_go != null && m_go.m_live && !m_destroyed ? EngineHost.s_roots : null;
        }

        public int GetSiblingIndex()
        {
            List<Transform> s = Siblings();
            return s == null ? 0 : s.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings();
            if (s == null)
                return;
            s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>'/'-separated path relative to this transform; finds inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (c.m_go.name == part)
                    {
                        next = c;
                        break;
                    }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.m_parent)
                p = t.m_pos + t.m_rot * Mul(t.m_scale, p);
            return p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null)
                p = m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_rot) * (p - m_pos), m_scale);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                m_rot = m_rot * Quaternion.Euler(eulers);
            else
                rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    /// <summary>Anchors are not modelled: rect is sizeDelta in size.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// A plain stored field, independent of sizeDelta and position. In Unity, offsetMin is
        /// computed from the anchors, sizeDelta, pivot and anchored position, and setting it
        /// resizes the rect.
        /// </summary>
        public Vector2 offsetMin;

        internal RectTransform()
        {
        }

        internal override void CopyLocal(Transform t)
        {
            base.CopyLocal(t);
            if (t is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                pivot = r.pivot;
                offsetMin = r.offsetMin;
            }
        }

        /// <summary>
        /// The pivot is not read here. In Unity, rect.x and rect.y are minus the pivot times the
        /// size, so a centred pivot gives a rect that starts at half the size below and left of the
        /// origin.
        /// </summary>
        public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>World origin is the screen centre and canvas units are screen pixels (camera ignored).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0f));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }
}
