/*
 * Fetches one page of delivery box item history. Page, CategoryIds and Order go out in an
 * object-valued body, and the reply gives total_cnt, condition_cnt, max_page and the items. Each
 * item is mapped from its raw dictionary to DeliveryBoxItemData and passed to
 * DataBase.Items.Instance.SetDeliveryBoxItemData. It then gets DateTime versions of its expires,
 * created and updated values before being collected. Any malformed element rejects the whole page.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {

	public class MessageDeliveryBoxGetItemHistory : Message,  IPagenation {
		// MARK: property callers
		public int Page{ get; set; }
		public List<int> CategoryIds{ get; set; }
		public int Order{ get; set; }

		// MARK: property receivers
		public int TotalCnt{ get; private set; }
		public int ConditionCnt{ get; private set; }
		public int MaxPage{ get; private set; }
		public List<DeliveryBoxItemData> UserDeliveryBoxItems {get; private set;}

		public MessageDeliveryBoxGetItemHistory(Message.CallbackSuccess callback, Message.CallbackError callbackError = null)
		: base (Command.DeliveryBoxGetItemHistory, callback, callbackError) {
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam (this.Command);
			// A Dictionary<string, object> is needed because category_ids is a list while page and
			// order are integers.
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

			// A local list is filled and assigned only after every element converts, so a failing
			// element leaves UserDeliveryBoxItems untouched.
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
				// The item is passed by ref, so the call may change or replace it; the times are
				// converted afterward so they are taken from the item it leaves.
				DataBase.Items.Instance.SetDeliveryBoxItemData(ref item);
				item.expires_at_time = Utility.ToDateTime(item.expires_at);
				item.created_at_time = Utility.ToDateTime(item.created_at);
				item.updated_at_time = Utility.ToDateTime(item.updated_at);
				UserDeliveryBoxItems.Add(item);
				Debug.Log("MessageDeliveryBoxGetItemHistory Items=" + item);
			}
			this.UserDeliveryBoxItems = UserDeliveryBoxItems;

			return true;
		}
	}
}
