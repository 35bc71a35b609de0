// Stand-in for Unity's UnityEngine.YieldInstruction, CustomYieldInstruction, Coroutine, AsyncOperation,
// WaitForSeconds, WaitForSecondsRealtime and WaitForEndOfFrame (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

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

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double m_WaitUntil = -1.0;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        // The wait starts at the first check, so a kept instance can be yielded again.
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0.0)
                {
                    m_WaitUntil = Time.s_Realtime + waitTime;
                }
                bool wait = Time.s_Realtime < m_WaitUntil;
                if (!wait)
                {
                    m_WaitUntil = -1.0;
                }
                return wait;
            }
        }

        public override void Reset()
        {
            m_WaitUntil = -1.0;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Subclasses (asset bundle requests, web requests...) either set IsDone/Progress or override them.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return IsDone; } }
        public float progress { get { return Progress; } }

        protected internal virtual bool IsDone { get; set; }
        protected internal virtual float Progress { get; set; }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run first) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int readyFrame;
        internal double resumeTime = double.NegativeInfinity;
        internal int endOfFrame = -1;
        internal AsyncOperation waitOperation;
        internal Coroutine waitCoroutine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }
}
