using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// みすぽ連携の保存
	/// Sends the login tokens and nonce so the server ties this user to the account.
	/// </summary>
	public class MessageUserSaveMispConnection : Message
	{
		public MessageUserSaveMispConnection(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserSaveMispConnection, callback, callbackError)
		{
		}

		public string AccessToken { get; set; }
		public string IdToken { get; set; }
		public string Nonce { get; set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, string>()
			{
				{ "access_token", AccessToken },
				{ "id_token", IdToken },
				{ "nonce", Nonce },
			};
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
