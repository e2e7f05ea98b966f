// Stand-in for Prime31.Utils of the Google Play in-app billing plug-in (see GoogleIAB.cs).
using Newtonsoft.Json;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>
		/// Logs an object's public data as JSON.
		/// </summary>
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(JsonConvert.SerializeObject(obj));
		}
	}
}
