/*
 * Uses an item on a player. It sends the base player id, the item id and CheatData as JSON. On
 * success, it reads the updated user and player from the user and user_player objects of the
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アイテム使用処理を行う
	/// </summary>
	public class MessageBreakthroughUseItem : Message
	{
	    public int							BaseUserPlayerId { get; set; }
		public int							ItemId { get; set; }
		public UserData						User { get; private set; }
		public UserPlayerData				UserPlayer { get; private set; }
	    public List<object>					CheatData { get; set; }

		public MessageBreakthroughUseItem( Message.CallbackSuccess callback, CallbackError callbackError = null )
			: base( Network.Command.BreakthroughUseItem, callback, callbackError )
		{
		}

		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
		    url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, object>();
			data["base_user_player_id"] = BaseUserPlayerId;
			data["item_id"] = ItemId;
			// CheatData is sent as it stands, so a null list is serialized as JSON null.
			data["cheat_log"] = CheatData;
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (success == false)
			{
				return false;
			}

		    // ユーザーデータ
			UserData userData;
			if (JsonHelper.FromJson(data, out userData, "user") == false)
			{
				return false;
			}

			User = userData;

            // プレイヤーデータ
			UserPlayerData userPlayerData;
			// If user parses but user_player does not, User keeps its new value while the message
			// still fails.
			if (JsonHelper.FromJson(data, out userPlayerData, "user_player") == false)
			{
				return false;
			}

			UserPlayer = userPlayerData;

			return true;
		}
	}
}
