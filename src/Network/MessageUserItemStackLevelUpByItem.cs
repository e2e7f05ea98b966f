/*
 * Builds the item-use request from UserPlayerId and ItemId, which the caller sets before Send. On
 * success it parses the reply's user_player and user_item_stack objects into UserPlayer and
 * UserItemStack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// user_player (辞書型)
	/// user_item_stack (辞書型)
	/// <summary>
	public class MessageUserItemStackLevelUpByItem : Message
	{
		/// <summary>
		/// Uses one level-cap item on one player and returns both the updated player and the item
		/// stack.
		/// </summary>
		public MessageUserItemStackLevelUpByItem(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserItemStackLevelUpByItem, callback, callbackError)
		{
		}

		// 強化する選手の選手ID
		public int UserPlayerId { get; set; }
		
		// 使うアイテムの種類毎のID
		public int ItemId { get; set; }
		
		// 選手
		public UserPlayerData UserPlayer { get; private set; }
		
		// アイテムスタック
		public ItemData UserItemStack { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// Both ids are sent as ints, and an id that was never set is sent as 0.
			data = new Dictionary<string, int>()
			{
				{ "user_player_id", UserPlayerId },
				{ "item_id", ItemId },
			};
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
			UserPlayerData userPlayer;
			// A missing key or a non-object value fails the reply, and the stack is then not read.
			// A null value succeeds and leaves UserPlayer null.
			if(!JsonHelper.FromJson(data, out userPlayer, "user_player")) return(false);
			UserPlayer = userPlayer;
			Debug.Log("MessageUserItemStackLevelUpByItem UserPlayer=" + userPlayer);
			
			ItemData itemStack;
			// This stack is stored as parsed, with no DataBase.Items pass.
			if(!JsonHelper.FromJson(data, out itemStack, "user_item_stack")) return(false);
			UserItemStack = itemStack;
			Debug.Log("MessageUserItemStackLevelUpByItem UserItemStack=" + itemStack);
		
			return(true);
		}
	}
}
