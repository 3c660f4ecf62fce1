// Stand-in for the MiniJSON2 helper: Deserialize gives Dictionary<string, object>,
// List<object> and plain values (null for text that isn't JSON), handing on to System.Text.Json;
// ToObject copies a parsed object's entries into the target's fields of the same names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace MiniJSON2
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(json);
                return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static void ToObject(object target, object obj)
        {
            if (!(obj is Dictionary<string, object> dict)) return;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (dict.TryGetValue(f.Name, out object value))
                    f.SetValue(target, value == null ? null : System.Convert.ChangeType(value, f.FieldType));
            }
        }
    }
}
