/*
 * Fetches the user's point data with no request body and stores it as UserPointData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
    /// ユーザーのポイント情報を取得する
	/// <summary>
	public class MessageUserGetPoints : Message
	{
		public MessageUserGetPoints(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserGetPoints, callback, callbackError)
		{
		}
		
        // ユーザーのポイント情報
        public UserPointData UserPointData { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
            UserPointData userPointData;
            // The response dictionary itself is passed, with null as the key, rather than naming a
            // sub-field such as "user" as most other messages do.
            if(!JsonHelper.FromJson(data, out userPointData, null)) return(false);
			
            this.UserPointData = userPointData;
            Debug.Log("MessageUserGetPoints UserPointData=" + this.UserPointData);
			return(true);
		}
	}
}
