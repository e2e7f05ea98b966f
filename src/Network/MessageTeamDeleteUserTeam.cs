/*
 * Deletes the user's team with a given team number and returns the user's remaining teams.
 * GetUserTeamsFromJson converts the response's user_teams array element by element. The message
 * fails if that array is missing or any element is malformed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageTeamDeleteUserTeam : Message
	{
		public MessageTeamDeleteUserTeam(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.TeamDeleteUserTeam, callback, callbackError)
		{
		}
		
		// Input
		/// <summary>
		/// チームＮＯ
		/// </summary>
		public int TeamNo{ get; set; }
		
		// Output
		/// <summary>
		/// ユーザーの保持しているチーム情報
		/// </summary>
		public List<UserTeamData> UserTeams { get; private set; }
		
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// team_no is the only parameter, sent in a string-to-int map.
			data = new Dictionary<string, int>();
			
			//値をセットします
			data["team_no"] = this.TeamNo;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<UserTeamData> user_teams;
			if (!this.GetUserTeamsFromJson(data, out user_teams)) return false;
			this.UserTeams = user_teams;
			
			return true;
		}
		/// <summary>
		/// Returns false with a null list when user_teams is missing. Otherwise it converts each
		/// element in order, stops with false on the first element that is not a dictionary or
		/// cannot be deserialized, and logs each team it converts.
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
				Debug.Log("MessageTeamDeleteUserTeam UserTeams=" + userJsonData );
			}
			return true;
		}
	}
}
