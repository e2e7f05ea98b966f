using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared helpers: save-file access under the engine's data folders, unix-time conversion, field
/// dumps for ToString, and small GameObject lookups.
/// </summary>
public static class Utility
{
	/// <summary>
	/// 1970/01/01 00:00:00 UTC. Server timestamps count seconds from here.
	/// </summary>
	public static readonly DateTime UnixEpochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Display form of ToDateTimeString, in local time.
	/// </summary>
	private const string DATE_TIME_FORMAT = "yyyy/MM/dd HH:mm";

	#region PATH

	/// <summary>
	/// 保存用フォルダ（末尾に区切り文字付き）
	/// </summary>
	public static string GetDocumentPath()
	{
		return AddSeparator(Application.persistentDataPath);
	}

	/// <summary>
	/// キャッシュ用フォルダ（末尾に区切り文字付き）
	/// </summary>
	public static string GetCachePath()
	{
		return AddSeparator(Application.temporaryCachePath);
	}

	/// <summary>
	/// 端末固有の非公開フォルダ（末尾に区切り文字付き）
	/// </summary>
	public static string GetPrivatePath()
	{
		return AddSeparator(Path.Combine(Application.persistentDataPath, "Private"));
	}

	private static string AddSeparator(string path)
	{
		if (path.EndsWith("/") || path.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			return path;
		}
		return path + "/";
	}

	#endregion

	#region FILE

	/// <summary>
	/// Writes path+file through func. The data goes to a temporary file first and replaces the old
	/// file only when func returns true, so a failed save keeps the previous file. With safe set,
	/// an exception is logged and reported as false instead of being thrown.
	/// </summary>
	public static bool EasySave(string path, string file, bool safe, Func<Stream, bool> func)
	{
		string fullPath = path + file;
		string tempPath = fullPath + ".tmp";
		try
		{
			Directory.CreateDirectory(path);
			bool result;
			using (FileStream stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
			{
				result = func(stream);
			}
			if (!result)
			{
				File.Delete(tempPath);
				return false;
			}
			File.Move(tempPath, fullPath, true);
			return true;
		}
		catch (Exception e)
		{
			if (File.Exists(tempPath))
			{
				File.Delete(tempPath);
			}
			if (!safe)
			{
				throw;
			}
			Debug.LogWarning("Utility#EasySave fail path=" + fullPath + " e=" + e);
			return false;
		}
	}

	/// <summary>
	/// Reads path+file through func. A missing file gives false. With safe set, an exception is
	/// logged and reported as false instead of being thrown.
	/// </summary>
	public static bool EasyLoad(string path, string file, bool safe, Func<Stream, bool> func)
	{
		string fullPath = path + file;
		if (!File.Exists(fullPath))
		{
			return false;
		}
		try
		{
			using (FileStream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
			{
				return func(stream);
			}
		}
		catch (Exception e)
		{
			if (!safe)
			{
				throw;
			}
			Debug.LogWarning("Utility#EasyLoad fail path=" + fullPath + " e=" + e);
			return false;
		}
	}

	/// <summary>
	/// path+file を削除する（なければ何もしない）
	/// </summary>
	public static void EasyDeleteFile(string path, string file)
	{
		string fullPath = path + file;
		if (File.Exists(fullPath))
		{
			File.Delete(fullPath);
		}
	}

	/// <summary>
	/// MD5 of the file's bytes as lowercase hex, or null when the file does not exist.
	/// </summary>
	public static string GetFileHash(string path)
	{
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			return null;
		}
		using (MD5 md5 = MD5.Create())
		using (FileStream stream = File.OpenRead(path))
		{
			byte[] hash = md5.ComputeHash(stream);
			return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
		}
	}

	/// <summary>
	/// 先頭の UTF BOM を取り除く
	/// </summary>
	public static string EraseUtfBom(string text)
	{
		if (!string.IsNullOrEmpty(text) && text[0] == '\uFEFF')
		{
			return text.Substring(1);
		}
		return text;
	}

	#endregion

	#region DATE_TIME

	/// <summary>
	/// unix 秒 → ローカル時刻
	/// </summary>
	public static DateTime ToDateTime(long unixTime)
	{
		return ToUtcDateTime(unixTime).ToLocalTime();
	}

	public static DateTime ToDateTime(this int unixTime)
	{
		return ToDateTime((long)unixTime);
	}

	/// <summary>
	/// unix 秒 → UTC 時刻
	/// </summary>
	public static DateTime ToUtcDateTime(long unixTime)
	{
		return UnixEpochDateTime.AddSeconds(unixTime);
	}

	/// <summary>
	/// unix 秒 → 表示用のローカル日時文字列, e.g. "2015/04/01 12:00".
	/// </summary>
	public static string ToDateTimeString(long unixTime)
	{
		return ToDateTime(unixTime).ToString(DATE_TIME_FORMAT);
	}

	#endregion

	#region STRING

	/// <summary>
	/// Lists the instance fields of obj for logs, as "TypeName&lt;field=value,...&gt;"; lists and
	/// arrays show their elements in brackets.
	/// </summary>
	public static string ToDefaultString(object obj)
	{
		if (obj == null)
		{
			return "null";
		}
		Type type = obj.GetType();
		StringBuilder sb = new StringBuilder();
		sb.Append(type.Name);
		sb.Append("<");
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		for (int i = 0; i < fields.Length; i++)
		{
			if (i > 0)
			{
				sb.Append(",");
			}
			sb.Append(fields[i].Name);
			sb.Append("=");
			AppendValue(sb, fields[i].GetValue(obj));
		}
		sb.Append(">");
		return sb.ToString();
	}

	private static void AppendValue(StringBuilder sb, object value)
	{
		if (value == null)
		{
			sb.Append("null");
			return;
		}
		if (!(value is string) && value is IEnumerable)
		{
			sb.Append("[");
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first)
				{
					sb.Append(",");
				}
				first = false;
				sb.Append(item == null ? "null" : item.ToString());
			}
			sb.Append("]");
			return;
		}
		sb.Append(value.ToString());
	}

	/// <summary>
	/// 数値を上の桁から順に 1 桁ずつ分ける, e.g. 120 → {1,2,0}. 0 gives {0}; the sign is dropped.
	/// </summary>
	public static int[] GetNumbersDivideIntoDigit(this int number)
	{
		string text = Math.Abs((long)number).ToString();
		int[] digits = new int[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			digits[i] = text[i] - '0';
		}
		return digits;
	}

	#endregion

	#region GAME_OBJECT

	/// <summary>
	/// child を parent の子にして、ローカルの位置・回転・スケールを初期化する（レイヤーも親に合わせる）
	/// </summary>
	public static void SetParent(this GameObject child, Component parent)
	{
		Transform t = child.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		child.layer = parent.gameObject.layer;
	}

	/// <summary>
	/// The first T on obj or its descendants; includeInactive also searches inactive objects.
	/// </summary>
	public static T GetComponentInChildren<T>(GameObject obj, bool includeInactive = false) where T : Component
	{
		if (obj == null)
		{
			return null;
		}
		return obj.GetComponentInChildren<T>(includeInactive);
	}

	public static T GetComponentInChildren<T>(Component component, bool includeInactive = false) where T : Component
	{
		if (component == null)
		{
			return null;
		}
		return GetComponentInChildren<T>(component.gameObject, includeInactive);
	}

	/// <summary>
	/// The index-th T on the same GameObject as component, or null when there are fewer.
	/// </summary>
	public static T GetComponentAt<T>(Component component, int index) where T : Component
	{
		T[] components = component.GetComponents<T>();
		if (index < 0 || index >= components.Length)
		{
			return null;
		}
		return components[index];
	}

	/// <summary>
	/// The T on the first object named name among obj and its descendants (inactive ones too), or
	/// null when there is none.
	/// </summary>
	public static T SearchComponentInChildren<T>(GameObject obj, string name) where T : Component
	{
		if (obj == null)
		{
			return null;
		}
		Transform found = SearchChild(obj.transform, name);
		return found == null ? null : found.GetComponent<T>();
	}

	private static Transform SearchChild(Transform parent, string name)
	{
		if (parent.name == name)
		{
			return parent;
		}
		foreach (Transform child in parent)
		{
			Transform found = SearchChild(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	#endregion
}
