/*
 * Sends this device's identifier together with the caller's access token, id token and nonce, then
 * reads back the user id and nickname the server returns. AccessToken, IdToken and Nonce are set
 * by the caller before sending. CallbackNetworkContent fills UserId and then Nickname, stopping at
 * the first missing field.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 機種変更メッセージ
	/// <summary>
	public class MessageUserChangeDevice : Message
	{
		public MessageUserChangeDevice(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserChangeDevice, callback, callbackError)
		{
		}

		public string AccessToken { get; set; }
		public string IdToken { get; set; }
		public string Nonce { get; set; }

		// ユニークユーザID
		public int UserId {get; private set; }
		// ユーザ名
		public string Nickname {get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// uuid is taken from NetworkManager.Instance.Uiid at send time rather than from a
			// property of this message; platform_id is sent as 2 on every call.
			data = new Dictionary<string, object>()
			{
				{ "uuid", NetworkManager.Instance.Uiid},
				{ "platform_id", 2},
				{ "access_token", AccessToken},
				{ "id_token", IdToken},
				{ "nonce", Nonce},
			};
			
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) {
				return(false);
			}

			// ユニークユーザID
			int userId;
			// UserId is set before the nickname is read, so a missing nickname returns false with
			// UserId already updated.
			if(!GetData(data, "user_id", out userId)) return(false);
			UserId = userId;

			// ユーザ名
			string nickname;
			if(!GetData(data, "nickname", out nickname)) return(false);
			Nickname = nickname;

			return(true);
		}
	}
}
