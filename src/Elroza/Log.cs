using UnityEngine;

namespace Elroza
{
	/// <summary>
	/// Debug output with a tag: one line holding the tag and the object's fields.
	/// </summary>
	public static class Log
	{
		public static void TagPrint(string tag, object obj)
		{
			Debug.Log("[" + tag + "] " + Utility.ToDefaultString(obj));
		}
	}
}
