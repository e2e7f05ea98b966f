/*
 * Loads all of the user's teams and players with a request that has no parameters. The callback
 * reads user_teams and then user_players, each through its own helper that converts the array
 * elements one by one. Both arrays are required. If user_players fails, UserTeams has already been
 * assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageTeamGetUserTeams : Message
	{
		public MessageTeamGetUserTeams(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.TeamGetUserTeams, callback, callbackError)
		{
		}
		
		// Output
		/// <summary>
		/// ユーザーの保持しているチーム情報
		/// </summary>
		public List<UserTeamData> UserTeams { get; private set; }
		
		/// <summary>
		/// ユーザーのプレイヤー情報
		/// </summary>
		public List<UserPlayerData> UserPlayers { get; private set; }
		
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<UserTeamData> user_teams;
			if (!this.GetUserTeamsFromJson(data, out user_teams)) return false;
			this.UserTeams = user_teams;
			
			List<UserPlayerData> user_players;
			if (!this.GetUserPlayersFromJson(data, out user_players)) return false;
			this.UserPlayers = user_players;
			
			return true;
		}
		/// <summary>
		/// A missing user_teams key gives false and a null list. An element that is not a
		/// dictionary, or that fails JsonHelper.FromJson, aborts the whole conversion.
		/// </summary>
		private bool GetUserTeamsFromJson(IDictionary data, out List<UserTeamData> user_teams)
		{
			List<object> list;
			var success = Message.GetData(data, "user_teams", out list);
			if (!success) {
				user_teams = null;
				return false;
			}
			user_teams = new List<UserTeamData>();
			foreach (var user_team in list) {
				var dict_user_team = user_team as IDictionary;
				if (dict_user_team == null) {
					Debug.LogWarning("wrong UserTeamData");
					return false;
				}
				UserTeamData userJsonData;
				success = JsonHelper.FromJson(dict_user_team, out userJsonData);
				if (!success) return false;
				user_teams.Add(userJsonData );
				Debug.Log("MessageTeamGetUserTeams UserTeams=" + userJsonData );
			}
			return true;
		}
		/// <summary>
		/// Applies the same conversion as GetUserTeamsFromJson to user_players: one UserPlayerData
		/// per dictionary element, in array order, with each one logged.
		/// </summary>
		private bool GetUserPlayersFromJson(IDictionary data, out List<UserPlayerData> user_players)
		{
			List<object> list;
			var success = Message.GetData(data, "user_players", out list);
			if (!success) {
				user_players = null;
				return false;
			}
			user_players = new List<UserPlayerData>();
			foreach (var user_player in list) {
				var dict_user_player = user_player as IDictionary;
				if (dict_user_player == null) {
					Debug.LogWarning("wrong UserPlayerData");
					return false;
				}
				UserPlayerData userJsonData;
				success = JsonHelper.FromJson(dict_user_player, out userJsonData);
				if (!success) return false;
				user_players.Add(userJsonData );
				Debug.Log("MessageTeamGetUserTeams UserPlayers=" + userJsonData );
			}
			return true;
		}
	}
}
