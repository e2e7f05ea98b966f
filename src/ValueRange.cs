/// <summary>
/// Pair of Min and Max values of a value type, formatted as "Min ~ Max".
/// </summary>
public struct ValueRange<T>
	where T : struct
{
	public T Min;
	public T Max;

	public ValueRange(T min, T max)
	{
		Min = min;
		Max = max;
	}

	public override string ToString()
	{
		return string.Format("{0} ~ {1}", Min, Max);
	}
}
