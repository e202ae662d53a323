// Stand-in for UnityEngine.Events (Unity engine, not available here): UnityAction and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        // Listeners added during the call take effect from the next Invoke.
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }

        // For a cloned component: the same listeners, in a list of its own.
        internal void CopyListenersFrom(UnityEvent other) { calls = new List<UnityAction>(other.calls); }
    }
}
