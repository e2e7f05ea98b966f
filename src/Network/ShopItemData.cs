/*
 * A shop item row: ordering, icon, payment type, regular and campaign price with a campaign
 * status, and the list of items it grants.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class ShopItemData
	{
		/// <summary>
		/// Nested JsonFx record, so that each element of shop_item_contents is read as an item id
		/// and a count.
		/// </summary>
		[JsonSerializable]
		public class Content
		{
			public int	item_id;
			public int	cnt;
		}

		public int			shop_item_id;
		public int			sequence;
		public string		icon;
		public int			payment_type;
		public int			price;
		public int			campaign_status;
		public int			campaign_price;
		public List<Content> shop_item_contents;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
