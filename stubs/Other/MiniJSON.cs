// Stands in for the two renamed copies of the MiniJSON script (MiniJSONJoey, MiniJSONGallalia): Serialize only,
// written with System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSONJoey { public static class Json { public static string Serialize(object obj) { return StandIns.JsonText.Write(obj); } } }
namespace MiniJSONGallalia { public static class Json { public static string Serialize(object obj) { return StandIns.JsonText.Write(obj); } } }

namespace StandIns
{
	internal static class JsonText
	{
		static readonly JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string Write(object obj)
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream, options))
				WriteValue(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static void WriteValue(Utf8JsonWriter w, object value)
		{
			// A DateTime is written in ISO 8601 form, where MiniJSON writes its ToString text.
			if (value == null) w.WriteNullValue();
			else if (value is string || value is char || value is Enum) w.WriteStringValue(value.ToString());
			else if (value is bool) w.WriteBooleanValue((bool)value);
			else if (value is DateTime) w.WriteStringValue((DateTime)value);
			else if (value is float) w.WriteNumberValue((float)value);
			else if (value is double) w.WriteNumberValue((double)value);
			else if (value is decimal) w.WriteNumberValue((decimal)value);
			else if (value is ulong) w.WriteNumberValue((ulong)value);
			else if (value is IConvertible && value.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else if (value is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					w.WritePropertyName(e.Key.ToString());
					WriteValue(w, e.Value);
				}
				w.WriteEndObject();
			}
			else if (value is IList)
			{
				w.WriteStartArray();
				foreach (object item in (IList)value) WriteValue(w, item);
				w.WriteEndArray();
			}
			else w.WriteStringValue(value.ToString());
		}
	}
}
