/*
 * Sends a full set of parameter values for one user player and stores the updated player the
 * server returns in UserPlayer. SendContent copies UserPlayerId and all nine parameter properties
 * into one string-to-int body, so every value has to be set before sending; any left unset goes
 * out as 0. CallbackNetworkContent reads the 'user_player' object and logs it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessagePlayerUpdateParameters : Message
	{
		#region Publics Properties
		public int UserPlayerId
		{
			get;
			set;
		}
		public int InsideShoot
		{
			get;
			set;
		}
		public int OutsideShoot
		{
			get;
			set;
		}
		public int Pass
		{
			get;
			set;
		}
		public int Dribble
		{
			get;
			set;
		}
		public int Rebound
		{
			get;
			set;
		}
		public int Block
		{
			get;
			set;
		}
		public int Steal
		{
			get;
			set;
		}
		public int Passcut
		{
			get;
			set;
		}
		public int Stamina
		{
			get;
			set;
		}


		public UserPlayerData UserPlayer
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessagePlayerUpdateParameters(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.PlayerUpdateParameters, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, int>();
			data["user_player_id"] = UserPlayerId;
			data["inside_shoot"] = InsideShoot;
			data["outside_shoot"] = OutsideShoot;
			data["pass"] = Pass;
			data["dribble"] = Dribble;
			data["rebound"] = Rebound;
			data["block"] = Block;
			data["steal"] = Steal;
			data["passcut"] = Passcut;
			data["stamina"] = Stamina;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			UserPlayerData user_player;
			// UserPlayer is replaced only when the 'user_player' object deserializes; on failure
			// it keeps its previous value.
			if(!JsonHelper.FromJson<UserPlayerData>(data, out user_player, "user_player"))
			{
				return false;
			}
			UserPlayer = user_player;
			Debug.Log("MessagePlayerParameterUpdate UserPlayer=" + UserPlayer);
			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
