// Part of the engine stand-in: the lenient rules of blank placeholders (prefabs and scene objects that
// are art, not written). On an object that comes from one (or a copy or child of one), Transform.Find
// makes a missing child, GetComponent<T>() adds a missing concrete T, and adding a game script fills
// its still-null serialized fields of a GameObject or component type with a new child named after the field.
// Once a game script that the code itself added has started, the object is set up: a game script it
// lacks answers null (GameObject.GetOrAddLenient), as a probe of it would in Unity.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        static int s_Depth;

        internal static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                && t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.m_Lenient = true;
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static Transform Child(Component c, string name)
        {
            foreach (Transform child in c.transform.m_Children)
            {
                if (child.name == name) return child;
            }
            return MakeChild(c.transform, name);
        }

        internal static void FillFields(Component c)
        {
            if (Cloner.IsStandInType(c.GetType()) || s_Depth >= 4) return;
            s_Depth++;
            try
            {
                for (Type t = c.GetType(); t != null && !Cloner.IsStandInType(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (Cloner.IsSerialized(f)) Fill(c, f);
                    }
                }
            }
            finally
            {
                s_Depth--;
            }
        }

        static void Fill(Component c, FieldInfo f)
        {
            object value = f.GetValue(c);
            if (value is Object ? Object.IsAlive((Object)value) : value != null) return;
            Type type = f.FieldType;
            if (type == typeof(GameObject))
            {
                f.SetValue(c, Child(c, f.Name).gameObject);
            }
            else if (type == typeof(Transform))
            {
                f.SetValue(c, Child(c, f.Name));
            }
            else if (CanAdd(type))
            {
                GameObject child = Child(c, f.Name).gameObject;
                f.SetValue(c, child.GetComponent(type) ?? child.Add(type));
            }
            else if (type == typeof(string))
            {
                f.SetValue(c, "");
            }
            else if (type.IsArray && type.GetArrayRank() == 1)
            {
                f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
            {
                f.SetValue(c, Activator.CreateInstance(type));
            }
        }
    }
}
