/*
 * Plays a gacha and applies the outcome. SendContent posts the group id, payment type, item used,
 * price and play count. CallbackNetworkContent then reads the items obtained, the user's players,
 * gacha data, the user record, item stacks and iap_point, in that order. It returns false at the
 * first missing or unparsable part, leaving that property and all later ones untouched while
 * earlier ones keep their new values. Item stacks are pushed into the shared Items singleton
 * before UserItemStacks is set, so that side effect happens even if iap_point then fails.
 */
using DataBase;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// Deserializable record for one element of the user_get_targets array in the gacha play
    /// response.
    /// </summary>
    [JsonSerializable]
    public class UserGetTargetData
    {
        public int player_id;
        public int level;
        public int item_id;
        public int cnt;
    }

    public class MessageGachaPlay : Message
	{
		
		#region Publics Properties
		public int GachaGroupId
		{
			get;
			set;
		}
		public int PaymentType
		{
			get;
			set;
		}
		public int UseItemId
		{
			get;
			set;
		}
		public int Price
		{
			get;
			set;
		}
		public int PlayCnt
		{
			get;
			set;
		}

		public List<UserGetTargetData> GetTargets
		{
			get;
			private set;
		}
		public List<GachaData> Gachas
		{
			get;
			private set;
		}
		public UserData User
		{
			get;
			private set;
		}
		public List<ItemData> UserItemStacks
		{
			get;
			private set;
		}
		public List<UserPlayerData> UserPlayers
		{
			get;
			private set;
		}
		public int IapPoint 
		{ 
			get; 
			private set; 
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageGachaPlay(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.GachaPlay, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// All five inputs are sent as ints and must be set by the caller; any left unset goes
			// out as 0.
			data = new Dictionary<string, int>();
			data["gacha_group_id"] = GachaGroupId;
			data["payment_type"] = PaymentType;
			data["use_item_id"] = UseItemId;
			data["price"] = Price;
			data["play_cnt"] = PlayCnt;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			List<UserGetTargetData> gets;
			// Typed-list overload of GetData; unlike GetUserPlayersFromJson, this needs no
			// hand-written element loop.
			if(!GetData<UserGetTargetData>(data, "user_get_targets", out gets))
			{
				return false;
			}
			GetTargets = gets;

			List<UserPlayerData> user_players;
			if(!GetUserPlayersFromJson(data, out user_players))
			{
				return false;
			}
			UserPlayers = user_players;

			List<GachaData> gachas;
			if(!GetData<GachaData>(data, "gachas", out gachas))
			{
				return false;
			}
			Gachas = gachas;
			
			UserData user;
			// The user object is deserialized from the 'user' key of the response.
			if (!JsonHelper.FromJson<UserData>(data, out user, "user"))
			{
				return false;
			}
			User = user;
			
			List<ItemData> user_item_stacks;
			if(!GetData<ItemData>(data, "user_item_stacks", out user_item_stacks))
			{
				return false;
			}
			// A null list is tolerated here. Each stack is copied into a local before being passed
			// by ref to Items.Instance.SetItemData, because a foreach iteration variable cannot be
			// passed by ref.
			if(user_item_stacks != null)
			{
				foreach(ItemData ilem in user_item_stacks)
				{
					ItemData work = ilem;
					Items.Instance.SetItemData(ref work);
				}
			}
			UserItemStacks = user_item_stacks;
			
			int iap_point;
			if (!GetData(data, "iap_point", out iap_point))
			{
				return false;
			}
			IapPoint = iap_point;
			
			return true;
		}

		/// <summary>
		/// Builds the player list element by element. On a non-dictionary or unparsable element it
		/// returns false, but user_players still holds the entries added so far; the caller then
		/// returns without assigning it.
		/// </summary>
		private bool GetUserPlayersFromJson(IDictionary data, out List<UserPlayerData> user_players)
		{
			List<object> json_list;
			if (!GetData(data, "user_players", out json_list))
			{
				user_players = null;
				return false;
			}

			user_players = new List<UserPlayerData>();
			foreach (object listElem in json_list)
			{
				IDictionary listObject = listElem as IDictionary;
				if (listObject == null)
				{
					UnityEngine.Debug.LogWarning("wrong UserPlayerData");
					return false;
				}

				UserPlayerData work_data;
				if (!JsonHelper.FromJson<UserPlayerData>(listObject, out work_data))
				{
					return false;
				}
				user_players.Add(work_data);
				UnityEngine.Debug.Log("MessageGachaPlay UserPlayers=" + work_data);
			}
			return true;
		}

		#endregion // Implement Protected Methods
		
	}
}
