namespace GameDecisions.StateTypes
{
	/// <summary>
	/// 試合の種別。
	/// </summary>
	public enum MatchType
	{
		/// <summary>
		/// NotMatch is -1, so the default value 0 is Championship.
		/// </summary>
		NotMatch			= -1,	// 試合以外
		Championship		= 0,	// ペナント
		FriendlyMatch		= 1,	// 親善試合
		Quest				= 2,	// クエスト
		TutorialMatch		= 3,	// チュートリアルマッチ
		SpecialMatch		= 4,	// スペシャル試合
		Raid				= 5,	// レイド
	}
}
