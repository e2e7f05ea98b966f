// スタッツのパラメータータイプ
public enum StatsParamType
{
	/// <summary>
	/// The values are written out explicitly because they are used as ids; do not renumber them.
	/// </summary>
	Pts = 0,            // 得点
	OnTime = 1,         // 付与した時間

	Fg = 2,             // フィールドゴール シュートの数
	ThreePoint = 3,     // スリーポイント シュートの数
	FreeThrow = 4,      // フリースロー シュートの数
	FgSuccess = 5,      // フィールドゴール シュートの成功数
	ThreePointSuccess = 6, // スリーポイント シュートの成功数
	FreeThrowSuccess = 7,  // フリースロー シュートの成功数
	ScoreDifference = 8,   // 得点差

	/// <summary>
	/// Rebound stats are 9 to 11.
	/// </summary>
	OffenseReb = 9,     // 攻撃リバウンド総数
	DefenseReb = 10,    // 防御リバウンド総数
	Reb = 11,           // リバウンド総数

	Ast = 12,           // アシスト総数
	Pf = 13,            // ファール総数
	Stl = 14,           // スティール総数
	To = 15,            // ターンオーバー率
	Blk = 16,            // ブロック総数

	SkillNum = 17,		// スキル発動回数

	/// <summary>
	/// Win and loss counts are 18 and 19.
	/// </summary>
	PlayWin = 18,		// 試合の勝利数
	PlayLose = 19,		// 試合の敗北数
}
