namespace DataBase
{
	/// <summary>
	/// How ChampionshipCategoryData.categories_type reads the category_N_range columns.
	/// </summary>
	public enum ChampionshipCategoriesTypes
	{
		/// <summary> 順位指定: each range is a rank. </summary>
		Rank = 1,
		/// <summary> 割合指定: each range is a percentage. </summary>
		WinRate = 2,
	}
}
