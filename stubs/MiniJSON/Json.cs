// Stand-in for the global MiniJSON script (third-party script not shipped): JSON text to Dictionary<string, object>/List<object>, whole numbers as long, others as double, non-JSON as null; Newtonsoft.Json reads the text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                // Newtonsoft's reader also takes single-quoted strings and unquoted keys, which
                // MiniJSON's own parser does not read as JSON.
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    return reader.Read() ? ReadValue(reader) : null;
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        private static object ReadValue(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                    {
                        string key = (string)reader.Value;
                        reader.Read();
                        obj[key] = ReadValue(reader);
                    }
                    if (reader.TokenType != JsonToken.EndObject)
                    {
                        throw new JsonReaderException("Unterminated JSON object.");
                    }
                    return obj;
                case JsonToken.StartArray:
                    List<object> list = new List<object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        list.Add(ReadValue(reader));
                    }
                    if (reader.TokenType != JsonToken.EndArray)
                    {
                        throw new JsonReaderException("Unterminated JSON array.");
                    }
                    return list;
                case JsonToken.Integer:
                    return Convert.ToInt64(reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.Float:
                    return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.String:
                case JsonToken.Boolean:
                    return reader.Value;
                case JsonToken.Null:
                    return null;
                default:
                    throw new JsonReaderException("Unexpected token " + reader.TokenType);
            }
        }
    }
}
