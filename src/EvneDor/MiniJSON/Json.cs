namespace EvneDor.MiniJSON
{
	/// <summary>
	/// The SDK's copy of the JSON reader; it reads exactly as BrivaRo.MiniJSON.Json does.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string lJson)
		{
			return BrivaRo.MiniJSON.Json.Deserialize(lJson);
		}
	}
}
