/*
 * Reads typed values from the collection trees MiniJSON parses and logs such trees. GetData checks
 * the key, then either returns the value as it is or converts a primitive. DumpLog and DumpValue
 * call each other, adding two spaces of indent for each nested collection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

namespace Network
{
	/// <summary>
	/// MiniJSON で解析したデータの読み出し
	/// </summary>
	public static class JsonUtility
	{
		public static bool IsKeyData( IDictionary data, object key )
		{
			return data != null && key != null && data.Contains(key);
		}

		/// <summary>
		/// Reads data[key] as T. A missing key fails; a null value passes only for reference types.
		/// JSON numbers (long or double) and booleans are converted to the asked primitive type.
		/// </summary>
		public static bool GetData<T>( IDictionary data, object key, out T ret )
		{
			ret = default(T);
			if (IsKeyData(data, key) == false)
			{
				Debug.LogWarning("JsonUtility#GetData not found key=[" + key + "]");
				return false;
			}

			object value = data[key];
			if (value == null)
			{
				// A null value succeeds for reference types, with ret null, and fails for value
				// types.
				return typeof(T).IsValueType == false;
			}
			if (value is T)
			{
				ret = (T)value;
				return true;
			}
			// For example, MiniJSON gives 3 as a long and GetData<int> converts it to 3. A long
			// too large for int throws OverflowException, which is caught and gives false. Strings
			// are excluded, so "12" is not parsed as a number.
			if (typeof(T).IsPrimitive && (value is IConvertible) && (value is string) == false)
			{
				try
				{
					ret = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception e)
				{
					Debug.LogWarning("JsonUtility#GetData wrong value key=[" + key + "] value=[" + value + "] e=" + e.Message);
					return false;
				}
			}
			Debug.LogWarning("JsonUtility#GetData wrong type key=[" + key + "] type=" + value.GetType() + " expected=" + typeof(T));
			return false;
		}

		/// <summary>
		/// 内容をログに出す (入れ子は字下げして)
		/// </summary>
		public static void DumpLog( ICollection data, string indent )
		{
			if (data == null)
			{
				Debug.Log(indent + "null");
				return;
			}
			IDictionary dict = data as IDictionary;
			if (dict != null)
			{
				foreach (DictionaryEntry entry in dict)
				{
					DumpValue(entry.Key, entry.Value, indent);
				}
				return;
			}
			// Lists are logged with their position as the key.
			int index = 0;
			foreach (object value in data)
			{
				DumpValue(index++, value, indent);
			}
		}

		private static void DumpValue( object key, object value, string indent )
		{
			// A string is not an ICollection, so it is logged as one value line.
			ICollection child = value as ICollection;
			if (child != null)
			{
				Debug.Log(indent + key + ":");
				DumpLog(child, indent + "  ");
			}
			else
			{
				Debug.Log(indent + key + "=" + value);
			}
		}
	}
}
