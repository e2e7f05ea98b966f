/*
 * Loads the opponent for a championship match identified by ChampionshipScheduleId. The reply is
 * parsed in a fixed order: opponent_user, opponent_team, opponent_players, user_players. Each step
 * returns false on failure, so earlier properties may already be filled when the call fails. The
 * two player lists are read by private helpers, which fetch the raw list of objects and convert
 * every element to UserPlayerData one by one. A helper rejects the whole list if any element is
 * not a dictionary or fails to convert.
 */
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

namespace Network
{
	public class MessageChampionshipGetMatchOpponent : Message 
	{
		// MARK: property callers
		public int ChampionshipScheduleId{get; set;}
		
		// MARK: property receivers
		public OpponentUserData OpponentUser {get; private set;}
		public OpponentTeamData OpponentTeam {get; private set;}
		public List<UserPlayerData> OpponentPlayers {get; private set;}
		public List<UserPlayerData> UserPlayers {get; private set;}
		
		public MessageChampionshipGetMatchOpponent( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetMatchOpponent, callback, callbackError ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, int>(){
				{ "championship_schedule_id", ChampionshipScheduleId },
			};
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{

			if (!success) {
				return false;
			}

			// opponent_user
			OpponentUserData opponentUser;
			if( JsonHelper.FromJson<OpponentUserData>(data, out opponentUser, "opponent_user") == false ){
				return false;
			}
			this.OpponentUser = opponentUser;
			Debug.Log("MessageChampionshipGetMatchOpponent OpponentUser=" + this.OpponentUser);

			// opponent_team
			OpponentTeamData opponentTeam;
			if( JsonHelper.FromJson<OpponentTeamData>(data, out opponentTeam, "opponent_team") == false ){
				return false;
			}
			this.OpponentTeam = opponentTeam;
			Debug.Log("MessageChampionshipGetMatchOpponent OpponentTeam=" + this.OpponentTeam);

			// opponent_players
			List<UserPlayerData> opponentPlayers;
			if (!this.GetOpponentPlayersFromJson (data, out opponentPlayers)) {
				return false;
			}
			this.OpponentPlayers = opponentPlayers;

			// user_players
			List<UserPlayerData> userPlayers;
			if (!this.GetUserPlayersFromJson (data, out userPlayers)) {
				return false;
			}
			this.UserPlayers = userPlayers;

			return true;
		}

		/// <summary>
		/// Reads user_players element by element. On any failure it returns false, with the out
		/// list holding only the elements converted so far, and the caller then discards that list.
		/// </summary>
		private bool GetUserPlayersFromJson( IDictionary data, out List<UserPlayerData> user_players )
		{

			List<object> _UserPlayers;
			if( GetData(data, "user_players", out _UserPlayers) == false ){
				user_players = null;
				return false;
			}
			
			user_players = new List<UserPlayerData>();
			foreach( object obj in _UserPlayers ){
				// An element that is not an IDictionary, such as a bare number or string in the
				// array, cannot be mapped to UserPlayerData, so a warning is logged and the whole
				// list is rejected.
				var dict = obj as IDictionary;
				if( dict == null ){
					Debug.LogWarning("wrong UserPlayerData");
					return false;
				}
				UserPlayerData player;
				if( JsonHelper.FromJson<UserPlayerData>(dict, out player) == false ){
					return false;
				}
				user_players.Add(player);
				Debug.Log ("MessageTeamGetUserTeams UserPlayers=" + player);
			}
			
			return true;
		}

		/// <summary>
		/// Same conversion as GetUserPlayersFromJson but for the opponent_players key; a failed
		/// lookup leaves players null.
		/// </summary>
		private bool GetOpponentPlayersFromJson( IDictionary data, out List<UserPlayerData> players )
		{
			List<object> _Players;
			if( GetData(data, "opponent_players", out _Players) == false ){
				players = null;
				return false;
			}
			
			players = new List<UserPlayerData>();
			foreach( object obj in _Players ){
				var dict = obj as IDictionary;
				if( dict == null ){
					Debug.LogWarning("wrong UserPlayerData");
					return false;
				}
				UserPlayerData player;
				if( JsonHelper.FromJson<UserPlayerData>(dict, out player) == false ){
					return false;
				}
				players.Add(player);
				Debug.Log ("MessageChampionshipGetMatchOpponent Players=" + player);
			}
			
			return true;
		}
	}
}
