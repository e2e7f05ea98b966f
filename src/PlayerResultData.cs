/// <summary>
/// Per-player match result; the *_prev fields hold the values before the match, so the change can
/// be shown.
/// </summary>
public struct PlayerResultData
{
	public	string	name;		// 選手名
	public	int		time;		// 試合時間
	public	int		point;		// 得点
	public	int		assist;		// アシスト
	public	int		rebound;	// リバウンド
	public	int		block;		// ブロック
	public	int		steel;		// スティール
	public	int		exp;		// 試合後の経験値
	/// <summary>
	/// exp minus exp_prev is the experience gained in the match.
	/// </summary>
	public	int		exp_prev;	// 変動前の経験値
	public	int		level;		// 試合後の選手レベル
	public	int		level_prev;	// 変動前の選手レベル
	public	int		rarity_id;	// レアリティID
	public	int		position;	// ポジション
}
