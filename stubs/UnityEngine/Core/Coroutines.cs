// Part of the engine stand-in: runs the coroutines of scripts, one step at each yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Root = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine up to its next wait (a nested IEnumerator is run in place).
        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null && !(current is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                co.m_WaitFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) co.m_ResumeAt = Time.time + wait.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
        }

        /// <summary>
        /// Any other yielded value, null included, resumes on a later frame's normal pass; a
        /// WaitForFixedUpdate would land here too and resume after Update, where Unity resumes it
        /// after the physics step.
        /// </summary>
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.frameCount > co.m_WaitFrame && Time.time >= co.m_ResumeAt;
            if (wait is Coroutine) return ((Coroutine)wait).m_Done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
            return Time.frameCount > co.m_WaitFrame;
        }

        // Resumes every coroutine whose wait is over: the frame's pass, or the end-of-frame pass.
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner != owner) continue;
                if ((routine != null && co.m_Root == routine) || (coroutine != null && co == coroutine)
                    || (methodName != null && co.m_MethodName == methodName))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner == owner) Finish(co);
            }
        }
    }
}
