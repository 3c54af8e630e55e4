// Stand-in for the Facebook SDK's copy of MiniJSON (SDK not shipped): JSON text to Dictionary<string, object>/List<object>, whole numbers as long, others as double, non-JSON as null; Newtonsoft.Json reads the text.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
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
                using (JsonTextReader lReader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return FromToken(JToken.ReadFrom(lReader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> lObject = new Dictionary<string, object>();
                    foreach (JProperty lProperty in ((JObject)token).Properties())
                    {
                        lObject[lProperty.Name] = FromToken(lProperty.Value);
                    }
                    return lObject;
                case JTokenType.Array:
                    List<object> lList = new List<object>();
                    foreach (JToken lItem in (JArray)token)
                    {
                        lList.Add(FromToken(lItem));
                    }
                    return lList;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.Value<string>();
            }
        }
    }
}
