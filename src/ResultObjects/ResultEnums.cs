namespace ResultObjects
{
	/// <summary>
	/// Values of the match results the server reports.
	/// </summary>
	public static class ResultEnums
	{
		/// <summary>
		/// FriendlyMatchResultData.state : 0 loss, 1 draw, 2 win; the value after them marks a match
		/// that did not end normally and does not count.
		/// </summary>
		public enum FriendlyMatchResultState : byte
		{
			Invalid = 3,	// 無効試合
		}
	}
}
