// アイテム効果
public enum ItemEffectId
{
	/// <summary>
	/// Effect values are grouped in blocks of ten (20, 30, 40…), and members with no explicit value
	/// count up from the previous one.
	/// </summary>
	None,			// なし
	CurrencyPoint,	// コインポイント
	TeamPoint,		// チームポイント
	QuestPoint,		// クエストポイント
	LegendPoint,	// レジェンドポイント

	/// <summary>
	/// IncreaseMatchPoint is 20, so the next three members are 21, 22 and 23.
	/// </summary>
	IncreaseMatchPoint	= 20,	// 試合のポイント上昇数
	IncreaseTrainingPoint,		// トレーニングのポイント上昇数
	IncreaseStamina,			// スタミナ上昇値
	FriendMatchLetter,			// フレンド対戦状を発行

	PreTicket = 30,	// プレイヤー用プレチケット
	DraftTicket,	// プレイヤー用ドラフトチケット

	Breakthrough = 40,	// プレイヤー用突破アイテム

	PlayerCapacity	= 50,	// プレイヤー用コスト管理アイテム
	PlayerExpUp		= 60,	// プレイヤー用経験値上昇アイテム
	PlayerLevelUp	= 70,	// プレイヤー用レベルアップアイテム

	GachaTicket = 100,		// ユーチューバーガチャチケット

	/// <summary>
	/// Kept far from the other blocks at 10000.
	/// </summary>
	UniqueBreakthrough = 10000	// ユニーク突破アイテム
}
