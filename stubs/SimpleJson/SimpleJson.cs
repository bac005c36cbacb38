// Stand-in for the SimpleJson library: JsonObject (a string to object dictionary whose ToString is
// JSON text), JsonArray (a list), and SimpleJson.DeserializeObject / SerializeObject. Parsing is
// handed on to System.Text.Json; whole numbers come back as long, others as double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            // Malformed text throws System.Text.Json's JsonException here, where SimpleJson throws
            // a SerializationException.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement i in e.EnumerateArray()) a.Add(Convert(i));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string SerializeObject(object value)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null) sb.Append("null");
            else if (v is string || v is char || v is Enum) sb.Append(JsonSerializer.Serialize(v.ToString()));
            else if (v is bool) sb.Append((bool)v ? "true" : "false");
            else if (v is IFormattable && v.GetType().IsPrimitive || v is decimal) sb.Append(((IFormattable)v).ToString(null, CultureInfo.InvariantCulture));
            else if (v is IDictionary d)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry kv in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JsonSerializer.Serialize(kv.Key.ToString())).Append(':');
                    Write(sb, kv.Value);
                }
                sb.Append('}');
            }
            else if (v is IEnumerable list)
            {
                sb.Append('[');
                bool first = true;
                foreach (object i in list)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, i);
                }
                sb.Append(']');
            }
            else
            {
                // A plain object: its public properties.
                JsonObject o = new JsonObject();
                // Only public properties are written here; SimpleJson's default POCO strategy also
                // writes public instance fields.
                foreach (PropertyInfo p in v.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    if (p.GetIndexParameters().Length == 0) o[p.Name] = p.GetValue(v);
                Write(sb, o);
            }
        }
    }
}
