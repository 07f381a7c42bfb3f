// Stands in for the PlayFab service: its JSON helper.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PlayFab.Json
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString() { return PlayFabSimpleJson.SerializeObject(this); }
	}

	public class JsonArray : List<object>
	{
		public override string ToString() { return PlayFabSimpleJson.SerializeObject(this); }
	}

	/// <summary>Gives JsonObject, JsonArray, string, long (whole), double, bool; other T by JsonSerializer.</summary>
	public static class PlayFabSimpleJson
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		public static T DeserializeObject<T>(string json)
		{
			object value;
			using (JsonDocument document = JsonDocument.Parse(json))
				value = FromElement(document.RootElement);
			if (value == null) return default(T);
			if (value is T typed) return typed;
			return JsonSerializer.Deserialize<T>(json, options);
		}

		public static string SerializeObject(object value) { return JsonSerializer.Serialize(value, options); }

		static object FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var jsonObject = new JsonObject();
					foreach (JsonProperty property in element.EnumerateObject())
						jsonObject[property.Name] = FromElement(property.Value);
					return jsonObject;
				case JsonValueKind.Array:
					var jsonArray = new JsonArray();
					foreach (JsonElement item in element.EnumerateArray())
						jsonArray.Add(FromElement(item));
					return jsonArray;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					if (element.TryGetInt64(out long whole)) return whole;
					return element.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				default:
					return null;
			}
		}
	}
}
