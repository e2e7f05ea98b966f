// パラメータータイプ
public enum ParamType
{
	/// <summary>
	/// The value 0 is a placeholder, not a real parameter.
	/// </summary>
	Non,			// とりあえず
	InsideShoot,	// 得点(インサイドシュート
	OutsideShoot,	// 得点(アウトサイドシュート
	Dribble,		// ドリブル
	Pass,			// パス
	Rebound,		// リバウンド
	Block,			// ブロック
	Steal,			// スティール
	Passcut,		// パスカット
	Stamina,		// スタミナ
}
