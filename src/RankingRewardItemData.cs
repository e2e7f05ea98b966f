public struct RankingRewardItemData
{
	/// <summary>
	/// One reward entry: an item and how many of it.
	/// </summary>
	public	int		playerId;	// id
	public	int		itemId;		// 報酬アイテムの種類
	public	int		cnt;		// 報酬アイテムの個数
}
