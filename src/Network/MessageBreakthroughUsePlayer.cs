/*
 * Merges a material player into a base player. The request sends both player ids and CheatData. On
 * success, the reply's user and user_player objects become User and UserPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 選手合成処理を行う
	/// </summary>
	public class MessageBreakthroughUsePlayer : Message
	{
	    public int							BaseUserPlayerId { get; set; }
		public int							MaterialUserPlayerId { get; set; }
		public UserData						User { get; private set; }
		public UserPlayerData				UserPlayer { get; private set; }
	    public List<object>					CheatData { get; set; }

		public MessageBreakthroughUsePlayer( Message.CallbackSuccess callback, Message.CallbackError callbackError = null )
			: base( Network.Command.BreakthroughUsePlayer, callback, callbackError )
		{
		}

		/// <summary>
		/// The URL carries only the user id; both player ids travel in the JSON body.
		/// </summary>
		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
		    url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, object>();
			data["base_user_player_id"] = BaseUserPlayerId;
			data["material_user_player_id"] = MaterialUserPlayerId;
			data["cheat_log"] = CheatData;
			return true;
		}

		/// <summary>
		/// Returns false when the base checks failed or either object cannot be converted. User is
		/// set before user_player is read, so it can change even when the message fails.
		/// </summary>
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
			if (JsonHelper.FromJson(data, out userPlayerData, "user_player") == false)
			{
				return false;
			}

			UserPlayer = userPlayerData;

			return true;
		}
	}
}
