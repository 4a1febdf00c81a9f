// Stands in for OdinSerializer's Unity serialization policy and formatters: which members are
// written (instance fields that are public or [SerializeField], not readonly, not
// [NonSerialized]; no properties) and how objects are made again (without running their
// constructors, as Odin does). Engine objects (UnityEngine.Object) and delegates are external
// references for Odin: they are written as null here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace OdinSerializer
{
    internal class OdinContractResolver : DefaultContractResolver
    {
        public OdinContractResolver()
        {
            IgnoreSerializableInterface = true;
            IgnoreSerializableAttribute = true;
        }

        protected override JsonContract CreateContract(Type objectType)
        {
            JsonContract contract = base.CreateContract(objectType);
            if (typeof(UnityEngine.Object).IsAssignableFrom(objectType) || typeof(Delegate).IsAssignableFrom(objectType))
            {
                contract.Converter = new ExternalReferenceConverter();
                return contract;
            }
            JsonArrayContract array = contract as JsonArrayContract;
            if (array != null && !CanKeepReference(objectType))
                array.IsReference = false;
            // A struct is a value, copied where it is used: it gets no id.
            if (objectType.IsValueType)
                contract.IsReference = false;
            JsonObjectContract obj = contract as JsonObjectContract;
            if (obj != null && !objectType.IsValueType && !objectType.IsAbstract && !objectType.IsInterface)
            {
                obj.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                obj.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        // Newtonsoft can only give an id to a collection it fills in place (not arrays, nor
        // collections built through a constructor such as Queue<T>).
        private static bool CanKeepReference(Type type)
        {
            if (type.IsArray)
                return false;
            if (typeof(IList).IsAssignableFrom(type))
                return true;
            foreach (Type i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
                    return true;
            }
            return false;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            List<JsonProperty> properties = new List<JsonProperty>();
            HashSet<string> names = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field))
                        continue;
                    JsonProperty property = CreateProperty(field, memberSerialization);
                    property.Readable = true;
                    property.Writable = true;
                    property.Ignored = false;
                    // A field hidden by a derived class's field of the same name keeps its own entry.
                    if (names.Contains(property.PropertyName))
                        property.PropertyName = t.Name + "." + field.Name;
                    names.Add(property.PropertyName);
                    properties.Add(property);
                }
            }
            return properties;
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            return field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField), true);
        }
    }
}
