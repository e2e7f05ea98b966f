/*
 * Attribute whose only state is the string it hands to the LabelAttributeBase constructor; GetUrl
 * looks it up by this type.
 */
namespace Network
{
	public class UrlAttribute : LabelAttributeBase
	{
		public UrlAttribute(string str) : base(str)
		{

		}
	}
}
