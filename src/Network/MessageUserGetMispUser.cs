/*
 * Sends the caller's access token, id token and nonce and reads back the matching user id and
 * nickname. It has the same shape as MessageUserChangeDevice, but it sends no uuid or platform_id.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// みすぽユーザー情報取得メッセージ
	/// <summary>
	public class MessageUserGetMispUser : Message
	{
		public MessageUserGetMispUser(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserGetMispUser, callback, callbackError)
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
			// The three token properties are sent as they stand; any that were never set go out as
			// null values.
			data = new Dictionary<string, object>()
			{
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
			// user_id is read first and then nickname; a missing nickname returns false after
			// UserId has already been assigned.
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
