/// <summary>
/// アイテムのカテゴリID
/// </summary>
public enum ItemCategoryId
{
	/// <summary>
	/// None is zero, so a default-initialized value means no category.
	/// </summary>
	None = 0,
	Points,			// ポイント系
	Consumable,		// 消費アイテム(勧誘タイム短縮)
	DraftTickets,	// ドラフト券
	ForPlayers,		// 選手専用アイテム
	ForOwner,		// OWNER専用アイテム
	GachaTickets,	// ユーチューバー
}
