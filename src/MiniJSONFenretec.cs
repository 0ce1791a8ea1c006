using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The studio's MiniJSON: JSON text to and from Dictionary&lt;string, object&gt;, List&lt;object&gt;,
/// string, long, double, bool and null, read and written by System.Text.Json. Decoding text that
/// is not JSON gives null; any other object is encoded as its ToString().
/// </summary>
public static class MiniJSONFenretec
{
	/// <summary>
	/// Written by the game's other MiniJSON copy, which encodes the same shapes.
	/// </summary>
	public static string jsonEncode(object json)
	{
		return MiniJSONJoey.Json.Serialize(json);
	}

	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ReadValue(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object ReadValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dictionary[property.Name] = ReadValue(property.Value);
				}
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ReadValue(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long integer;
				if (element.TryGetInt64(out integer))
				{
					return integer;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
