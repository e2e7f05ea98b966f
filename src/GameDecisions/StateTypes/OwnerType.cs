namespace GameDecisions.StateTypes
{
	/// <summary>
	/// 所有者。
	/// </summary>
	public enum OwnerType
	{
		/// <summary>
		/// The user or the opponent.
		/// </summary>
		User, //!< プレイヤー。
		Opponent //!< 対戦相手。
	}
}
