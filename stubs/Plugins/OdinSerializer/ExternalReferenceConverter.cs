// Stands in for OdinSerializer's external-reference handling of engine objects and delegates:
// with no reference table given, they are written as null and read back as null.
using System;
using Newtonsoft.Json;

namespace OdinSerializer
{
    internal class ExternalReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteNull();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            reader.Skip();
            return null;
        }
    }
}
