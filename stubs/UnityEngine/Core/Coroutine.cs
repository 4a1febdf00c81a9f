// Stand-in for UnityEngine.Coroutine: a running coroutine, as StartCoroutine returns it; yielding it waits for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        // Nested IEnumerators being run, innermost on top.
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        // What it waits on, the frame it yielded in and, for WaitForSeconds, the time it resumes at.
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_ResumeAt;
        internal bool m_Done;

        internal Coroutine() { }
    }
}
