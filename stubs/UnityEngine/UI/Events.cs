// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) (engine stand-in run headless by host/).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Runtime listeners only; Invoke calls a snapshot, so listeners added or removed meanwhile count from the next Invoke.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) => m_Calls.RemoveAll(c => c.Equals(call));

        public void Invoke()
        {
            foreach (UnityAction d in m_Calls.ToArray()) d();
        }
    }
}
