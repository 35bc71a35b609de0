// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Listeners added from code, called in the order they were added; one whose target object has
    /// been destroyed is skipped.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void Invoke()
        {
            // A copy, so that a listener may add listeners.
            foreach (UnityAction call in m_Calls.ToArray())
            {
                if (call.Target is Object target && target == null)
                {
                    continue;
                }
                call();
            }
        }
    }
}
