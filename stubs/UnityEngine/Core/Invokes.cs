// Part of the engine stand-in: runs MonoBehaviour.Invoke / InvokeRepeating calls when their time comes.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Invokes
    {
        sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string name;
            internal float due;
            internal float rate;
            internal int frame;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            Entry e = new Entry();
            e.owner = owner;
            e.name = name;
            e.due = Time.time + time;
            e.rate = rate;
            e.frame = Time.frameCount;
            s_Entries.Add(e);
        }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (!s_Entries.Contains(e)) continue;
                if (e.owner.m_Destroyed)
                {
                    s_Entries.Remove(e);
                    continue;
                }
                // As in Unity, an invoke runs on an inactive object too (only Destroy or CancelInvoke stops it).
                if (e.frame >= Time.frameCount || e.due > Time.time) continue;
                // A rate of zero or less runs the method once here. Unity rejects such a repeat
                // rate.
                if (e.rate > 0f)
                {
                    e.due += e.rate;
                    e.frame = Time.frameCount;
                }
                else s_Entries.Remove(e);
                MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Messages.Invoke(e.owner, m, null);
            }
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            s_Entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_Entries.Exists(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));
        }
    }
}
