// Stand-in for UnityEngine.MonoBehaviour: a script component. The frame loop (EngineLoop) calls its
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) and runs its coroutines and invokes.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        // OnEnable was called and OnDisable not yet.
        internal bool m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value != null ? 1 : 0)
                ?? Messages.FindMethod(GetType(), methodName, value != null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine = m.Invoke(this, args) as IEnumerator;
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine, null, null); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, null, routine, null); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, null, null, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
