/*
 * Looks up another user by id and keeps the returned OtherUserData with its login time converted.
 * UserId is the only request field.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 他のユーザー情報を取得するメッセージクラス
	/// <summary>
	public class MessageUserGetOther : Message
	{
		public MessageUserGetOther(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserGetOther, callback, callbackError)
		{
		}

		public int UserId {get; set; }
		public OtherUserData User { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// An unset UserId goes out as 0.
			data = new Dictionary<string, int>()
			{
				{ "user_id", UserId},
			};
			
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) {
				return(false);
			}

			OtherUserData user;
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
            // logged_in_at_time is filled from logged_in_at before User is assigned, so whoever
            // reads User sees both values.
            user.logged_in_at_time = Utility.ToDateTime(user.logged_in_at);
			User = user;
            Debug.Log("MessageUserGetOther OtherUserData=" + User);

			return(true);
		}
	}
}
