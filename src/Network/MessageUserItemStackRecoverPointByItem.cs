/*
 * Sends item_id and expires_at, then parses the reply's user into User and its user_item_stack
 * into UserItemStack. Parsing stops with false at the first key that fails.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アイテムを使ってポイントを回復する
	/// user (辞書型)
	/// user_item_stack (辞書型)
	/// </summary>
	public class MessageUserItemStackRecoverPointByItem : Message
	{
		public MessageUserItemStackRecoverPointByItem(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserItemStackRecoverPointByItem, callback, callbackError)
		{
		}

		// 使うアイテムの種類毎のID
		public int ItemId { get; set; }

		// 使うアイテムの有効期限 (0 は無期限); picks the stack when one item id has several
		public int ExpiresAt { get; set; }

		// ユーザー
		public UserData User { get; private set; }

		// アイテムスタック
		public ItemData UserItemStack { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// ExpiresAt is sent as it is, so 0 requests the stack with no expiry.
			data = new Dictionary<string, int>()
			{
				{ "item_id", ItemId },
				{ "expires_at", ExpiresAt },
			};

			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

			UserData user;
			// If user fails, the reply returns before reading the stack, so UserItemStack stays
			// unset.
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
			User = user;

			ItemData itemStack;
			if(!JsonHelper.FromJson(data, out itemStack, "user_item_stack")) return(false);
			// SetItemData takes the stack by ref, so UserItemStack holds whatever it leaves there,
			// as the stack-list reply does.
			DataBase.Items.Instance.SetItemData(ref itemStack);
			UserItemStack = itemStack;

			return(true);
		}
	}
}
