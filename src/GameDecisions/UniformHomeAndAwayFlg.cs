namespace GameDecisions
{
	/// <summary>
	/// ユニフォームのホーム・アウェイ指定（クエスト・スペシャル試合の uniform_home_and_away_flg の値）
	/// </summary>
	public enum UniformHomeAndAwayFlg
	{
		AwayUniformOnly = 1,	// アウェイ v ホーム（自チームがアウェイ）
		HomeUniformOnly = 2,	// ホーム v アウェイ（自チームがホーム）
		HomeUniformAlways = 3,	// ホーム v ホーム
		AwayUniformAlways = 4,	// アウェイ v アウェイ
	}
}
