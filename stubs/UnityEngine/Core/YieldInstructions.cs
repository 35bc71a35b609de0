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

        public void Reset()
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
        private readonly float m_WaitTime;
        private double m_WaitUntil = -1.0;

        public WaitForSecondsRealtime(float time)
        {
            m_WaitTime = time;
        }

        // The wait starts at the first check, so a kept instance can be yielded again.
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0.0)
                {
                    m_WaitUntil = Time.s_Time + m_WaitTime;
                }
                bool wait = Time.s_Time < m_WaitUntil;
                if (!wait)
                {
                    m_WaitUntil = -1.0;
                }
                return wait;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // The engine's loaders (asset bundle requests, web requests...) set IsDone/Progress.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return IsDone; } }
        public float progress { get { return Progress; } }

        internal bool IsDone { get; set; }
        internal float Progress { get; set; }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run first) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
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
            stack.Push(routine);
        }
    }
}
