/*
 * A purchasable point pack row read from JSON, with ordering, product id, base and bonus points
 * and a numeric price.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class ShopIapPointData
	{
		public int		shop_iap_point_id;
		public int		sequence;
		public string	product_id;
		public string	name;
		public int		iap_point;
		public int		additional_iap_point;
		public float	iap_point_price;
		/// <summary>
		/// JsonFx skips this field, so this price string never comes from JSON and has to be filled
		/// by other code.
		/// </summary>
		[JsonNonSerialized] public string price;
		public string	icon;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
