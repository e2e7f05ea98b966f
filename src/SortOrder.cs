/// <summary>
/// キャラクターリストのソート順を表すためのもの
/// </summary>
public enum SortOrder
{
	/// <summary>昇順</summary>
	Ascending,
	/// <summary>降順</summary>
	Descending,
};
