/*
 * Sends the greeting chosen by GreetingMessageId to the user given by TargetUserId; only the
 * success flag of the call is reported back.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	//! あいさつ送信
	public class MessageGreetingSend : Message
	{
		//! あいさつ送信先のユーザID
		public int TargetUserId
		{
			get;
			set;
		}
		//! あいさつメッセージID
		public int GreetingMessageId
		{
			get;
			set;
		}

		public MessageGreetingSend(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.GreetingSend, callback, callbackError)
		{

		}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// Both ids go into one string-to-int body; either one left unset is sent as 0.
			data = new Dictionary<string, int>();
			data["target_user_id"] = TargetUserId;
			data["greeting_message_id"] = GreetingMessageId;
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
