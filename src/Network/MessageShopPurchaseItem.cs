/*
 * Buys a shop item at a given price and returns the user's updated item stacks, the total price,
 * the user record and the remaining IAP points. The response keys user_item_stacks, sum_price,
 * user and iap_point are all required. They are read in that order, each output is assigned as its
 * key succeeds, and the callback stops at the first failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// アイテム購入.
	/// </summary>
	public class MessageShopPurchaseItem : Message
	{
		public MessageShopPurchaseItem(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.ShopPurchaseItem, callback, callbackError)
		{
		}

		// Input
		public int ShopItemId { get; set; }
		public int Price { get; set; }

		// Output
		public List<ItemData> UserItemStacks { get; private set; }
		public int SumPrice { get; private set; }
		public UserData User { get; private set; }
		public int IapPoint { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// A string-to-int map is enough here because both parameters are integers.
			data = new Dictionary<string, int>();

			// param
			data["shop_item_id"] = this.ShopItemId;
			data["price"] = this.Price;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            List<ItemData> localuser_item_stacks;
            success = Message.GetData(data, "user_item_stacks", out localuser_item_stacks);
			if (!success) return false;

            // Each stack is passed to DataBase.Items.Instance.SetItemData before the list is
            // stored in UserItemStacks.
            foreach(var item in localuser_item_stacks) {
                ItemData itemData = item;
                DataBase.Items.Instance.SetItemData(ref itemData);
            }

			this.UserItemStacks = localuser_item_stacks;

            int sum_price;
            success = Message.GetData(data, "sum_price", out sum_price);
			if (!success) return false;

			this.SumPrice = sum_price;

            // The user record is deserialized from the nested "user" object by
            // JsonHelper.FromJson.
            success = JsonHelper.FromJson(data, out UserData user, "user"); // User
			if (!success) return false;

			this.User = user;

            int iap_point;
            success = Message.GetData(data, "iap_point", out iap_point);
			if (!success) return false;

			this.IapPoint = iap_point;

			return true;
		}
	}

}
