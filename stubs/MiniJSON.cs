// Stand-in for MiniJSON's Json.Deserialize, handing on to System.Text.Json: objects as Dictionary<string, object>,
// arrays as List<object>, whole numbers as long, other numbers as double; text that is not JSON gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public static class Json
{
    public static object Deserialize(string json)
    {
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return Value(document.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Value(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
            case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
