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
}
