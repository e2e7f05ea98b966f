// Stand-in for JsonFx.Json.JsonReader of the JsonFx JSON library; the parsing is handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	/// <summary>
	/// Reads JSON text into objects, filling typed classes by field name.
	/// </summary>
	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			if (value == null)
			{
				return default(T);
			}
			return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
		}
	}
}
