// Stand-in for UnityEngine.Events.UnityEvent: a list of callbacks run in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }
}
