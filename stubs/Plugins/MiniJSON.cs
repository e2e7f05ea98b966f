// Stand-in for MiniJSON (MiniJSON.Json), the small JSON reader/writer for Unity; the parsing and writing are handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace MiniJSON
{
	/// <summary>
	/// JSON text to and from plain values: an object is a Dictionary&lt;string, object&gt;, an array a
	/// List&lt;object&gt;, a whole number a long, any other number a double.
	/// </summary>
	public static class Json
	{
		[ThreadStatic]
		private static bool lastDecodeSuccessful;

		/// <summary>
		/// True when the last Deserialize on this thread read its whole text as JSON.
		/// </summary>
		public static bool LastDecodeSuccessful()
		{
			return lastDecodeSuccessful;
		}

		/// <summary>
		/// Parses JSON text; null when the text is null or not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			lastDecodeSuccessful = false;
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					if (ReadToken(reader) == false)
					{
						return null;
					}
					object value = ReadValue(reader);
					if (ReadToken(reader))
					{
						return null;
					}
					lastDecodeSuccessful = true;
					return value;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes a value as JSON text: dictionaries as objects, lists as arrays, numbers, strings and
		/// booleans as such, anything else as the string of its ToString(); null when it cannot be written.
		/// </summary>
		public static string Serialize(object obj)
		{
			try
			{
				StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
				using (JsonTextWriter writer = new JsonTextWriter(text))
				{
					WriteValue(writer, obj);
				}
				return text.ToString();
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static bool ReadToken(JsonTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.TokenType != JsonToken.Comment)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The next token inside an object or array, where the text must not end.
		/// </summary>
		private static JsonToken ReadInside(JsonTextReader reader)
		{
			if (ReadToken(reader) == false)
			{
				throw new JsonReaderException("unexpected end of text");
			}
			return reader.TokenType;
		}

		private static object ReadValue(JsonTextReader reader)
		{
			switch (reader.TokenType)
			{
			case JsonToken.StartObject:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				while (ReadInside(reader) != JsonToken.EndObject)
				{
					string key = (string)reader.Value;
					ReadInside(reader);
					dictionary[key] = ReadValue(reader);
				}
				return dictionary;
			case JsonToken.StartArray:
				List<object> list = new List<object>();
				while (ReadInside(reader) != JsonToken.EndArray)
				{
					list.Add(ReadValue(reader));
				}
				return list;
			case JsonToken.Integer:
				if (reader.Value is System.Numerics.BigInteger big)
				{
					return (double)big;
				}
				return Convert.ToInt64(reader.Value, CultureInfo.InvariantCulture);
			case JsonToken.Float:
				return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
			case JsonToken.String:
			case JsonToken.Boolean:
				return reader.Value;
			case JsonToken.Null:
				return null;
			default:
				throw new JsonReaderException("unexpected token " + reader.TokenType);
			}
		}

		private static void WriteValue(JsonTextWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNull();
			}
			else if (value is string || value is char)
			{
				writer.WriteValue(value.ToString());
			}
			else if (value is bool)
			{
				writer.WriteValue((bool)value);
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
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
				{
					WriteValue(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is float || value is double || value is decimal
				|| value is sbyte || value is byte || value is short || value is ushort
				|| value is int || value is uint || value is long || value is ulong)
			{
				writer.WriteValue(value);
			}
			else
			{
				writer.WriteValue(value.ToString());
			}
		}
	}
}
