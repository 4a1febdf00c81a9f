// Stands in for OdinSerializer's SerializationUtility: SerializeValue / DeserializeValue round-trip
// an object graph (shared and circular references kept, polymorphic fields typed), handed on to
// Newtonsoft.Json. The bytes are UTF-8 JSON whatever the DataFormat.
using System.Text;
using Newtonsoft.Json;

namespace OdinSerializer
{
    public static class SerializationUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new OdinContractResolver(),
            PreserveReferencesHandling = PreserveReferencesHandling.All,
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            // A graph is written depth first, so chains of references nest deeply.
            MaxDepth = null
        };

        public static byte[] SerializeValue<T>(T value, DataFormat format)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, typeof(T), Settings));
        }

        public static T DeserializeValue<T>(byte[] bytes, DataFormat format)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), Settings);
        }
    }
}
