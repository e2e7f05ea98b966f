using System;
using System.Collections;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Moves data between JSON objects (the IDictionary trees that MiniJSON parses from a response)
/// and the game's data classes, through JsonFx by field name.
/// </summary>
public static class JsonHelper
{
	/// <summary>
	/// Fills result from data, or from data[key] when key is given. A missing key, a value of the
	/// wrong shape or a conversion error gives false; a key whose value is null gives true with a
	/// null result.
	/// </summary>
	public static bool FromJson<T>(IDictionary data, out T result, string key = null)
	{
		result = default(T);
		if (data == null)
		{
			return false;
		}

		object source = data;
		if (key != null)
		{
			if (!data.Contains(key))
			{
				Debug.LogWarning("JsonHelper#FromJson not found key=[" + key + "] type=" + typeof(T).Name);
				return false;
			}
			source = data[key];
			if (source == null)
			{
				return true;
			}
			if (!(source is IDictionary))
			{
				Debug.LogWarning("JsonHelper#FromJson not an object key=[" + key + "] type=" + typeof(T).Name);
				return false;
			}
		}

		try
		{
			string json = MiniJSON.Json.Serialize(source);
			result = JsonReader.Deserialize<T>(json);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogWarning("JsonHelper#FromJson fail type=" + typeof(T).Name + " e=" + e.Message);
			result = default(T);
			return false;
		}
	}

	/// <summary>
	/// The object as JSON text (its fields by name).
	/// </summary>
	public static string ToJson(object obj)
	{
		return JsonWriter.Serialize(obj);
	}
}
