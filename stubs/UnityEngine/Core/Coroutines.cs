// Stand-in for UnityEngine coroutine types: Coroutine, AsyncOperation, CustomYieldInstruction, WaitForFixedUpdate (engine stand-in run headless by host/).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame;
        internal bool m_done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }

    /// <summary>Coroutines yielding this wait until isDone.</summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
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
