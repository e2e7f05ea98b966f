/*
 * Saves one team layout and returns the user's full team list afterwards. SendContent flattens
 * UserTeam into twelve fields: the team number, the tactics id, five starting player ids and five
 * bench player ids. UserTeam must therefore be set before sending. The callback converts the
 * user_teams array with GetUserTeamsFromJson and fails if it is missing or malformed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageTeamSaveUserTeam : Message
	{
		public MessageTeamSaveUserTeam(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.TeamSaveUserTeam, callback, callbackError)
		{
		}
		
		// Input
		/// <summary>
		/// チーム情報
		/// </summary>
		public UserTeamData UserTeam{ get; set; }
		
		// Output
		/// <summary>
		/// ユーザーの保持しているチーム情報
		/// </summary>
		public List<UserTeamData> UserTeams { get; private set; }
		

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// Values are copied straight from UserTeam and nothing is checked here, so repeated or
			// zero player ids are sent as they are.
			data = new Dictionary<string, object>();
			
			//値をセットします
			data["team_no"] = this.UserTeam.team_no;
			data["tactics_id"] = this.UserTeam.tactics_id;
			data["user_player_id1"] = this.UserTeam.user_player_id1;
			data["user_player_id2"] = this.UserTeam.user_player_id2;
			data["user_player_id3"] = this.UserTeam.user_player_id3;
			data["user_player_id4"] = this.UserTeam.user_player_id4;
			data["user_player_id5"] = this.UserTeam.user_player_id5;
			data["user_player_id_bench1"] = this.UserTeam.user_player_id_bench1;
			data["user_player_id_bench2"] = this.UserTeam.user_player_id_bench2;
			data["user_player_id_bench3"] = this.UserTeam.user_player_id_bench3;
			data["user_player_id_bench4"] = this.UserTeam.user_player_id_bench4;
			data["user_player_id_bench5"] = this.UserTeam.user_player_id_bench5;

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
		/// Converts the user_teams array into UserTeamData in order. A missing key returns false
		/// with a null list, and an element that is not a dictionary or cannot be deserialized
		/// returns false immediately.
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
				Debug.Log("MessageTeamSaveUserTeam UserTeams=" + userJsonData );
			}
			return true;
		}
	}
}
