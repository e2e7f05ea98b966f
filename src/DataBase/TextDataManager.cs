namespace DataBase
{
	/// <summary>
	/// The general UI text table (TextResources, "text_resources") under the name its callers use:
	/// TextDataManager.Change(key) is TextResources.Change(key). It holds no data of its own; the
	/// static members all act on the TextResources instance.
	/// </summary>
	public abstract class TextDataManager : TextDataManagerBase<TextResources>
	{
		protected TextDataManager() : base("text_resources", 1)
		{
		}
	}
}
