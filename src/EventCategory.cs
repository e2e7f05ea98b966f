/// <summary>
/// Category numbers (1 to 7, as CategoryUtility takes them) that the championship events use for
/// their colours; the MVP kinds are drawn in these.
/// </summary>
public static class EventCategory
{
	public const int Exchange = 1;
	public const int Rebound = 2;
	public const int Takedown = 3;
	public const int Guts = 4;
	public const int Push = 5;
}
