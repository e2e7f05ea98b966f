/*
 * Asks the server to run training for one team and reads back the updated user and players. TeamNo
 * is the only request field. On success, CallbackNetworkContent assigns User and then parses the
 * player array through GetUserPlayersFromJson, returning false at the first failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// user (辞書型)
	/// user_players (配列型) 
	/// tournament_buff (辞書型)
	/// <summary>
	public class MessageTrainingSaveAllTraining : Message
	{
		public MessageTrainingSaveAllTraining(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingSaveAllTraining, callback, callbackError)
		{
		}

		// 編成番号
        public int TeamNo { get; set; }
		
        // 既存ユーザー情報
        public UserData User { get; private set; }

        // ユーザプレイヤー
        public List<UserPlayerData> UserPlayers { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// team_no is the only field, so an int-valued dictionary is enough; an unset TeamNo is
			// sent as 0.
			data = new Dictionary<string, int>()
			{
				{ "team_no", TeamNo },
			};
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

            UserData user;
            // User is assigned before the players are parsed, so a later failure leaves the new
            // User in place while the method returns false.
            if(!JsonHelper.FromJson(data, out user, "user")) return(false);
            User = user;
            Debug.Log("MessageTrainingSaveAllTraining User=" + User);
		
           	List<UserPlayerData> userPlayers;
			if(!GetUserPlayersFromJson(data, out userPlayers)) return(false);
			UserPlayers = userPlayers;

            return(true);

		}
		
		/// <summary>
		/// Converts each dictionary in "user_players" into UserPlayerData, keeping array order. A
		/// missing array sets user_players to null. An element that is not a dictionary or fails to
		/// convert stops the loop and returns false with the partial list, which the caller then
		/// ignores. An empty array gives an empty list and true.
		/// </summary>
		private bool GetUserPlayersFromJson(IDictionary data, out List<UserPlayerData> user_players)
		{
			List<System.Object> userPlayerList;
			if(!GetData(data, "user_players", out userPlayerList))
			{
				user_players = null;
				return(false);
			}
			
			user_players = new List<UserPlayerData>();
			foreach(var userPlayer in userPlayerList)
			{
				var dicUserPlayer = userPlayer as IDictionary;
				if(dicUserPlayer == null)
				{
					Debug.LogWarning("wrong UserPlayerData");
					return(false);
				}
				
				UserPlayerData u_player;
				if(!JsonHelper.FromJson(dicUserPlayer, out u_player)) return(false);
				user_players.Add(u_player);
				
				Debug.Log("MessageTrainingSaveAllTraining UserPlayers=" + u_player);
			}
			return(true);
		}
    } 
}
