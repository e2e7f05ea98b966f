/*
 * Asks the server for one opponent's team in a training unfriendly match and keeps the parsed team
 * and players. The caller sets OpponentUserId before sending. The response fills OpponentTeam
 * first and then OpponentPlayers, stopping at the first missing or malformed part.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public sealed class MessageTrainingUnfriendlyMatchGetOpponentTeam : Message
	{
		public MessageTrainingUnfriendlyMatchGetOpponentTeam(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingUnfriendlyMatchGetOpponentTeam, callback, callbackError)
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
			// Only the opponent id is sent; an unset value goes out as 0.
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
			// A failure here returns before the players are parsed, so OpponentPlayers keeps its
			// earlier value.
			if(!JsonHelper.FromJson(data, out opponentTeam, "opponent_team")) return(false);
			OpponentTeam = opponentTeam;
			Debug.Log(this.GetType ().Name + " OpponentTeam=" + OpponentTeam);
			
			
			List<UserPlayerData> opponentPlayers;
			// OpponentTeam is already updated when this step runs, so a player failure returns
			// false with the new team still in place.
			if(!GetOpponentPlayersFromJson(data, out opponentPlayers)) return(false);
			OpponentPlayers = opponentPlayers;
			
			return(true);

		}

		
		/// <summary>
		/// Converts each dictionary in "opponent_players" into UserPlayerData in array order. An
		/// empty array gives an empty list and true. A non-dictionary or unconvertible element
		/// returns false with a partial list that the caller discards.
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
				
				Debug.Log("MessageFriendlyMatchOpponentTeam Players=" + player);
			}
			return(true);
		}
	}
}
