/*
 * Saves the SNS posting link. The request carries only the base URL parameters, and a successful
 * reply must hold a "user" object, which becomes User.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// SNS 連携(投稿)の保存
	/// user (辞書型)
	/// </summary>
	public class MessageUserSaveSnsConnection : Message
	{
		public MessageUserSaveSnsConnection(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserSaveSnsConnection, callback, callbackError)
		{
		}

		// ユーザー
		public UserData User { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// data is not assigned and keeps its incoming value; the query from
			// GetUrlWithBaseParam is the whole request.
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

			UserData user;
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
			User = user;

			return(true);
		}
	}
}
