/// <summary>
/// クエストランキング表示のモデル定義
/// </summary>
public class QuestRankingModel
{
	/// <summary>
	/// ランキンググループ一覧の行の種類。QuestRankGroupData.rankGroup の値で、
	/// QuestRanKing.RankGroup (Top10, ProBorder, DownBorder, MyTeam) と同じ並び。
	/// </summary>
	public enum WindowListType
	{
		TopPlayer = 0,	// Top10 の 1 位
		Upside = 1,		// 昇格ボーダー
		Downside = 2,	// 降格ボーダー
		OnMyself = 3,	// 自分のチーム
	}
}
