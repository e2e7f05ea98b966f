/*
 * Turns two server records into one row model for the history list. A purchase record becomes a
 * consumable item with an N0-formatted price and its creation time as the date. An in-app point
 * record becomes a real-money purchase with its point amount, a plain price and its update time as
 * the date.
 */
using DataBase;
using Network;
using UnityEngine;

namespace Shop {
	public class HistoryData {
		public readonly PurchaseType type;
		public int user_log_purchase_id;
		public int shop_item_id;
		public string icon;
		public PaymentType payment_type;
		public string price;
		public string created_date;
		public string updated_date;
		public int iap_point;

		public HistoryData(PurchaseData _data)
		{
			// type is readonly, so it is fixed by the constructor used.
			type = Shop.PurchaseType.ConsumableItem;
			this.user_log_purchase_id = _data.user_log_purchase_id;
			this.shop_item_id = _data.shop_item_id;
			this.icon = _data.icon;
			this.payment_type = (PaymentType)_data.payment_type;
			this.price = _data.price.ToString("N0");
			created_date = Utility.ToDateTimeString(_data.created_at);
		}

		public HistoryData(IapPointAdditionData _data)
		{
			type = Shop.PurchaseType.InAppPurchaseItem;
			shop_item_id = _data.shop_iap_point_id;
			iap_point = _data.iap_point;
			icon = _data.icon;
			payment_type = PaymentType.RealMoney;
			price = _data.price.ToString();
			created_date = Utility.ToDateTimeString(_data.updated_at);
		}
	}
}
