namespace GameDecisions.StateTypes
{
	/// <summary>
	/// 行動の種別。
	/// </summary>
	public enum ActionType
	{
		/// <summary>
		/// Offense or defense.
		/// </summary>
		Offense, //!< オフェンス。
		Defense, //!< ディフェンス。
		NoAction //!< 行動なし。
	}
}
