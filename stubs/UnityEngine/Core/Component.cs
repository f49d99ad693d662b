// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (engine stand-in run headless by host/).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken, m_on, m_started;   // lifecycle bookkeeping (never cloned)

        public GameObject gameObject { get { return m_go; } }

        public Transform transform { get { return m_go?.m_transform; } }

        public override string name { get { return m_go != null ? m_go.name : base.name; } set { if (m_go != null) m_go.name = value; else base.name = value; } }

        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

        public bool CompareTag(string tag)
        {
            return m_go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_go.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                EngineHost.Sync(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_go != null && m_go.m_inHier; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, then from the frame loop (after Update).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (m_go == null || !m_go.m_inHier || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopRoutines(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.StopRoutines(this, null, routine);
        }

        /// <summary>Only coroutines started by name can be stopped by name; none are here.</summary>
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopRoutines(this, null, null);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddTimer(time, this, methodName, null);
        }

        public void CancelInvoke()
        {
            EngineHost.CancelTimers(this, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
