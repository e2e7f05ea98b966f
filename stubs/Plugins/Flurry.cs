// Stand-in for Analytics.Flurry of the Flurry analytics plug-in for Unity. It reaches no Flurry service:
// the session and the app version are kept and nothing is sent.
namespace Analytics
{
	public class Flurry
	{
		private static readonly Flurry instance = new Flurry();

		private string apiKey;
		private string appVersion;

		public static Flurry Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Starts a session with the key of the platform the game runs on (the Android one here).
		/// </summary>
		public void StartSession(string apiKeyIOS, string apiKeyAndroid)
		{
			apiKey = apiKeyAndroid;
		}

		public void LogAppVersion(string version)
		{
			appVersion = version;
		}
	}
}
