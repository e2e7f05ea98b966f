/*
 * Wraps three quest server calls as Message subclasses: one fetches the user's quest groups and
 * quests, one fetches league rankings, and one saves a finished quest match. Each class passes its
 * Command to the base constructor and builds its request URL with GetUrlWithBaseParam in
 * SendContent. CallbackNetworkContent then reads the response keys into properties that have
 * private setters. Parsing stops and returns false at the first key that GetData or
 * JsonHelper.FromJson cannot read. Properties read before that point keep their new values, and
 * later ones keep their old ones. Only the match save builds a request body and sets the inherited
 * isAutoRetry flag.
 */
using Network;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	///クエストグループ情報取得:フロントエンド間通信Msg
	public class MessageQuestGetComplete : Message
	{
		public List<QuestUserGroupData> UserQuestGroups
		{
			get;
			private set;
		}
		public List<QuestUserData> UserQuests
		{
			get;
			private set;
		}

		public MessageQuestGetComplete(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.QuestGetComplete, callback, callbackError)
		{}

		/// <summary>
		/// No request body is built here. The data argument is left as the caller passed it, and
		/// only the URL is set.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed call returns before either list is touched, so values from an earlier
			// response on the same instance remain.
			if(!success)
				return false;
			
			List<QuestUserGroupData> user_quest_groups = null;
			// Groups are read before quests. If "user_quest_groups" cannot be read, "user_quests"
			// is never looked at.
			if(!GetData(data, "user_quest_groups", out user_quest_groups))
				return false;
			UserQuestGroups = user_quest_groups;
			
			List<QuestUserData> user_quests = null;
			// If only this key fails, UserQuestGroups has already been replaced while UserQuests
			// keeps its previous value, which is null on a fresh instance.
			if(!GetData(data, "user_quests", out user_quests))
				return false;
			UserQuests = user_quests;

			return true;
		}
	}
	
	
	///クエストランキング:フロントエンド間通信Msg
	public class MessageQuestGetRanking : Message
	{
		//戻り値/レスポンスボディ内容
		public List<QuestRankingData> League1Top10
		{
			get;
			private set;
		}
		public List<QuestRankingData> League2Top10
		{
			get;
			private set;
		}
		public List<QuestRankingData> League3Top10
		{
			get;
			private set;
		}
		
		/// <summary>
		/// League 1 has only a down border and league 3 only an up border, while league 2 has both.
		/// That gives four border entries of each kind below.
		/// </summary>
		public int League1DownBorderRank
		{
			get;
			private set;
		}
		
		public int League2UpBorderRank
		{
			get;
			private set;
		}
		
		public int League2DownBorderRank
		{
			get;
			private set;
		}
		
		public int League3UpBorderRank
		{
			get;
			private set;
		}
		
		public QuestRankingData League1DownBorderUser
		{
			get;
			private set;
		}
		
		public QuestRankingData League2UpBorderUser
		{
			get;
			private set;
		}
		
		public QuestRankingData League2DownBorderUser
		{
			get;
			private set;
		}
		
		public QuestRankingData League3UpBorderUser
		{
			get;
			private set;
		}
		
		public List<QuestRankingData> League1DownBorderRankings
		{
			get;
			private set;
		}
		
		public List<QuestRankingData> League2UpBorderRankings
		{
			get;
			private set;
		}
		
		public List<QuestRankingData> League2DownBorderRankings
		{
			get;
			private set;
		}
		
		public List<QuestRankingData> League3UpBorderRankings
		{
			get;
			private set;
		}
		
		public List<QuestRankingData> UserRankings
		{
			get;
			private set;
		}

		/// <summary>
		/// Like the group query, this request sends no body. All of its inputs are in the URL built
		/// from Command.QuestGetRanking.
		/// </summary>
		public MessageQuestGetRanking(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.QuestGetRanking, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
				return false;
			
			List<QuestRankingData> League1Top10 = null;
			// Keys are read in a fixed order: the three top-ten lists, the four border ranks, the
			// four border users, the four border ranking lists, then the user's own rankings. The
			// first one that cannot be read returns false and leaves every later property
			// unchanged.
			if(!GetData(data, "league1_top10", out League1Top10))
				return false;
			this.League1Top10 = League1Top10;
			
			List<QuestRankingData> League2Top10 = null;
			if(!GetData(data, "league2_top10", out League2Top10))
				return false;
			this.League2Top10 = League2Top10;
			
			List<QuestRankingData> League3Top10 = null;
			if(!GetData(data, "league3_top10", out League3Top10))
				return false;
			this.League3Top10 = League3Top10;
			
			
			// The initializer never reaches the property. Because the local is an out argument,
			// GetData must assign it before returning.
			int League1DownBorderRank = 0;
			if(!GetData(data, "league1_down_border_rank", out League1DownBorderRank))
				return false;
			this.League1DownBorderRank = League1DownBorderRank;
			
			int League2UpBorderRank = 0;
			if(!GetData(data, "league2_up_border_rank", out League2UpBorderRank))
				return false;
			this.League2UpBorderRank = League2UpBorderRank;
			
			int League2DownBorderRank = 0;
			if(!GetData(data, "league2_down_border_rank", out League2DownBorderRank))
				return false;
			this.League2DownBorderRank = League2DownBorderRank;
			
			int League3UpBorderRank = 0;
			if(!GetData(data, "league3_up_border_rank", out League3UpBorderRank))
				return false;
			this.League3UpBorderRank = League3UpBorderRank;
			
			
			QuestRankingData League1DownBorderUser = null;
			// Border users are single QuestRankingData records, so they go through
			// JsonHelper.FromJson with the key as the last argument. Lists and ints use GetData
			// instead.
			if(!JsonHelper.FromJson(data, out League1DownBorderUser, "league1_down_border_user"))
				return false;
			this.League1DownBorderUser = League1DownBorderUser;
			
			QuestRankingData League2UpBorderUser = null;
			if(!JsonHelper.FromJson(data, out League2UpBorderUser, "league2_up_border_user"))
				return false;
			this.League2UpBorderUser = League2UpBorderUser;
			
			QuestRankingData League2DownBorderUser = null;
			if(!JsonHelper.FromJson(data, out League2DownBorderUser, "league2_down_border_user"))
				return false;
			this.League2DownBorderUser = League2DownBorderUser;
			
			QuestRankingData League3UpBorderUser = null;
			if(!JsonHelper.FromJson(data, out League3UpBorderUser, "league3_up_border_user"))
				return false;
			this.League3UpBorderUser = League3UpBorderUser;
			
			
			List<QuestRankingData> League1DownBorderRankings = null;
			if(!GetData(data, "league1_down_border_rankings", out League1DownBorderRankings))
				return false;
			this.League1DownBorderRankings = League1DownBorderRankings;
			
			List<QuestRankingData> League2UpBorderRankings = null;
			if(!GetData(data, "league2_up_border_rankings", out League2UpBorderRankings))
				return false;
			this.League2UpBorderRankings = League2UpBorderRankings;
			
			List<QuestRankingData> League2DownBorderRankings = null;
			if(!GetData(data, "league2_down_border_rankings", out League2DownBorderRankings))
				return false;
			this.League2DownBorderRankings = League2DownBorderRankings;
			
			List<QuestRankingData> League3UpBorderRankings = null;
			if(!GetData(data, "league3_up_border_rankings", out League3UpBorderRankings))
				return false;
			this.League3UpBorderRankings = League3UpBorderRankings;
			
			
			// The user's own rankings come last, so any earlier failure leaves UserRankings from a
			// previous response in place.
			List<QuestRankingData> UserRankings = null;
			if(!GetData(data, "user_rankings", out UserRankings))
				return false;
			this.UserRankings = UserRankings;

			return true;
		}
	}
	///クリア:フロントエンド間通信Msg
	public class MessageQuestSaveMatch : Message
	{
		//入力パラメータ
		public string TransactionId { get; set; }							///バトルを開始した際に返却されたトランザクションＩＤ
		public int UserScore { get; set; }									///プレイヤチームの得点			
		public int OpponentScore { get; set; }								///相手チームの得点
		public List<MatchPlayerData> MatchPlayers { get; set; }		///試合選手情報
		/// <summary>
		/// CheatData is sent unchanged but under the key "cheat_log", not a name derived from the
		/// property.
		/// </summary>
		public List<object> CheatData { get; set; }

		//戻り値/レスポンスボディ内容
		public UserData User { get; private set; }							///ユーザ情報		
		public List<UserPlayerData> UserPlayers { get; private set; }		///ユーザキャラクタ情報
		//チームクエスト達成による報酬付与情報
		public List<AwardData> QuestGroupAwards { get; private set; }
		//クエスト任務達成による報酬付与情報
		public List<AwardData> QuestAwards { get; private set; }

		public MessageQuestSaveMatch(CallbackSuccess callback, CallbackError callbackError = null)
			:base(Command.QuestSaveMatch, callback, callbackError)
		{}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			// A new Dictionary<string, object> replaces whatever data was passed in, so strings,
			// ints and lists can share one body.
			data = new Dictionary<string, object>();
			data["transaction_id"] = TransactionId;
			data["user_score"] = UserScore;
			data["opponent_score"] = OpponentScore;
			data["cheat_log"] = CheatData;
			
			List<object> match_players = new List<object>();
			// MatchPlayers must be set before sending, because a null list makes this foreach
			// throw NullReferenceException. Each player is converted by JsonHelper.ToJson, so
			// three players give a three-element "match_players" list.
			foreach(MatchPlayerData player in MatchPlayers)
			{
				match_players.Add(JsonHelper.ToJson(player));
			}
			data["match_players"] = match_players;
			
			// This is set after the body is built. Within these quest messages, only the save sets
			// the flag.
			isAutoRetry = true;
			
			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
				return false;
			

			UserData user = null;
			// The user record is read first, so if it fails none of the four result properties
			// change.
			if(!JsonHelper.FromJson(data, out user, "user"))
				return false;
			User = user;
			
			List<UserPlayerData> user_players = null;
			if(!GetData(data, "user_players", out user_players))
				return false;
			UserPlayers = user_players;
			
			// Award lists are read after the user data. A missing "quest_awards" still leaves
			// QuestGroupAwards replaced.
			List<AwardData> quest_group_awards = null;
			if(!GetData(data, "quest_group_awards", out quest_group_awards))
				return false;
			QuestGroupAwards = quest_group_awards;
			
			List<AwardData> quest_awards = null;
			if(!GetData(data, "quest_awards", out quest_awards))
				return false;
			QuestAwards = quest_awards;

			return true;
		}
	}
}
