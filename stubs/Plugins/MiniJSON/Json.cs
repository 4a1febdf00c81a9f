// Stands in for MiniJSON's Json (the small Unity JSON helper): Serialize writes lists,
// dictionaries, strings, numbers and bools as JSON text, through System.Text.Json.
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            if (obj == null)
                return "null";
            return JsonSerializer.Serialize(obj, obj.GetType());
        }
    }
}
