namespace RENLEZA.Championship.Competitions
{
	/// <summary>
	/// エントリー制限タイプ
	/// </summary>
	public enum RuleType
	{
		/// <summary>
		/// 制限なし
		/// </summary>
		Free,

		/// <summary>
		/// チームLv制限
		/// </summary>
		TeamLevelLimited,

		/// <summary>
		/// 使用可能レアリティ制限
		/// </summary>
		RarityLimited,
	}
}
