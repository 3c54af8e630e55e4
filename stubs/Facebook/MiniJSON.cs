// Stand-in for the Facebook SDK's copy of MiniJSON (SDK not shipped): the same reading as the global MiniJSON stand-in.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}
