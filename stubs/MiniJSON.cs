// Stand-in for the MiniJSON script the game names: objects come back as Dictionary<string, object>,
// arrays as List<object>, strings as string. The work is handed to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Read(document.RootElement);
            }
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out long l) ? l : (object)element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
