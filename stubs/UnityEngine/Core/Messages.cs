// Part of the engine stand-in: finds and calls script methods by name (any visibility, like Unity's
// messages, SendMessage, Invoke and StartCoroutine(string)). Exceptions are logged, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived instance method with that name and parameter count, private ones of base classes too.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Cache[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // A frame message without arguments (Awake, Start, Update...), if the script has it.
        internal static object CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        // SendMessage to one object: every script with a method of that name, taking the value or nothing.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(mb, m, new object[] { value });
                    received = true;
                    continue;
                }
                m = FindMethod(mb.GetType(), name, 0);
                if (m != null)
                {
                    Invoke(mb, m, null);
                    received = true;
                }
            }
            return received;
        }
    }
}
