namespace RENLEZA.UserMatch
{
    /// <summary>
    /// 対人試合のタイプ
    /// </summary>
    public enum UserMatchType : int
    {
        /// <summary>
        /// 親善試合
        /// </summary>
		[TextResourceKey("COMMON_FRIENDLY_MATCH")]
        FriendlyMatch = 0,

        /// <summary>
        /// 非親善試合
        /// </summary>
		[TextResourceKey("COMMON_UNFRIENDLY_MATCH")]
        UnFriendlyMatch,
    }
}
