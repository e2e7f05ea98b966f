/// <summary>
/// How a position is used: main, sub or in-team; None is zero.
/// </summary>
public enum PositionUsage
{
	None,
	MainPosition,
	SubPosition,
	InTeamPosition,
}
