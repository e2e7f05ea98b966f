// Stand-in for AppsFlyer of the AppsFlyer attribution SDK for Unity. It reaches no AppsFlyer service:
// the key is kept and the launch event goes nowhere.
public static class AppsFlyer
{
	private static string devKey;

	public static void setAppsFlyerKey(string key)
	{
		devKey = key;
	}

	/// <summary>
	/// Would report the app's launch under the key set; the stand-in has no service to report to.
	/// </summary>
	public static void trackAppLaunch()
	{
	}
}
