namespace GameDecisions.StateTypes
{
	/// <summary>
	/// スロー状態。
	/// </summary>
	public enum FreeSlowType
	{
		/// <summary>
		/// Number of free throws: zero to three.
		/// </summary>
		No,
		One,
		Two,
		Three
	}
}
