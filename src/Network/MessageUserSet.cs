/*
 * Sends a new nickname and original team id, then reads the stored user back into User. A reply
 * without a readable "user" makes the message fail.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Changes the user's nickname and original team; the server returns the user as stored
	/// afterwards.
	/// </summary>
	public class MessageUserSet : Message
	{
		public MessageUserSet(CallbackSuccess callback, CallbackError callbackError = null) :
		base(Command.UserSet, callback, callbackError)
		{
		}

		public string Nickname { get; set; }
		public int OriginalTeamId { get; set; }
		public UserData User { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// Values go in as objects, so OriginalTeamId stays an int. Set both properties before
			// sending, since an unset Nickname goes in as null.
			data = new Dictionary<string, object>()
			{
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

			UserData user;
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
			User = user;
			Debug.Log("MessageUserSet UserData=" + User);

			return(true);
		}
	}
}
