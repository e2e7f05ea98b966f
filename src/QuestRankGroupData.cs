public struct QuestRankGroupData
{
	/// <summary>
	/// borderUp and borderDown are the points needed to move up or down a rank.
	/// </summary>
	public	int		rankGroup;	// ランク帯
	public	string	header;		// ランク帯の名前
	public	string	name;		// ランクの名前
	public	int		teamId;		// チームID
	public	int		rank;		// 順位
	public	int		lv;			// 習得レベル
	public	int		point;		// 習得ポイント
	public	int		borderUp;	// 次の上昇に必要なポイント
	public	int		borderDown;	// 次の下降に必要なポイント
}
