/*
 * Converts between JSON text and plain object trees on top of System.Text.Json. Deserialize parses
 * into a JsonDocument and ReadValue copies each element recursively into new dictionaries, lists
 * and scalars. Serialize passes the object through WriteValue, which recurses the same way into a
 * Utf8JsonWriter backed by a memory stream. The stream's bytes are then decoded as UTF-8.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PrinoroMiniJSON
{
	/// <summary>
	/// Serialize: IDictionary -> object, IList -> array, string, bool, numbers (whole floats and
	/// doubles without a fraction). Deserialize: Dictionary&lt;string, object&gt;, List&lt;object&gt;,
	/// long for whole numbers, double otherwise, string, bool, null; null for malformed text.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			// JsonDocument.Parse would throw on null, so null is answered directly.
			if(json == null)
				return null;

			// Malformed input such as "" or "{" gives null. So does the valid text "null", and
			// callers cannot tell these apart.
			try
			{
				using(JsonDocument document = JsonDocument.Parse(json))
				{
					// Everything is copied out before the using disposes the document.
					// JsonElements themselves would not be usable after that.
					return ReadValue(document.RootElement);
				}
			}
			catch(JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			JsonWriterOptions options = new JsonWriterOptions();
			// The relaxed encoder leaves characters such as é, < and & unescaped in the output.
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;

			using(MemoryStream stream = new MemoryStream())
			{
				using(Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					WriteValue(writer, obj);
				}
				// This runs after the writer's using has closed, so the writer has flushed every
				// byte into the stream.
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static object ReadValue(JsonElement element)
		{
			switch(element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach(JsonProperty property in element.EnumerateObject())
					{
						// For a repeated name the last value wins: {"a":1,"a":2} gives a = 2.
						dict[property.Name] = ReadValue(property.Value);
					}
					return dict;

				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach(JsonElement item in element.EnumerateArray())
					{
						list.Add(ReadValue(item));
					}
					return list;

				case JsonValueKind.String:
					return element.GetString();

				case JsonValueKind.Number:
					long number;
					// Examples: 3 becomes long 3, while 2.5, 2.0 and 1e20 become doubles.
					if(element.TryGetInt64(out number))
						return number;
					return element.GetDouble();

				case JsonValueKind.True:
					return true;

				case JsonValueKind.False:
					return false;

				default:
					return null;
			}
		}

		private static void WriteValue(Utf8JsonWriter writer, object value)
		{
			if(value == null)
			{
				writer.WriteNullValue();
			}
			else if(value is string)
			{
				writer.WriteStringValue((string)value);
			}
			else if(value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if(value is IDictionary)
			{
				writer.WriteStartObject();
				// Keys are written via ToString, so an int key 5 comes back as the string "5".
				foreach(DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					WriteValue(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if(value is IList)
			{
				writer.WriteStartArray();
				foreach(object item in (IList)value)
				{
					WriteValue(writer, item);
				}
				writer.WriteEndArray();
			}
			else if(value is float || value is double)
			{
				double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				// a whole number is written without a fraction (2f -> 2), so it reads back as a long
				if(number == Math.Floor(number) && Math.Abs(number) < 9.0e18)
				{
					writer.WriteNumberValue((long)number);
				}
				else if(value is float)
				{
					// Writing as float keeps float's shortest form: 0.1f becomes 0.1 rather than
					// 0.10000000149011612.
					writer.WriteNumberValue((float)value);
				}
				else
				{
					writer.WriteNumberValue(number);
				}
			}
			else if(value is int || value is long || value is short || value is sbyte ||
					value is byte || value is ushort || value is uint)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if(value is ulong)
			{
				// A ulong above long.MaxValue would make Convert.ToInt64 throw, so ulong is
				// written as is.
				writer.WriteNumberValue((ulong)value);
			}
			else if(value is decimal)
			{
				writer.WriteNumberValue((decimal)value);
			}
			else
			{
				// Anything else becomes a string: an enum is written as its name, and 'x' as "x".
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
