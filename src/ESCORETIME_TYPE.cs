/// <summary>
/// Four values; MAX is 3, the count of the entries before it, so it can serve as a size.
/// </summary>
public enum ESCORETIME_TYPE
{
	AGROUP,
	BGROUP,
	TIMER,
	MAX
}
