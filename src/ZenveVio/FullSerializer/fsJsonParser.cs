/*
 * Turns JSON text into an fsData tree by walking the token stream of a Newtonsoft.Json
 * JsonTextReader. Parse reads the first token, hands it to the recursive ReadValue, then requires
 * that no token follows. ReadValue leaves the reader on the last token of the value it read, which
 * is the closing token for objects and arrays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// JSON text to fsData. The text is read by Newtonsoft.Json; whole numbers become long,
	/// numbers with a fraction or exponent double. Anything that is not one complete JSON value
	/// throws.
	/// </summary>
	public static class fsJsonParser
	{
		public static fsData Parse(string lInput)
		{
			if (lInput == null)
			{
				throw new ArgumentNullException("lInput");
			}

			using (JsonTextReader lReader = new JsonTextReader(new StringReader(lInput)))
			{
				// Date-like strings stay strings instead of becoming DateTime.
				lReader.DateParseHandling = DateParseHandling.None;
				lReader.FloatParseHandling = FloatParseHandling.Double;
				if (!lReader.Read())
				{
					throw new JsonReaderException("No JSON value to parse.");
				}
				fsData lData = ReadValue(lReader);
				if (lReader.Read())
				{
					throw new JsonReaderException("Unexpected text after the JSON value.");
				}
				return lData;
			}
		}

		private static fsData ReadValue(JsonTextReader lReader)
		{
			switch (lReader.TokenType)
			{
				case JsonToken.StartObject:
				{
					Dictionary<string, fsData> lObject = new Dictionary<string, fsData>();
					// Each pass reads a property name, then one Read moves onto its value; the
					// loop ends on the first token that is not a name, which must be EndObject.
					while (lReader.Read() && lReader.TokenType == JsonToken.PropertyName)
					{
						string lKey = (string)lReader.Value;
						lReader.Read();
						// A repeated key keeps its last value.
						lObject[lKey] = ReadValue(lReader);
					}
					if (lReader.TokenType != JsonToken.EndObject)
					{
						throw new JsonReaderException("Unterminated JSON object.");
					}
					return new fsData(lObject);
				}
				case JsonToken.StartArray:
				{
					List<fsData> lArray = new List<fsData>();
					// If the input ends inside the array, Read returns false and the check below
					// throws.
					while (lReader.Read() && lReader.TokenType != JsonToken.EndArray)
					{
						lArray.Add(ReadValue(lReader));
					}
					if (lReader.TokenType != JsonToken.EndArray)
					{
						throw new JsonReaderException("Unterminated JSON array.");
					}
					return new fsData(lArray);
				}
				case JsonToken.Integer:
					return new fsData(Convert.ToInt64(lReader.Value, CultureInfo.InvariantCulture));
				case JsonToken.Float:
					return new fsData(Convert.ToDouble(lReader.Value, CultureInfo.InvariantCulture));
				case JsonToken.String:
				case JsonToken.Boolean:
					return new fsData(lReader.Value);
				case JsonToken.Null:
					return fsData.Null;
				default:
					throw new JsonReaderException("Unexpected JSON token " + lReader.TokenType + ".");
			}
		}
	}
}
