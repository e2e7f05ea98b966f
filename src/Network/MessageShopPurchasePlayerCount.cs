/*
 * Buys additional player slots with a shop item id and price. The callback reads sum_price, user
 * and iap_point in that order, assigns each as it succeeds, and fails at the first missing key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// プレイヤー枠購入
	/// </summary>
	public class MessageShopPurchasePlayerCount : Message
	{
		public MessageShopPurchasePlayerCount(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.ShopPurchasePlayerCount, callback, callbackError)
		{
		}

		// Input
		public int ShopItemId { get; set; }
		public int Price { get; set; }

		// Output
		public int SumPrice { get; private set; }
		public UserData User { get; private set; }
		public int IapPoint { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// Both parameters are integers, so the body map is typed string to int.
			data = new Dictionary<string, int>();

			// param
			data["shop_item_id"] = this.ShopItemId;
			data["price"] = this.Price;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            int sum_price;
            success = Message.GetData(data, "sum_price", out sum_price);
			if (!success) return false;

			this.SumPrice = sum_price;

            success = JsonHelper.FromJson(data, out UserData user, "user"); // User
			// If user is missing, SumPrice is already set but IapPoint is not.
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
