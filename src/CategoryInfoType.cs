/// <summary>
/// Row of a championship category entry, one per rank range (category_1_range to
/// category_7_range); TOP is 0, and the category number shown is the value plus one.
/// </summary>
public enum CategoryInfoType
{
	TOP,
	SECOND,
	THIRD,
	FOURTH,
	FIFTH,
	SIXTH,
	SEVENTH,
}
