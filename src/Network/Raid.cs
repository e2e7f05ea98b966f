/*
 * Wraps raid server calls together with the JSON record types they return. MessageRaidBeginMatch
 * sends the chosen boss, match time, player ids and team power, and reads back the user and a
 * transaction id. MessageRaidSaveMatch sends a transaction id with the scores, per-player data and
 * clutch count. It then reads the updated user, players, group result, boss result, next boss and
 * award lists. MessageRaidGetRanking fetches one page of a raid group's ranking. The
 * [JsonSerializable] classes hold response fields under their wire names, and two of them expose
 * expires as a DateTime converted on each read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
	///レイド:レイド開始
	public class MessageRaidBeginMatch : Message
	{
		//入力パラメータ
		public int UserRaidBossId { get; set; } 							///レイドボスからの戻り値であるユーザレイドボスＩＤ
		public int MatchPoint { get; set; } 								///試合時間
		public int[] UserPlayerIds { get; set; }							///試合を行うキャラクタのユーザキャラクタＩＤ
		public int TeamPower { get; set; } 									///チームパワー ※チートチェック用
		
		//戻り値
		public UserData User { get; private set; } 							///ユーザ情報
		public string TransactionId { get; private set; }

		public MessageRaidBeginMatch(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.RaidBeginMatch, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			data = new Dictionary<string, object>();
			data["user_raid_boss_id"] = UserRaidBossId;
			data["match_point"] = MatchPoint;
			// The int array goes into the body as it is. The save messages differ: they convert
			// MatchPlayers element by element with JsonHelper.ToJson.
			data["user_player_ids"] = UserPlayerIds;
			data["team_power"] = TeamPower;
			
			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
				return false;
			
			// The user is read before the transaction id, so a missing "transaction_id" still
			// leaves User replaced.
			UserData user = null;
			if(!JsonHelper.FromJson(data, out user, "user"))
				return false;
			User = user;
			String transactionId = null;
			if(!GetData(data, "transaction_id", out transactionId))
				return false;
			TransactionId = transactionId;
			// This log is reached only after both reads succeed and both properties are stored.
			Debug.Log("MessageRaidBeginMatch TransactionId=" + TransactionId);
			return true;
		}
	}
	
	///レイドランキング:フロントエンド間通信Msg
	public class MessageRaidGetRanking : Message
	{
		//入力パラメータ
		public int RaidGroupId { get; set; }			///レイドグループID
		public int Page { get; set; }					///ページ
		public int MyRankingFlag { get; set; }			///自分のランキングフラグ
		
		//戻り値/レスポンスボディ内容
		public int MaxPage { get; private set; }
		public int CurrentPage { get; private set; }
		public int CountPerPage { get; private set; }
		public List<RaidRankingData> Ranking { get; private set; }	///ランキング
		public RaidRaidMyRankData MyRank { get; private set; }

		public MessageRaidGetRanking(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.RaidGetRanking, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			// This is a Dictionary<string, int>, so through the IDictionary indexer only int
			// values can be stored. Assigning any other type here throws ArgumentException.
			data = new Dictionary<string, int>();
			data["raid_group_id"] = RaidGroupId;
			data["page"] = Page;
			data["my_ranking_flg"] = MyRankingFlag;
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
				return false;
			
			// Paging comes back as three ints read before the ranking list. A missing "max_page"
			// fails the call before any other property changes.
			int MaxPage = 0;
			if(!GetData(data, "max_page", out MaxPage))
				return false;
			this.MaxPage = MaxPage;
			
			int CurrentPage = 0;
			if(!GetData(data, "current_page", out CurrentPage))
				return false;
			this.CurrentPage = CurrentPage;
			
			int CountPerPage = 0;
			if(!GetData(data, "count_per_page", out CountPerPage))
				return false;
			this.CountPerPage = CountPerPage;
			
			List<RaidRankingData> Ranking = null;
			if(!GetData(data, "ranking", out Ranking))
				return false;
			this.Ranking = Ranking;
			
			RaidRaidMyRankData MyRank = null;
			// MyRank is one object read with JsonHelper.FromJson, whereas Ranking is a list read
			// with GetData.
			if(!JsonHelper.FromJson(data, out MyRank, "my_rank"))
				return false;
			this.MyRank = MyRank;
			// String concatenation calls ToString on Ranking, and for a List<RaidRankingData> that
			// prints the type name rather than the entries.
			Debug.Log("MessageRaidGetRanking Result=" + MaxPage+","+ CountPerPage + "," + Ranking + "," + MyRank);

			return true;
		}
	}
	
	[JsonSerializable]
	public class RaidStatsData
	{
		/// <summary>
		/// These per-match statistics appear as the elements of UserRaidBossResultData.stats_list.
		/// The public field names are the keys JsonFx maps.
		/// </summary>
		public int add_damage;
		public int my_score;
		public int opponent_score;
		public int team_power;
		public int clutch_time_cnt;
		public int point;
		public int rebound;
		public int assist;
		public int steal;
		public int block;
	}
	
	[JsonSerializable]
	public class UserRaidBossData
	{
		public int user_raid_boss_id;
		public int raid_group_id;
		public int raid_boss_id;
		public int raid_team_id;
		public int level;
		public int max_hp;
		public int begin_match_hp;
		public int raid_point;
		public int expires;
		public int raid_status;
		/// <summary>
		/// This value is computed on every read from expires with Utility.ToDateTime and has no
		/// backing field. Changing expires changes it too.
		/// </summary>
		public DateTime expires_at { get { return Utility.ToDateTime(expires); } }
	}
	
	[JsonSerializable]
	public class UserRaidBossResultData
	{
		public int user_raid_boss_id;
		public int raid_group_id;
		public int raid_boss_id;
		public int raid_team_id;
		public int level;
		public int max_hp;
		public int begin_match_hp;
		/// <summary>
		/// This carries the same boss fields as UserRaidBossData plus save_match_hp and stats_list.
		/// It is declared separately rather than derived from that class.
		/// </summary>
		public int save_match_hp;
		public RaidStatsData[] stats_list;
		public int raid_point;
		public int expires;
		public int raid_status;
		public DateTime expires_at { get { return Utility.ToDateTime(expires); } }
	}
	
	[JsonSerializable]
	public class UserRaidGroupResultData
	{
		public int raid_group_id;
		public int raid_level;
		/// <summary>
		/// The group total is a long, while each boss's raid_point is an int.
		/// </summary>
		public long total_raid_point;
		public int rank;
	}
	
	[JsonSerializable]
	public class UserRaidGroupPreviousResultData
	{
		public int raid_group_id;
		public int raid_level;
		public long total_raid_point;
		public int rank;
		/// <summary>
		/// This is the group result shape with a ranking_award list added.
		/// </summary>
		public List<AwardData> ranking_award;
	}
	
	///レイド:フロントエンド間通信Msg
	public class MessageRaidSaveMatch : Message
	{
		/// <summary>
		/// These three lists are public fields rather than properties. CallbackNetworkContent fills
		/// them last, so any earlier missing key leaves them unchanged.
		/// </summary>
		public List<AwardData> RaidAwards;
		public List<AwardData> RaidPointAwards;
		public List<ItemData> UserItemStacks;

		//入力パラメータ
		public string TransactionId { get; set; }
		public int UserScore { get; set; }
		public int OpponentScore { get; set; }
		public List<MatchPlayerData> MatchPlayers { get; set; }
		public int ClutchTimeCnt { get; set; }

		
		//戻り値/レスポンスボディ内容
		public UserData User { get; private set; }
		public List<UserPlayerData> UserPlayers { get; private set; }
		/// <summary>
		/// Unlike User and UserPlayers, these three result properties have public setters, so code
		/// outside the class can also replace them.
		/// </summary>
		public UserRaidGroupResultData UserRaidGroupResult { get; set; } 
		public UserRaidBossResultData UserRaidBossResult { get; set;} 
		public UserRaidBossData NextUserRaidBoss { get; set; }
		
		public MessageRaidSaveMatch(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.RaidSaveMatch, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			data = new Dictionary<string, object>();
			data["transaction_id"] = TransactionId;
			data["user_score"] = UserScore;
			data["opponent_score"] = OpponentScore;
			List<object> match_players = new List<object>();
			// MatchPlayers must be non-null, or this foreach throws NullReferenceException. Unlike
			// the quest save, no cheat log is sent, and "clutch_time_cnt" is added after the
			// player list.
			foreach(MatchPlayerData player in MatchPlayers)
			{
				match_players.Add(JsonHelper.ToJson(player));
			}
			data["match_players"] = match_players;
			data["clutch_time_cnt"] = ClutchTimeCnt;
			
			// Auto-retry is set after the body is built, as in the quest save.
			isAutoRetry = true;
			
			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
				return false;
			
			UserData user = null;
			if(!JsonHelper.FromJson(data, out user, "user"))
				return false;
			User = user;
			
			List<UserPlayerData> user_players = null;
			if(!GetData(data, "user_players", out user_players))
				return false;
			UserPlayers = user_players;
			
			// Reads run in this order: user, players, group result, boss result, next boss, then
			// the three lists. The first failure returns false.
			UserRaidGroupResultData user_raid_group_result = null;
			if(!JsonHelper.FromJson(data, out user_raid_group_result, "user_raid_group_result"))
				return false;
			UserRaidGroupResult = user_raid_group_result;
			
			UserRaidBossResultData user_raid_boss_result = null;
			if(!JsonHelper.FromJson(data, out user_raid_boss_result, "user_raid_boss_result"))
				return false;
			UserRaidBossResult = user_raid_boss_result;
			
			UserRaidBossData next_user_raid_boss = null;
			if(!JsonHelper.FromJson(data, out next_user_raid_boss, "next_user_raid_boss"))
				return false;
			NextUserRaidBoss = next_user_raid_boss;
			
			List<AwardData> raid_awards = null;
			if(!GetData(data, "raid_awards", out raid_awards))
				return false;
			RaidAwards = raid_awards;
			
			List<AwardData> raid_point_awards = null;
			if(!GetData(data, "raid_point_awards", out raid_point_awards))
				return false;
			RaidPointAwards = raid_point_awards;
			
			List<ItemData> user_item_stacks = null;
			if(!GetData(data, "user_item_stacks", out user_item_stacks))
				return false;
			UserItemStacks = user_item_stacks;
			
			return true;
		}
	}
}
