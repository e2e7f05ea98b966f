/*
 * Starts a Google in-app billing purchase instead of building a request body for the server. Send
 * copies the product details and this message's callbacks onto the PurchaseEventListener found on
 * the GameStateManager object. It then saves the product name, shows a loading indicator, applies
 * an optional timeout from the game constants and calls GoogleIAB.purchaseProduct.
 * CallbackNetworkContent reads nothing and always returns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// IAP商品購入通知（Change to GoogleIAB）
	/// </summary>
	public class MessageShopPurchaseIapPoint : Message
	{
		public MessageShopPurchaseIapPoint(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.ShopAddIapPointAndroid, callback, callbackError) // change to GoogleIAB
		{
		}

		// Input
		public string ProductName { get; set; }
		public string ProductId { get; set; }
		public string Price { get; set; }
		public int IntPrice { get; set; }
		public string DeveloperPayload { get; set; }


		// Output
		public int IapPoint { get; set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// Only the URL is built; no request body is added.
			url = this.GetUrlWithBaseParam(this.Command);

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return false; // NO CallbackNetwork
		}


		public void Send ()
		{
			var purchaseEvent = Singleton<GameStateManager>.Instance.GetComponent<PurchaseEventListener>();
			purchaseEvent.MessagePurchase = this;
			purchaseEvent.SuccessCallback = this.callbackSuccess;
			purchaseEvent.ErrorCallback = this.callbackError;
			purchaseEvent.ProductName = this.ProductName;
			purchaseEvent.ProductId = this.ProductId;
			purchaseEvent.Price = this.Price;
			purchaseEvent.IntPrice = this.IntPrice;

			// A null or empty product name skips the save, so the previously saved shopProductName
			// stays.
			if (!string.IsNullOrEmpty(this.ProductName)) {
				SaveDataManager.Data.shopProductName = this.ProductName;
				SaveDataManager.Instance.Save ();
			}

			LoadingManager.Instance.ShortLoadingDraw(false);

			// PURCHASE_TIME_OUT_SEC
			if(DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.ContainsId("PURCHASE_TIME_OUT_SEC"))
			{
				purchaseEvent.PurchaseTimeOut = DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("PURCHASE_TIME_OUT_SEC").floatValue;
			}

			// All listener fields are set before purchaseProduct is called, so they are in place
			// when the purchase starts.
			purchaseEvent.NowPurchase = true;

			purchaseEvent.NowDeveloperPayload = DeveloperPayload;
                          
			// purchase body
			GoogleIAB.purchaseProduct (ProductId,DeveloperPayload);
		}
	}
}
