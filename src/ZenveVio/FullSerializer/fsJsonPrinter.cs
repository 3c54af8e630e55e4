using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// fsData to JSON text, written by Newtonsoft.Json. Doubles always carry a fraction ("1.0"), so
	/// they parse back as doubles.
	/// </summary>
	public static class fsJsonPrinter
	{
		public static string CompressedJson(fsData lData)
		{
			StringWriter lText = new StringWriter(CultureInfo.InvariantCulture);
			using (JsonTextWriter lWriter = new JsonTextWriter(lText))
			{
				lWriter.Formatting = Formatting.None;
				WriteValue(lWriter, lData);
			}
			return lText.ToString();
		}

		private static void WriteValue(JsonTextWriter lWriter, fsData lData)
		{
			object lValue = lData.Value;
			Dictionary<string, fsData> lObject = lValue as Dictionary<string, fsData>;
			List<fsData> lArray = lValue as List<fsData>;
			if (lObject != null)
			{
				lWriter.WriteStartObject();
				foreach (KeyValuePair<string, fsData> lEntry in lObject)
				{
					lWriter.WritePropertyName(lEntry.Key);
					WriteValue(lWriter, lEntry.Value);
				}
				lWriter.WriteEndObject();
			}
			else if (lArray != null)
			{
				lWriter.WriteStartArray();
				foreach (fsData lItem in lArray)
				{
					WriteValue(lWriter, lItem);
				}
				lWriter.WriteEndArray();
			}
			else
			{
				// null, bool, long, double or string.
				lWriter.WriteValue(lValue);
			}
		}
	}
}
