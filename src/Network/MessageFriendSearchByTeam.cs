/*
 * Searches for friend candidates by a team id. SendContent posts OriginalTeamId, and
 * CallbackNetworkContent parses the 'candidates' array into FriendData objects stored in
 * Candidates. Unlike the list parsing in MessageFriendGetList, any element that is not a JSON
 * object fails the whole response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	//! チーム名検索
	public class MessageFriendSearchByTeam : Message
	{
		//! リクエスト
		public int OriginalTeamId
		{
			get;
			set;
		}
		
		//! チーム名検索 レスポンス
		public List<FriendData> Candidates
		{
			get;
			private set;
		}

		#region Constructor/Destructor
		
		public MessageFriendSearchByTeam(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.FriendSearchByTeam, callback, callbackError)
		{

		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// Set OriginalTeamId before sending; otherwise the default 0 is sent.
			data = new Dictionary<string, int>();
			data["original_team_id"] = OriginalTeamId;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<FriendData> candidates;
			// Candidates is assigned only after the whole array parses, so a failed response
			// leaves the previous list in place.
			if(!GetFriendList(data, "candidates", out candidates))
			{
				return false;
			}
			Candidates = candidates;
			return true;
		}
		
		/// <summary>
		/// Returns false with a null list if the key cannot be read as a list, if an element is not
		/// a dictionary, or if FromJson rejects an element; an empty array gives an empty list.
		/// </summary>
		private bool GetFriendList(IDictionary data, string key, out List<FriendData> friends)
		{
			List<object> json_list;
			if (!GetData(data, key, out json_list))
			{
				friends = null;
				return false;
			}
			
			List<FriendData> workList = new List<FriendData>();
			foreach (object listElem in json_list)
			{
				IDictionary listObject = listElem as IDictionary;
				if (listObject == null)
				{
					UnityEngine.Debug.LogWarning("wrong FriendData");
					friends = null;
					return false;
				}

				FriendData work_data;
				if (!JsonHelper.FromJson<FriendData>(listObject, out work_data))
				{
					friends = null;
					return false;
				}

				// Caches the converted login time alongside the raw logged_in_at value.
				work_data.logged_in_at_time = Utility.ToDateTime(work_data.logged_in_at);
				workList.Add(work_data);
				UnityEngine.Debug.Log("MessageFriendSearchByTeam " + key + "=" + work_data);
			}
			
			friends = workList;
			
			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
