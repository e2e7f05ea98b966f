/*
 * Builds the app's startup settings from a loosely typed dictionary. The constructor copies fixed
 * keys into read-only properties and casts each value to string or bool. Input that is not an
 * IDictionary leaves every property at its default, null or false.
 */
using System.Collections;

public class AppInfo
{
    public string RevisionNumber { get; private set; }

    public string UrlApiServer { get; private set; }

    public string UrlAssetBundleServer { get; private set; }

    public string UrlWebServer { get; private set; }

    public string UrlMispServer { get; private set; }

    public string UrlStore { get; private set; }

    public string UrlFox { get; private set; }

    public bool FullFunctionEnabled { get; private set; }

	public bool CheckRoot { get; private set; }

	public bool CheckCheatCSV { get; private set; }

    public AppInfo(object obj)
    {
        var values = obj as IDictionary;
        if (values == null)
            return;
        RevisionNumber = (string)values["REVISION_NUMBER"];
        UrlApiServer = (string)values["API_SERVER_URL"];
        UrlAssetBundleServer = (string)values["ASSET_BUNDLE_SERVER_URL"];
        UrlWebServer = (string)values["WEB_SERVER_URL"];
        UrlMispServer = (string)values["MISP_SERVER_URL"];
        UrlStore = (string)values["STORE_URL"];
        UrlFox = (string)values["FOX_URL"];
        // The bool keys are unboxed directly, so each one must be present as a bool.
        FullFunctionEnabled = (bool)values["FULL_FUNCTION_ENABLED"];
        CheckRoot = (bool)values["CHECK_ROOT"];

		// CHECK_CHEAT_CSV is the one optional key; when it is absent the check defaults to on.
		if (values.Contains("CHECK_CHEAT_CSV"))
		{
			CheckCheatCSV = (bool)values["CHECK_CHEAT_CSV"];
		}
		else
		{
			CheckCheatCSV = true;
		}
    }
}
