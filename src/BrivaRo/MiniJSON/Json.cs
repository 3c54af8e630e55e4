/*
 * Deserialize moves a JsonTextReader onto its first token and hands it to ReadValue, which builds
 * one value from the current token and calls itself for the members of objects and arrays. Each
 * ReadValue call leaves the reader on the last token of its value, so the caller's next Read moves
 * past it. Serialize walks a tree the same way, with WriteValue picking a JSON form from each
 * value's runtime type. Any JsonReaderException, including those ReadValue throws itself, ends
 * reading with null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace BrivaRo.MiniJSON
{
	/// <summary>
	/// Plain JSON text to and from Dictionary&lt;string, object&gt; / List&lt;object&gt; trees. Whole numbers
	/// come back as long, numbers with a fraction or exponent as double; text that is not JSON gives
	/// null. Reading and writing the text is left to Newtonsoft.Json.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string lJson)
		{
			if (lJson == null)
			{
				return null;
			}

			try
			{
				using (JsonTextReader lReader = new JsonTextReader(new StringReader(lJson)))
				{
					// Date-like strings stay strings instead of becoming DateTime values.
					lReader.DateParseHandling = DateParseHandling.None;
					lReader.FloatParseHandling = FloatParseHandling.Double;
					// Empty or whitespace-only text has no first token. Only the first value is
					// read; text after it is not looked at.
					if (!lReader.Read())
					{
						return null;
					}
					return ReadValue(lReader);
				}
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		private static object ReadValue(JsonTextReader lReader)
		{
			switch (lReader.TokenType)
			{
				case JsonToken.StartObject:
				{
					Dictionary<string, object> lObject = new Dictionary<string, object>();
					while (lReader.Read() && lReader.TokenType == JsonToken.PropertyName)
					{
						string lKey = (string)lReader.Value;
						// Moves onto the value's first token, where ReadValue expects the reader
						// to be.
						lReader.Read();
						// A repeated key keeps the last value.
						lObject[lKey] = ReadValue(lReader);
					}
					if (lReader.TokenType != JsonToken.EndObject)
					{
						throw new JsonReaderException("Unterminated JSON object.");
					}
					return lObject;
				}
				case JsonToken.StartArray:
				{
					List<object> lArray = new List<object>();
					while (lReader.Read() && lReader.TokenType != JsonToken.EndArray)
					{
						lArray.Add(ReadValue(lReader));
					}
					if (lReader.TokenType != JsonToken.EndArray)
					{
						throw new JsonReaderException("Unterminated JSON array.");
					}
					return lArray;
				}
				case JsonToken.Integer:
					return Convert.ToInt64(lReader.Value, CultureInfo.InvariantCulture);
				case JsonToken.Float:
					return Convert.ToDouble(lReader.Value, CultureInfo.InvariantCulture);
				case JsonToken.String:
				case JsonToken.Boolean:
					return lReader.Value;
				case JsonToken.Null:
					return null;
				default:
					// Comments and any other token kinds end here, so Deserialize answers null for
					// such text.
					throw new JsonReaderException("Unexpected token " + lReader.TokenType);
			}
		}

		/// <summary>
		/// Dictionaries become objects (keys through ToString), lists arrays, numbers are written
		/// in their shortest round-trip form ("1" for 1f), and anything else as its ToString text.
		/// </summary>
		public static string Serialize(object lValue)
		{
			StringWriter lText = new StringWriter(CultureInfo.InvariantCulture);
			using (JsonTextWriter lWriter = new JsonTextWriter(lText))
			{
				WriteValue(lWriter, lValue);
			}
			return lText.ToString();
		}

		private static void WriteValue(JsonTextWriter lWriter, object lValue)
		{
			if (lValue == null)
			{
				lWriter.WriteNull();
			}
			else if (lValue is string || lValue is char)
			{
				// A char is written as a one-character string.
				lWriter.WriteValue(lValue.ToString());
			}
			else if (lValue is bool)
			{
				lWriter.WriteValue((bool)lValue);
			}
			else if (lValue is IDictionary)
			{
				lWriter.WriteStartObject();
				foreach (DictionaryEntry lEntry in (IDictionary)lValue)
				{
					lWriter.WritePropertyName(lEntry.Key.ToString());
					WriteValue(lWriter, lEntry.Value);
				}
				lWriter.WriteEndObject();
			}
			else if (lValue is IList)
			{
				lWriter.WriteStartArray();
				foreach (object lItem in (IList)lValue)
				{
					WriteValue(lWriter, lItem);
				}
				lWriter.WriteEndArray();
			}
			else if (lValue is float)
			{
				// Written raw from the float's own text, so 0.1f gives "0.1" and not the widened
				// double 0.100000001490116.
				lWriter.WriteRawValue(((float)lValue).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (lValue is double || lValue is decimal)
			{
				// Decimals go through double first, e.g. 2.50m is written as 2.5.
				lWriter.WriteRawValue(Convert.ToDouble(lValue).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (lValue is int || lValue is uint || lValue is long || lValue is ulong || lValue is short || lValue is ushort || lValue is byte || lValue is sbyte)
			{
				// Integers are written raw in invariant form, e.g. -42 as -42.
				lWriter.WriteRawValue(Convert.ToString(lValue, CultureInfo.InvariantCulture));
			}
			else
			{
				// Other types, enums among them, become quoted strings of their ToString text.
				lWriter.WriteValue(lValue.ToString());
			}
		}
	}
}
