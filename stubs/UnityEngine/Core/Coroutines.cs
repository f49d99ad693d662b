// Stand-in for UnityEngine coroutine types: YieldInstruction, Coroutine, AsyncOperation, CustomYieldInstruction, WaitFor* (engine stand-in run headless by host/).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal float m_until;
        internal bool m_done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>Coroutines yielding this wait until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_done;

        public bool isDone
        {
            get { return m_done; }
            internal set
            {
                bool was = m_done;
                m_done = value;
                if (value && !was && completed != null)
                    completed(this);
            }
        }

        public float progress { get; internal set; }

        public event Action<AsyncOperation> completed;
    }

    /// <summary>Coroutines yielding this wait while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
