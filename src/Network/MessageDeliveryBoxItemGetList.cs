/*
 * Fetches one page of the delivery box item list. It sends Page, CategoryIds and Order. It then
 * reads total_cnt, condition_cnt, max_page, the items and finally user_delivery_box_player_cnt,
 * returning false at the first failure. Every item goes from its raw dictionary to
 * DeliveryBoxItemData and is passed to DataBase.Items.Instance.SetDeliveryBoxItemData. It then
 * gets DateTime forms of its expires_at, created_at and updated_at values. A non-dictionary or
 * unconvertible element rejects the page.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {

	public class MessageDeliveryBoxItemGetList : Message,  IPagenation {
		// MARK: property callers
		public int Page{ get; set; }
		public List<int> CategoryIds{ get; set; }
		public int Order{ get; set; }

		// MARK: property receivers
		public int TotalCnt{ get; private set; }
		public int ConditionCnt{ get; private set; }
		public int MaxPage{ get; private set; }
		public List<DeliveryBoxItemData> UserDeliveryBoxItems {get; private set;}
		public int UserDeliveryBoxPlayerCnt {get; private set;}

		public MessageDeliveryBoxItemGetList(Message.CallbackSuccess callback, Message.CallbackError callbackError = null)
		: base (Command.DeliveryBoxGetItemList, callback, callbackError) {
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam (this.Command);
			// The body holds object values so the CategoryIds list can sit beside the integer page
			// and order.
			data = new Dictionary<string, object> (){
				{ "page", Page },
				{ "category_ids", CategoryIds },
				{ "order", Order }, 
			};

			return true;
		}
		
		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}

			// total_cnt
			int _totalCnt;
			if (Message.GetData (data, "total_cnt", out _totalCnt) == false) {
				return false;
			}
			this.TotalCnt = _totalCnt;
			
			// condition_cnt
			int _conditionCnt;
			if (Message.GetData (data, "condition_cnt", out _conditionCnt) == false) {
				return false;
			}
			this.ConditionCnt = _conditionCnt;
			
			// max_page
			int _maxPage;
			if (Message.GetData (data, "max_page", out _maxPage) == false) {
				return false;
			}
			this.MaxPage = _maxPage;
			
			// users_deliver_box
			List<object> _UserDeliveryBoxItems;
			if( Message.GetData(data, "user_delivery_box_items", out _UserDeliveryBoxItems) == false ){
				return false;
			}

			// The list is built locally and stored only after the loop, so UserDeliveryBoxItems is
			// never left half filled.
			List<DeliveryBoxItemData> UserDeliveryBoxItems = new List<DeliveryBoxItemData>();
			foreach( object obj in _UserDeliveryBoxItems ){
				var dict = obj as IDictionary;
				if( dict == null ){
					Debug.LogWarning("wrong DeliveryBoxItemData");
					return false;
				}
				DeliveryBoxItemData item;
				if( JsonHelper.FromJson<DeliveryBoxItemData>(dict, out item) == false ){
					return false;
				}
				// The ref call may alter or replace item, which is why the time conversions come
				// after it.
				DataBase.Items.Instance.SetDeliveryBoxItemData(ref item);
				item.expires_at_time = Utility.ToDateTime(item.expires_at);
				item.created_at_time = Utility.ToDateTime(item.created_at);
				item.updated_at_time = Utility.ToDateTime(item.updated_at);
				UserDeliveryBoxItems.Add(item);
				Debug.Log("MessageDeliveryBoxItemGetList Items=" + item);
			}
			this.UserDeliveryBoxItems = UserDeliveryBoxItems;

			// user_delivery_box_player_cnt
			int _userDeliveryBoxPlayerCnt;
			// This count is read after the items, so if only it is missing the callback returns
			// false even though UserDeliveryBoxItems has already been replaced.
			if(Message.GetData(data, "user_delivery_box_player_cnt", out _userDeliveryBoxPlayerCnt) == false) {
				return false;
			}
			this.UserDeliveryBoxPlayerCnt = _userDeliveryBoxPlayerCnt;

			return true;
		}
	}
}
