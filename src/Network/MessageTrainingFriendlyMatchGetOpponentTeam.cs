/*
 * Asks the server for one opponent's team in a training friendly match and keeps the parsed team
 * and its players. The caller sets OpponentUserId before sending. SendContent puts that id in the
 * request body. CallbackNetworkContent fills OpponentTeam first and then OpponentPlayers from the
 * response. Parsing stops at the first missing or malformed part and returns false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// サーバからの応答情報 (success = true)
	/// opponent_team => 対戦相手編成 (辞書型)
	///   team_no => 編成番号 (数値型)
	///   power => 現在の総合力 (数値型)
	///   deck_position => ボールコントロールの配置位置 (数値型)
	///   emblem_type => エンブレムのタイプ (数値型)
	/// opponent_players => 対戦相手選手 (辞書型)
	///   user_player_master (辞書型)
	///     player_id => 選手ID (数値型)
	///     level => 現在のレベル (数値型)
	///     rarity => 現在のレアリティ (数値型)
	///     grow_type => 現在の成長タイプ (数値型)
	///     limit_break_count => 限界突破回数 (数値型)
	///     special_skill_level => 特殊能力レベル (数値型)
	///     emblem_icon_type => エンブレムアイコンType (数値型
	/// <summary>
	public sealed class MessageTrainingFriendlyMatchGetOpponentTeam : Message
	{
		/// <summary>
		/// Binds the message to its command and to the callbacks passed in; the error callback may
		/// be left null.
		/// </summary>
		public MessageTrainingFriendlyMatchGetOpponentTeam(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingFriendlyMatchGetOpponentTeam, callback, callbackError)
		{
		}

		// 対戦相手のユーザID
        public int OpponentUserId { get; set; }

        // 対戦相手編成
        public OpponentTeamData OpponentTeam { get; private set; }

        // 対戦相手編成の選手
        public List<UserPlayerData> OpponentPlayers { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// The body carries only the opponent's id, so an int-valued dictionary is enough; if
			// OpponentUserId was never set it goes out as 0.
			data = new Dictionary<string, int>()
			{
				{ "opponent_user_id", OpponentUserId },
			};
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

            
            OpponentTeamData opponentTeam;
            // The team is read from the "opponent_team" sub-dictionary. A failure here returns
            // before players are touched, so OpponentPlayers keeps whatever value it had before.
            if(!JsonHelper.FromJson(data, out opponentTeam, "opponent_team")) return(false);
            OpponentTeam = opponentTeam;
            Debug.Log(this.GetType ().Name + " OpponentTeam=" + OpponentTeam);


			List<UserPlayerData> opponentPlayers;
			// If player parsing fails, OpponentTeam stays set from the step above even though the
			// method returns false.
			if(!GetOpponentPlayersFromJson(data, out opponentPlayers)) return(false);
			OpponentPlayers = opponentPlayers;

            return(true);

		}

		
		/// <summary>
		/// Converts each dictionary in the "opponent_players" array into UserPlayerData, keeping
		/// array order. An empty array gives an empty list and true. An element that is not a
		/// dictionary or fails to convert stops the loop with the partial list; the caller discards
		/// that list because false is returned.
		/// </summary>
		private bool GetOpponentPlayersFromJson(IDictionary data, out List<UserPlayerData> players)
		{
			List<System.Object> userPlayerList;
			if(!GetData(data, "opponent_players", out userPlayerList))
			{
				players = null;
				return(false);
			}
			
			players = new List<UserPlayerData>();
			foreach(var userPlayer in userPlayerList)
			{
				var dicUserPlayer = userPlayer as IDictionary;
				if(dicUserPlayer == null)
				{
					Debug.LogWarning("wrong UserPlayerData");
					return(false);
				}
				
				UserPlayerData player;
				if(!JsonHelper.FromJson(dicUserPlayer, out player)) return(false);
				players.Add(player);
				
				Debug.Log(this.GetType ().Name + " Players=" + player);
			}
			return(true);
		}
    }
}
