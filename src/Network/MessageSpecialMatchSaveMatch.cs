/*
 * Reports the end of a special match with the transaction id, both scores and the participating
 * players, and returns the updated user, user players, awards and raid boss state. Each
 * MatchPlayers entry is converted with JsonHelper.ToJson before sending, and the request is
 * flagged for automatic retry. The response must contain user, user_players, special_match_awards
 * and user_raid_boss. They are read in that order, and the callback stops at the first missing
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// スペシャルマッチを終了し結果を送信する
	/// </summary>
	public class MessageSpecialMatchSaveMatch : Message
	{
		public MessageSpecialMatchSaveMatch(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.SpecialMatchSaveMatch, callback, callbackError)
		{
		}

		// Input
		/// <summary>
		/// 試合に関する識別ID
		/// </summary>
		public string TransactionId { get; set; }
		/// <summary>
		/// ユーザーのスコア
		/// </summary>
		public int UserScore { get; set; }
		/// <summary>
		/// 相手のスコア
		/// </summary>
		public int OpponentScore { get; set; }
		/// <summary>
		/// 参加プレイヤー 
		/// </summary>
		public List<MatchPlayerData> MatchPlayers { get; set; }

		// Output
		/// <summary>
		/// ユーザー
		/// </summary>
		public UserData User { get; private set; }

		/// <summary>
		/// ユーザープレイヤー
		/// </summary>
		public List<UserPlayerData> UserPlayers { get; private set; }

		/// <summary>
		/// 獲得アイテム
		/// </summary>
		public List< AwardData> SpecialMatchAwards { get; private set;}

		/// <summary>
		/// ユーザーRAIDボス
		/// </summary>
		public UserRaidBossData UserRaidboss { get; set;}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			data = new Dictionary<string, object>();

			//値をセットします
			data["transaction_id"]   = this.TransactionId;
			data["user_score"] 		 = this.UserScore;
			data["opponent_score"]	 = this.OpponentScore;
			var match_players = new List<object> ();
			// MatchPlayers must be set before sending because it is enumerated here. An empty list
			// sends an empty match_players array.
			foreach (var player in MatchPlayers) {
                match_players.Add( JsonHelper.ToJson(player) );
			}
			data["match_players"] = match_players;

            // マッチ終了は何度でも通信したい
            isAutoRetry = true;
			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            success = JsonHelper.FromJson( data, out UserData user, "user" );
			if (!success) return false;
			this.User = user;	

            // user_players and special_match_awards are read straight into typed lists by
            // Message.GetData, while user and user_raid_boss go through JsonHelper.FromJson.
            success = Message.GetData(data, "user_players", out List<UserPlayerData> user_players);
			if (!success) return false;
			this.UserPlayers = user_players;

            success = Message.GetData(data, "special_match_awards", out List<AwardData> special_match_awards);
			if (!success) return false;
			this.SpecialMatchAwards = special_match_awards;

            success = JsonHelper.FromJson( data, out UserRaidBossData user_raid_boss, "user_raid_boss" );
			if (!success) return false;
			this.UserRaidboss = user_raid_boss;

			return true;
		}
	}
}
