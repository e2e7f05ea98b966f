using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アイテムスタック一覧の取得
	/// user_item_stacks (配列)
	/// </summary>
	public class MessageUserItemStackGetList : Message
	{
		public MessageUserItemStackGetList(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserItemStackGetList, callback, callbackError)
		{
		}

		// アイテムスタック
		public List<ItemData> UserItemStacks { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

			List<ItemData> items;
			if(!GetData(data, "user_item_stacks", out items)) return(false);
			// Each stack goes through the local item data, as the other item replies do.
			foreach(var item in items)
			{
				ItemData i = item;
				DataBase.Items.Instance.SetItemData(ref i);
			}
			UserItemStacks = items;

			return(true);
		}
	}
}
