using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// The studio's MiniJSON: JSON text to and from Dictionary&lt;string, object&gt;, List&lt;object&gt;,
/// string, long, double, bool and null, read and written by System.Text.Json. Decoding text that
/// is not JSON gives null; any other object is encoded as its ToString().
/// </summary>
public static class MiniJSONFenretec
{
	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				WriteValue(writer, json);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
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

	static void WriteValue(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string || value is char)
		{
			writer.WriteStringValue(value.ToString());
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				WriteValue(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				WriteValue(writer, item);
			}
			writer.WriteEndArray();
		}
		else if (value is float)
		{
			writer.WriteNumberValue((float)value);
		}
		else if (value is double || value is decimal)
		{
			writer.WriteNumberValue(Convert.ToDouble(value));
		}
		else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
		{
			writer.WriteNumberValue(Convert.ToInt64(value));
		}
		else if (value is ulong)
		{
			writer.WriteNumberValue((ulong)value);
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
	}
}
