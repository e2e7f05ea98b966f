public enum PositionId
{
    /// <summary>
    /// The positions are numbered 1 to 5, and Max is 6.
    /// </summary>
    None = 0,

	// player position
	PointGuard,
	ShootingGuard,
	SmallForward,
	PowerForward,
	Center,

	// for team member list
	Max,

	// チームメンバー配列 (UserTeamCategory.All) の人数: スタメン 5、ベンチを含めて 10
	STARTING_MEMBER_MAX = 5,
	ALL_MEMBER_MAX = 10,
}
