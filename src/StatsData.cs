public struct StatsData
{
	/// <summary>
	/// Stats of one player in a match; time is in seconds.
	/// </summary>
	public int userPlayerId;	// ユーザープレイヤーID
	public int playerId;		// プレイヤーID
	public int time;			// 秒数
	public int pts;             // シュートで獲得した獲得ポイント
	/// <summary>
	/// The success counts are out of the matching attempt counts, e.g. 4 of 10 field goals.
	/// </summary>
	public int fg;              // フィールドゴールの総数
	public int threePoint;      // スリーポイントの総数
	public int freeThrow;       // フリースローの総数
	public int fgSuccess;       // フィールドゴールの成功数
	public int threePointSuccess; // スリーポイントの成功数
	public int freeThrowSuccess;  // フリースローの成功数
	public int scoreDifference;   // 得点差
	public int offenseReb;      // 攻撃リバウンド総数
	public int defenseReb;      // 防御リバウンド総数
	/// <summary>
	/// reb is counted separately from offenseReb and defenseReb.
	/// </summary>
	public int reb;             // リバウンド総数
	public int ast;             // アシスト総数
	public int pf;              // ファール総数
	public int stl;             // スティール総数
	/// <summary>
	/// to holds a rate, stored as an int.
	/// </summary>
	public int to;              // ターンオーバー率
	public int blk;             // ブロック総数
	public int skillCnt;        // スキル発動回数
	public int playWin;         // 試合の勝利数
	public int playLose;        // 試合の敗北数
}
