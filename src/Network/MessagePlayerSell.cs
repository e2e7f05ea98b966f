/*
 * Sells the players listed in UserPlayerIds and reads back the resulting user_players list,
 * team_point and the user record. The parts are read in that order, and the method returns false
 * at the first one that is missing or fails to parse. Earlier properties can therefore already
 * hold new values when a later part fails.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessagePlayerSell : Message
	{
		
		#region Publics Properties
		public List<int> UserPlayerIds
		{
			get;
			set;
		}

		public List<UserPlayerData> UserPlayers
		{
			get;
			private set;
		}

		public int TeamPoint
		{
			get;
			private set;
		}
		
		public UserData User
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessagePlayerSell(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.PlayerSell, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// An object-valued body is used because the value is a whole list of ids.
			data = new Dictionary<string, object>();
			data["user_player_ids"] = UserPlayerIds;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			List<UserPlayerData> user_players;
			// Reads the players through the typed-list overload of GetData, with no per-element
			// conversion afterwards.
			if(!GetData<UserPlayerData>(data, "user_players", out user_players))
			{
				return false;
			}
			UserPlayers = user_players;

			int team_point;
			if(!GetData(data, "team_point", out team_point))
			{
				return false;
			}
			TeamPoint = team_point;
			
			UserData user;
			if (!JsonHelper.FromJson<UserData>(data, out user, "user"))
			{
				return false;
			}
			User = user;

			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
