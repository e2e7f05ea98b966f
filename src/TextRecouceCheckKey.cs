using DataBase;

/// <summary>
/// Text lookup with a fallback: the TextResources entry for the key when it exists, otherwise the
/// text the caller supplies, formatted with the given arguments either way.
/// </summary>
public static class TextRecouceCheckKey
{
	/// <summary>
	/// key のテキストを args で整形して返す。key が無ければ defaultText を使う。
	/// </summary>
	public static string CheckTextResourcesKey(string key, string defaultText, params object[] args)
	{
		string text = TextResources.ContainsId(key) ? TextResources.Change(key) : defaultText;
		if (text == null)
		{
			text = string.Empty;
		}
		if (args == null || args.Length == 0)
		{
			return text;
		}
		return string.Format(text, args);
	}
}
