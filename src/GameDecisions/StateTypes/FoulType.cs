namespace GameDecisions.StateTypes
{
	/// <summary>
	/// ファールの状態。
	/// </summary>
	public enum FoulType
	{
		/// <summary>
		/// No foul, an offensive foul or a defensive foul.
		/// </summary>
		No,
		Offense,
		Defense
	}
}
