/*
 * Withdraws a friend request previously sent to TargetUserId; success depends only on the server
 * call, and the response body is ignored.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	//! フレンド申請取り下げ
	public class MessageFriendWithDraw : Message
	{
		public int TargetUserId
		{
			get;
			set;
		}

		public MessageFriendWithDraw(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.FriendWithDraw, callback, callbackError)
		{

		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// The body is a string-to-int dictionary holding only the target id, so TargetUserId
			// must be set first or 0 is sent.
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
