/*
 * Builds the login request and parses the login reply. SendContent posts the device's uuid from
 * NetworkManager to the command URL. CallbackNetworkContent then reads the reply in a fixed order,
 * storing the session id on NetworkManager first and then filling the public properties one at a
 * time. Read the properties only after a successful callback: a failure partway leaves the earlier
 * ones set and the later ones at their defaults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ログイン
	/// Sends this device's uuid and reads everything the game starts from. Every key is required;
	/// the first one missing fails the message. The session id goes to the NetworkManager.
	/// </summary>
	public class MessageUserLogin : Message
	{
		/// <summary>
		/// Binds Command.UserLogin and the optional error callback to the base Message.
		/// </summary>
		public MessageUserLogin(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserLogin, callback, callbackError)
		{
		}

		public UserData User { get; private set; }
		public UserStatsData UserStats { get; private set; }
		public List<UserTeamData> UserTeams { get; private set; }
		public List<UserPlayerData> UserPlayers { get; private set; }
		public List<ItemData> UserItemStacks { get; private set; }
		public int IapPoint { get; private set; }
		public int DailyLoginBonusId { get; private set; }
		public int SpecialLoginBonusId { get; private set; }
		public int BeginnerLoginBonusId { get; private set; }
		// 達成済みミッションID
		public List<int> MissionIds { get; private set; }
		// 友人キーパーの人数
		public int FriendCnt { get; private set; }
		public bool ValidNickname { get; private set; }
		// 引継ぎ登録済みか
		public bool RegisteredAccountTransfer { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// The body holds only the uuid; the base query parameters come from
			// GetUrlWithBaseParam.
			data = new Dictionary<string, string>()
			{
				{ "uuid", NetworkManager.Instance.Uiid },
			};
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

			string session_id;
			if(!GetData(data, "session_id", out session_id)) return(false);
			// The session id is stored before any other key is read, so it is kept even when a
			// later key is missing and the method returns false.
			NetworkManager.Instance.SessionId = session_id;

			UserData user;
			// The user and user_stats objects are deserialized through JsonHelper, while the lists
			// and scalars below use GetData.
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
			User = user;

			UserStatsData user_stats;
			if(!JsonHelper.FromJson(data, out user_stats, "user_stats")) return(false);
			UserStats = user_stats;

			List<UserTeamData> user_teams;
			if(!GetData(data, "user_teams", out user_teams)) return(false);
			UserTeams = user_teams;

			List<UserPlayerData> user_players;
			if(!GetData(data, "user_players", out user_players)) return(false);
			UserPlayers = user_players;

			List<ItemData> user_item_stacks;
			if(!GetData(data, "user_item_stacks", out user_item_stacks)) return(false);
			UserItemStacks = user_item_stacks;

			// One int variable is reused for every integer key; each value is copied to its
			// property right after its read succeeds, so values never mix.
			int work;
			if(!GetData(data, "iap_point", out work)) return(false);
			IapPoint = work;

			if(!GetData(data, "daily_login_bonus_id", out work)) return(false);
			DailyLoginBonusId = work;

			if(!GetData(data, "special_login_bonus_id", out work)) return(false);
			SpecialLoginBonusId = work;

			if(!GetData(data, "beginner_login_bonus_id", out work)) return(false);
			BeginnerLoginBonusId = work;

			List<int> mission_ids;
			if(!GetData(data, "mission_ids", out mission_ids)) return(false);
			MissionIds = mission_ids;

			if(!GetData(data, "friend_cnt", out work)) return(false);
			FriendCnt = work;

			bool flag;
			if(!GetData(data, "valid_nickname", out flag)) return(false);
			ValidNickname = flag;

			if(!GetData(data, "registered_account_transfer", out flag)) return(false);
			RegisteredAccountTransfer = flag;

			// This is logged only when every key was read.
			Debug.Log("MessageUserLogin User=" + User);
			return(true);
		}
	}
}
