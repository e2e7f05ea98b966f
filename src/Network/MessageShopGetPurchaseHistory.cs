/*
 * Requests one page of the user's purchase history, filtered by a list of payment types, and
 * exposes the total count, the page count and the parsed purchase records. SendContent posts
 * payment_types and page. CallbackNetworkContent then reads cnt, page_cnt and user_log_purchases
 * in that order and stops at the first missing key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Network;

namespace Network
{
	public class MessageShopGetPurchaseHistory : Message
	{
		public MessageShopGetPurchaseHistory(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.ShopGetPurchaseHistory, callback, callbackError)
		{
		}

		// Input
		public List<int> PaymentTypes { get; set; }
		public int Page { get; set; }

		// Output
		public int Cnt { get; private set; }
		public int PageCnt { get; private set; }
		public List<PurchaseData> UserLogPurchases { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			data = new Dictionary<string, object>();

			// param
			data["payment_types"] = this.PaymentTypes;
			data["page"] = this.Page;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            int cnt;
            success = Message.GetData(data, "cnt", out cnt);
			if (!success) return false;

			// Outputs are assigned as each key is read, so if a later key is missing, Cnt (and
			// PageCnt) keep the values already parsed.
			this.Cnt = cnt;

            int page_cnt;
            success = Message.GetData(data, "page_cnt", out page_cnt);
			if (!success) return false;

			this.PageCnt = page_cnt;

            List<PurchaseData> localuser_log_purchases;
            success = Message.GetData(data, "user_log_purchases", out localuser_log_purchases);
			if (!success) return false;
			// An empty list is stored as it is. Before the list is exposed, each record gets
			// created_at_time converted from its raw created_at by Utility.ToDateTime.
			foreach (PurchaseData userLogPurchase in localuser_log_purchases) {
				userLogPurchase.created_at_time = Utility.ToDateTime(userLogPurchase.created_at);
			}
			this.UserLogPurchases = localuser_log_purchases;

			return true;
		}
	}
}
