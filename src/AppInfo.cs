using System.Collections;

/// <summary>
/// Typed view of the server settings dictionary. Each key is read once in the constructor, and the
/// properties are read-only afterwards.
/// </summary>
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
        var nobj = obj as IDictionary;
        // If the input is not a dictionary, construction still succeeds. Every property then keeps
        // its default: null strings and false flags.
        if (nobj == null)
            return;
        // These keys are read by indexer and cast directly, so each one must be present with the
        // matching JSON type.
        RevisionNumber = (string)nobj["REVISION_NUMBER"];
        UrlApiServer = (string)nobj["API_SERVER_URL"];
        UrlAssetBundleServer = (string)nobj["ASSET_BUNDLE_SERVER_URL"];
        UrlWebServer = (string)nobj["WEB_SERVER_URL"];
        UrlMispServer = (string)nobj["MISP_SERVER_URL"];
        UrlStore = (string)nobj["STORE_URL"];
        UrlFox = (string)nobj["FOX_URL"];
        FullFunctionEnabled = (bool)nobj["FULL_FUNCTION_ENABLED"];
        CheckRoot = (bool)nobj["CHECK_ROOT"];

		// CHECK_CHEAT_CSV is optional. When the key is absent, the check is on (true) rather than
		// off.
		if (nobj.Contains("CHECK_CHEAT_CSV"))
		{
			CheckCheatCSV = (bool)nobj["CHECK_CHEAT_CSV"];
		}
		else
		{
			CheckCheatCSV = true;
		}
    }
}
