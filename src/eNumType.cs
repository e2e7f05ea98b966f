/// <summary>
/// Selects between a score value and a time value; SCORE is 0.
/// </summary>
public enum eNumType
{
	SCORE,
	TIME
}
