/// <summary>
/// Plain integer record that keeps a current value next to its previous value.
/// </summary>
public struct CategoryTypeData
{
	public int	num;
	public int 	phase;
	public int 	categoryType;
	public int 	category;
	public int 	value;
	public int 	preValue;
}
