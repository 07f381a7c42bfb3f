// Stands in for the PlayFab service: its JSON helper.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PlayFab.Json;

public class JsonObject : Dictionary<string, object>
{
    public override string ToString() => PlayFabSimpleJson.SerializeObject(this);
}

public class JsonArray : List<object>
{
    public override string ToString() => PlayFabSimpleJson.SerializeObject(this);
}

/// <summary>Gives JsonObject, JsonArray, string, long (whole), double, bool; other T by JsonSerializer.</summary>
public static class PlayFabSimpleJson
{
    static readonly JsonSerializerOptions Options = new() { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static T DeserializeObject<T>(string text)
    {
        object value;
        using (JsonDocument doc = JsonDocument.Parse(text)) value = From(doc.RootElement);
        return value == null ? default : value is T t ? t : JsonSerializer.Deserialize<T>(text, Options);
    }

    public static string SerializeObject(object value) => JsonSerializer.Serialize(value, Options);

    static object From(JsonElement e) => e.ValueKind switch
    {
        JsonValueKind.Object => e.EnumerateObject().Aggregate(new JsonObject(), (o, p) => { o[p.Name] = From(p.Value); return o; }),
        JsonValueKind.Array => e.EnumerateArray().Aggregate(new JsonArray(), (a, x) => { a.Add(From(x)); return a; }),
        JsonValueKind.String => e.GetString(),
        JsonValueKind.Number => e.TryGetInt64(out long l) ? l : (object)e.GetDouble(),
        JsonValueKind.True or JsonValueKind.False => e.GetBoolean(),
        _ => null
    };
}
