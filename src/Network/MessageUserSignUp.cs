using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ユーザー登録
	/// Registers this device (its uuid) with a nickname and an original team; the server returns
	/// the new user's ID. The query still carries the device's current, negative user id.
	/// </summary>
	public class MessageUserSignUp : Message
	{
		public MessageUserSignUp(CallbackSuccess callback, CallbackError callbackError = null) :
		base(Command.UserSignUp, callback, callbackError)
		{
		}

		public string Nickname { get; set; }
		public int OriginalTeamId { get; set; }

		// ユニークユーザID
		public int UserId { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, object>()
			{
				{ "uuid", NetworkManager.Instance.Uiid },
				{ "nickname", Nickname },
				{ "original_team_id", OriginalTeamId },
			};

			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) {
				return(false);
			}

			int userId;
			if(!GetData(data, "user_id", out userId)) return(false);
			UserId = userId;

			return(true);
		}
	}
}
