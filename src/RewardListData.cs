using System.Collections.Generic;
using Network;

public class RewardListData
{
	/// <summary>
	/// フェーズランキングの時に使うどれを表示するか
	/// </summary>
	public enum ListType
	{
		Ranking,
		Point,
		StatsMvp,
		StatsPlayer,
	}

	public ListType list_type;
	/// <summary>
	/// 開始した順位
	/// </summary>
	public int rank_start;
	/// <summary>
	/// 終了順位
	/// </summary>
	public int rank_end;
	/// <summary>
	/// Holds every award of one row, both items and players.
	/// </summary>
	public List<AwardData> awards;
}
