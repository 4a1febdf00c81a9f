// Part of the engine stand-in: Object.Instantiate. A GameObject (or a component's object) is copied
// with its whole hierarchy and components; field values are copied as Unity's serialization would
// (public or [SerializeField] fields of serializable types; every field of the engine's and plugins'
// own stand-in types), and references to objects inside the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool place, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).gameObject;
            if (src == null)
            {
                // Cloning an Object that is neither a GameObject nor a Component is a shallow
                // memberwise copy here: reference-typed fields such as lists and arrays stay
                // shared with the original, whereas Unity's Instantiate copies their serialized
                // data into new instances.
                MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
                Object copy = (Object)memberwise.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> components = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, components);
            root.m_ActiveSelf = false;
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in components) CopyFields(pair.Key, pair.Value, map);
            foreach (KeyValuePair<Component, Component> pair in components) EngineLoop.ComponentAdded(pair.Value);

            Transform t = root.transform;
            Transform s = src.transform;
            if (parent != null && !worldPositionStays)
            {
                t.localPosition = s.localPosition;
                t.localRotation = s.localRotation;
                t.localScale = s.localScale;
                t.SetParent(parent, false);
            }
            else
            {
                t.localPosition = s.position;
                t.localRotation = s.rotation;
                t.localScale = s.lossyScale;
                if (parent != null) t.SetParent(parent, true);
            }
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            if (src.m_ActiveSelf) root.SetActive(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> components)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.m_Lenient = src.m_Lenient;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            Transform st = src.transform;
            Transform dt = dst.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                dst.m_Components.Add(copy);
                map[c] = copy;
                components.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, components);
                childCopy.transform.m_Parent = dt;
                dt.m_Children.Add(childCopy.transform);
            }
            return dst;
        }

        // The engine's and plugins' stand-in types keep their state in plain fields: all of it is copied.
        internal static bool IsStandInType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
        }

        // A field Unity would serialize: public, or marked [SerializeField], and not [NonSerialized].
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                CopyDeclaredFields(t, src, dst, map, 0);
            }
        }

        static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            bool all = IsStandInType(t);
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsStatic || f.IsLiteral) continue;
                if (!all && !IsSerialized(f)) continue;
                object copy;
                if (TryCopy(f.GetValue(src), f.FieldType, map, depth, out copy)) f.SetValue(dst, copy);
            }
        }

        // A copy of a field value, or false when such a value is not copied (the new object keeps its own).
        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // A null field stays null in the copy; Unity's serializer would instead give a null
            // array, list or serializable-class field an empty value.
            if (value == null) return !declared.IsValueType;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) copy = mapped;
                return true;
            }
            if (declared == typeof(object) || declared.IsInterface) return false;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return true;
            if (value is Delegate || depth > 7) return false;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    array.SetValue(TryCopy(source.GetValue(i), element, map, depth + 1, out item) ? item : source.GetValue(i), i);
                }
                copy = array;
                return true;
            }
            // Nested collections such as List<List<int>> or jagged arrays are copied here as well,
            // through the recursive TryCopy on each element, though Unity's serializer does not
            // serialize them.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object entry in (IList)value)
                {
                    object item;
                    list.Add(TryCopy(entry, element, map, depth + 1, out item) ? item : entry);
                }
                copy = list;
                return true;
            }
            bool system = type.Namespace != null && type.Namespace.StartsWith("System");
            if (!system && (type.IsDefined(typeof(SerializableAttribute), false) || IsStandInType(type)))
            {
                object instance;
                try { instance = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclaredFields(t, value, instance, map, depth + 1);
                copy = instance;
                return true;
            }
            return false;
        }
    }
}
