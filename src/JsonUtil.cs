using UnityEngine;
using JsonFx;
using JsonFx.Json;

/// <summary>
/// Json util.
/// </summary>
public class JsonUtil
{
	/// <summary>
	/// Gets the serialize.
	/// </summary>
	/// <returns>The serialize.</returns>
	/// <param name="objectValue">Object value.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static string GetSerialize<T>(T objectValue)
	{
		return JsonWriter.Serialize(objectValue);
	}

	/// <summary>
	/// Gets the deserialize.
	/// </summary>
	/// <returns>The deserialize.</returns>
	/// <param name="jsonString">Json string.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T GetDeserialize<T>(string jsonString)
	{
		return JsonReader.Deserialize<T>(jsonString);
	}
}
