/*
 * Fetches the current user's record, statistics and friend keeper count, with no request body.
 * CallbackNetworkContent reads user, user_stats and friend_cnt in that order and returns false at
 * the first one that is missing.
 */
using System.Collections;
using Network;

namespace Network
{
	public class MessageUserGet : Message
	{
		public MessageUserGet(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserGet, callback, callbackError)
		{
		}
		
		public UserData User { get; private set; }

		public UserStatsData UserStats { get; private set; }

		// 友人キーパーの人数
		public int FriendCnt { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

			// User
			UserData user;
			// Each property is assigned as soon as its field parses, so a failure further down
			// leaves the earlier ones updated.
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
			User = user;
			
			// UserStats
			UserStatsData user_stats;
			if(!JsonHelper.FromJson(data, out user_stats, "user_stats")) return(false);
			UserStats = user_stats;
			
			// FriendCnt
			int friend_cnt;
			// friend_cnt is read as a plain int through GetData, not through JsonHelper.
			if(!GetData(data, "friend_cnt", out friend_cnt)) return(false);
			FriendCnt = friend_cnt;
			
		
			return(true);
		}
	}
}
