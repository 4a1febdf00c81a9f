// Stands in for SimpleJSON's JSONNode (the Unity community JSON library): the base of every parsed
// JSON value, with SimpleJSON's lenient conversions. Parsing is handed to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// A missing key gives a new JSONNull here, where SimpleJSON's base class gives C# null;
        /// both compare equal to null.
        /// </summary>
        public virtual JSONNode this[string aKey] { get { return new JSONNull(); } }

        public virtual JSONNode this[int aIndex] { get { return new JSONNull(); } }

        public virtual int Count { get { return 0; } }

        // The value as text: a string's characters, a number's or a bool's literal, "" for null.
        public virtual string Value { get { return ""; } }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }

        public virtual float AsFloat { get { return (float)AsDouble; } }

        public virtual long AsLong
        {
            get
            {
                long v;
                if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    return v;
                return (long)AsDouble;
            }
        }

        public virtual int AsInt { get { return (int)AsLong; } }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v))
                    return v;
                return !string.IsNullOrEmpty(Value);
            }
        }

        public static implicit operator int(JSONNode d) { return d == null ? 0 : d.AsInt; }

        public static implicit operator long(JSONNode d) { return d == null ? 0L : d.AsLong; }

        public static implicit operator float(JSONNode d) { return d == null ? 0f : d.AsFloat; }

        public static implicit operator double(JSONNode d) { return d == null ? 0.0 : d.AsDouble; }

        public static implicit operator bool(JSONNode d) { return d == null ? false : d.AsBool; }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        // A JSON null (and a missing key, which reads as one) compares equal to null, as in SimpleJSON.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aNull = a is JSONNull || ReferenceEquals(a, null);
            bool bNull = b is JSONNull || ReferenceEquals(b, null);
            if (aNull && bNull)
                return true;
            return !aNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Malformed text throws JsonException from System.Text.Json; SimpleJSON's own parser also
        /// takes unquoted keys and values.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.CommentHandling = JsonCommentHandling.Skip;
            options.AllowTrailingCommas = true;
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
            {
                return FromElement(doc.RootElement);
            }
        }

        internal static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject obj = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj.Set(p.Name, FromElement(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        arr.Add(FromElement(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONString(e.GetString());
                case JsonValueKind.Number:
                    return new JSONNumber(e.GetRawText());
                case JsonValueKind.True:
                    return new JSONBool(true);
                case JsonValueKind.False:
                    return new JSONBool(false);
                default:
                    return new JSONNull();
            }
        }
    }
}
