/*
 * Sends a friend request to the user given by TargetUserId and reports only whether the server
 * call succeeded; the response body is not read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// Fiendフレンド申請	
	public class MessageFriendPropose : Message
	{
		public int TargetUserId
		{
			get;
			set;
		}

		public MessageFriendPropose(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.FriendPropose, callback, callbackError)
		{

		}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// TargetUserId is copied into the body here, so it must be set before sending; an
			// unset value goes out as 0.
			data = new Dictionary<string, int>();
			data["target_user_id"] = TargetUserId;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
