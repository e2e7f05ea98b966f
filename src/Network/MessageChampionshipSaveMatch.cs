/*
 * Sends the outcome of a championship match and reads back the updated user state. The request
 * mixes strings, integers and lists, so it uses a Dictionary<string, object>. Each MatchPlayerData
 * is converted with JsonHelper.ToJson before being added under match_players. The reply is parsed
 * in order (user, user_result, user_players), and the callback returns false at the first part
 * that fails.
 */
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

namespace Network
{
	public class MessageChampionshipSaveMatch : Message 
	{
		// MARK: property callers
		public string TransactionId{ get; set; }
		public int ChampionshipScheduleId{ get; set; }
		public int OpponentId{ get; set; }
		public int OwnerScore{ get; set; }
		public int OpponentScore{ get; set; }
		public List<MatchPlayerData> MatchPlayers{ get; set; }
		public List<object> CheatData{ get; set; }
		
		// MARK: property receivers
		public UserData User {get; private set;}
		public ChampionshipUserResultData UserResult {get; private set;}
		public List<UserPlayerData> UserPlayers {get; private set;}
		
		public MessageChampionshipSaveMatch( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipSaveMatch, callback, callbackError ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, object>(  );
			data[ "transaction_id" ] = TransactionId;
			data[ "championship_schedule_id" ] = ChampionshipScheduleId;
			data[ "opponent_id" ] = OpponentId;
			data[ "owner_score" ] = OwnerScore;
			data[ "opponent_score" ] = OpponentScore;
			// CheatData goes out under the key cheat_log, not under a key that matches its
			// property name.
			data["cheat_log"] = CheatData;
			
			List<object> _player = new List<object>(  );
			// MatchPlayers must be set before sending, because foreach over a null list throws; an
			// empty list sends an empty match_players list.
			foreach( var player in MatchPlayers ){
				_player.Add( JsonHelper.ToJson(player) );
			}
			data[ "match_players" ] = _player;
			// Turns on the base isAutoRetry flag for this message once the body is fully built.
			isAutoRetry = true;
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{

			if (!success) {
				return false;
			}

			// User
			UserData user;
			if (!JsonHelper.FromJson<UserData>(data, out user, "user")) 
			{
				return false;
			}

			this.User = user;

			// UserResult
			ChampionshipUserResultData UserResult;
			if( JsonHelper.FromJson<ChampionshipUserResultData>(data, out UserResult, "user_result") == false ){
				return false;
			}
			this.UserResult = UserResult;
			
			// UserPlayers
			List<UserPlayerData> _UserPlayers;
			if( Message.GetData(data, "user_players", out _UserPlayers) == false ){
				return false;
			}
			
			this.UserPlayers = _UserPlayers;
			
			return true;
		}
	}
}
