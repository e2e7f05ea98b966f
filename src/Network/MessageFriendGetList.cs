/*
 * Fetches the player's friend lists with a request that has no parameters of its own. On success
 * it parses four arrays (friends, proposing, proposed, ban) into FriendData lists exposed through
 * read-only properties. CallbackNetworkContent reads the arrays in that fixed order through
 * GetFriendList and stops at the first one that is missing or fails to parse. Properties assigned
 * before that point keep their new values, while later ones stay as they were.
 */
using DataBase;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageFriendGetList : Message
	{
		
		#region Publics Properties

		/// <summary>
		/// Each list is set only when its array parses; until a successful response arrives it is
		/// null.
		/// </summary>
		public List<FriendData> Friends
		{
			get;
			private set;
		}
		public List<FriendData> Proposing
		{
			get;
			private set;
		}
		public List<FriendData> Proposed
		{
			get;
			private set;
		}
		public List<FriendData> Ban
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageFriendGetList(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.FriendGetList, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// Only the URL is set; data is left as passed in, so this command adds no body
			// parameters of its own.
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<FriendData> friends;
			if(!GetFriendList(data, "friends", out friends))
			{
				return false;
			}
			Friends = friends;

			List<FriendData> proposing;
			if(!GetFriendList(data, "proposing", out proposing))
			{
				return false;
			}
			Proposing = proposing;

			List<FriendData> proposed;
			if(!GetFriendList(data, "proposed", out proposed))
			{
				return false;
			}
			Proposed = proposed;
			
			List<FriendData> ban;
			if(!GetFriendList(data, "ban", out ban))
			{
				return false;
			}
			Ban = ban;
			
			return true;
		}
		
		/// <summary>
		/// Converts the JSON array under key into FriendData objects. Returns false with a null
		/// list when the key cannot be read as a list, or when any dictionary element fails
		/// FromJson. Elements that are not dictionaries are logged and skipped rather than failing
		/// the list, so an array of [object, 5, object] yields two entries.
		/// </summary>
		private bool GetFriendList(IDictionary data, String key, out List<FriendData> friends)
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
				}
				else
				{
					FriendData work_data;
					if (!JsonHelper.FromJson<FriendData>(listObject, out work_data))
					{
						friends = null;
						return false;
					}

					// The converted DateTime is cached in logged_in_at_time next to the raw
					// logged_in_at value, so callers need not convert it again.
					work_data.logged_in_at_time = Utility.ToDateTime(work_data.logged_in_at);
					workList.Add(work_data);
					UnityEngine.Debug.Log("MessageFriendGetList " + key + "=" + work_data);
				}
			}
			
			friends = workList;
			
			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
