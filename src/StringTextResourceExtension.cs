using DataBase;

/// <summary>
/// Lets a text resource key be read as its text: "COMMON_LV".Change() is
/// TextDataManagerBase&lt;TextResources&gt;.Change("COMMON_LV").
/// </summary>
public static class StringTextResourceExtension
{
	public static string Change( this string key )
	{
		return TextDataManagerBase<TextResources>.Change( key );
	}
}
