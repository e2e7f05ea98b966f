// Stand-in for JsonFx.Json.JsonWriter of the JsonFx JSON library; the writing is handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	/// <summary>
	/// Writes an object as compact JSON text: its fields and properties by name, enums by name.
	/// </summary>
	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Formatting.None, JsonFxSettings.Settings);
		}
	}
}
