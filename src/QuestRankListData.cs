public struct QuestRankListData
{
	/// <summary>
	/// One row of the rank list.
	/// </summary>
	public	int		userID;		// ユーザーID
	public	string	name;		// プレイヤー名
	public	int		teamId;		// チームID
	public	int		rank;		// ランキング
	public	int		lv;			// レベル
	public	int		point;		// ポイント
}
