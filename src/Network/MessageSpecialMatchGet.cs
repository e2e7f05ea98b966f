/*
 * Fetches special-match and raid listings together with the user's progress in them.
 * MatchGroupData is the shared base for raid and special-match groups, and each subclass maps
 * group_id to its own id field. The other classes are plain JSON records for user progress, gachas
 * and gacha targets. MessageSpecialMatchGet sends no parameters. Its callback treats every list
 * key as optional, merges raid and special-match groups into one Groups list, and requires only
 * previous_user_raid_group_result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network;
using JsonFx.Json;

namespace Network
{
	/// <summary>
	/// Holds the fields common to raid and special-match groups. start_at and end_at are raw server
	/// values, and the *_time properties convert them with Utility.ToDateTime on every read.
	/// </summary>
	public abstract class MatchGroupData
	{
		public string poster;
		public int gacha_group_id1;
		public int gacha_group_id2;
		public int start_at;
		public int end_at;

	    /// <summary>
	    /// Lets callers read a group's id without knowing whether it is a raid group or a
	    /// special-match group.
	    /// </summary>
	    public abstract int group_id { get; }

		public System.DateTime start_at_time {get{ return Utility.ToDateTime (this.start_at);}}
		public System.DateTime end_at_time {get{ return Utility.ToDateTime (this.end_at);}}
	}


	/// <summary>
	/// Special-match group as received under special_match_groups; group_id exposes
	/// special_match_group_id.
	/// </summary>
	[JsonSerializable]
	public class SpecialMatchGroupData : MatchGroupData
	{
	    public int special_match_group_id;
	    public int unlock_id;
	    
        public override int group_id
        {
            get
            {
                return special_match_group_id;
            }
        }
	}

	/// <summary>
	/// Raid group as received under raid_groups; group_id exposes raid_group_id.
	/// </summary>
	[JsonSerializable]
	public class RaidGroupData : MatchGroupData
	{
	    public int raid_group_id;

        public override int group_id
        {
            get
            {
                return raid_group_id;
            }
        }
	}
	
	/// <summary>
	/// Per-user state of one special-match group, keyed by special_match_group_id, with
	/// complete_flg as sent by the server.
	/// </summary>
	[JsonSerializable]
	public class UserSpecialMatchGroupData
	{
		public int special_match_group_id;
		public int complete_flg;
	}
	
	/// <summary>
	/// Per-user state of one special match, with both the match id and its group id, plus
	/// complete_flg as sent.
	/// </summary>
	[JsonSerializable]
	public class UserSpecialMatchData
	{
		public int special_match_group_id;
		public int special_match_id;
		public int complete_flg;
	}
	
	/// <summary>
	/// Gacha entry listed with the matches. Like the group classes, start_at_time and end_at_time
	/// are converted from the raw values on each read.
	/// </summary>
	[JsonSerializable]
	public class GachaData
	{
		public int gacha_group_id;
		public string name_key;
		public string poster;
		public int gacha_type;
		public int price_type;
		public int payment_type;
		public int payment_item_id;
		public int price;
		public int normal_price;
		public GetTarget[] get_targets;
		public int start_at;
		public int end_at;
		public int user_played_at;
		public int campaign_status;

		public System.DateTime start_at_time {get{ return Utility.ToDateTime (this.start_at);}}
		public System.DateTime end_at_time {get{ return Utility.ToDateTime (this.end_at);}}
	}
	
	/// <summary>
	/// One player or item a gacha can give, with its level, counts and sequence as sent by the
	/// server.
	/// </summary>
	[JsonSerializable]
	public class GetTarget
	{
		public int player_id;
		public int item_id;
		public int level;
		public int cnt;
		public int normal_cnt;
		public int sequence;
	}

	
	public class MessageSpecialMatchGet : Message
	{
		public MessageSpecialMatchGet(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.SpecialMatchGet, callback, callbackError)
		{
		}

	    // Output
		public List<MatchGroupData> Groups { get; private set; }
		public List<UserSpecialMatchGroupData> UserGroups { get; private set; }
		public List<UserSpecialMatchData> UserMatches { get; private set; }
		public List<GachaData> Gachas { get; private set; }

		/// <summary>
		/// ユーザーアイテム
		/// </summary>
		public List<ItemData> UserItemStacks { get; private set;}
        /*
		 * new Data class define</br>
		 * user_raid_group_results
		 * 
		 */
		public List<UserRaidGroupResultData> UserRaidGroupResults { get; set; }
        /**
         * new Data class define
         * user_raid_boss
         * 
         */
        public List<UserRaidBossData> UserRaidBosses { get; set; }
        /**
         * new Data class define
         * previous_user_raid_group_result
         * 
         */
        public UserRaidGroupPreviousResultData PreviousUserRaidGroupResult { get; set; }


        protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;


		    List<RaidGroupData> raidGroups;
		    // Raid groups are added before special-match groups, so Groups holds all raid entries
		    // first. For example, 2 raid groups and 3 special-match groups give 5 entries, with
		    // the raid ones at indices 0 and 1. If neither key is present, Groups stays null.
		    if( this.GetListFromJson(data, "raid_groups", out raidGroups))
		    {
		        Groups = Groups ?? new List<MatchGroupData>();
		        Groups.AddRange( raidGroups.Select(n => (MatchGroupData) n).ToList());
		    }
		    
		    List<SpecialMatchGroupData> specialMatchGroups;
		    if( this.GetListFromJson(data, "special_match_groups", out specialMatchGroups))
		    {
		        Groups = Groups ?? new List<MatchGroupData>();
		        Groups.AddRange( specialMatchGroups.Select(n => (MatchGroupData) n).ToList());
		    }

			// These list keys are optional. A missing key or a malformed element leaves the
			// property unset instead of failing the message.
			List<UserSpecialMatchGroupData> userGroups;
			if( this.GetListFromJson(data, "user_special_match_groups", out userGroups) )
			{
				this.UserGroups = userGroups;
			}

			List<UserSpecialMatchData> userMatches;
			if( this.GetListFromJson(data, "user_special_matches", out userMatches) )
			{
				this.UserMatches = userMatches;
			}

			List<GachaData> gachas;
			if( this.GetListFromJson(data, "gachas", out gachas) )
			{
				this.Gachas = gachas;
			}

		    List<ItemData> userItems;
		    if( this.GetListFromJson(data, "user_item_stacks", out userItems) )
		    {
		        this.UserItemStacks = userItems;
		    }

			List<UserRaidGroupResultData> user_raid_group_results;
			if( this.GetListFromJson(data, "user_raid_group_results", out user_raid_group_results) )
			{
				this.UserRaidGroupResults = user_raid_group_results;
			}

            List<UserRaidBossData> user_raid_bosses;
            if( this.GetListFromJson(data, "user_raid_bosses", out user_raid_bosses) )
            {
                this.UserRaidBosses = user_raid_bosses;
            }

            // Unlike the lists, previous_user_raid_group_result is required. Without it the
            // callback fails after the lists have already been assigned.
            success = JsonHelper.FromJson(data, out UserRaidGroupPreviousResultData previous_user_raid_group_result, "previous_user_raid_group_result");
			if (!success) return false;
			this.PreviousUserRaidGroupResult = previous_user_raid_group_result;

			return true;
		}

	    /// <summary>
	    /// Reads the JSON array under _key and deserializes each element to T. A missing key
	    /// returns false with a null list, and a null value returns true with an empty list. Any
	    /// element that is not a dictionary or fails to deserialize returns false at once and drops
	    /// the elements already converted.
	    /// </summary>
	    private bool GetListFromJson<T>(IDictionary _data, string _key, out List<T> _list )
	    {
	        List<object> list;
	        var success = Message.GetData(_data, _key, out list);
	        if (!success) {
	            _list = null;
	            return success;
	        }
	        _list = new List<T>();
	        if ( list != null )
	        {
	            foreach (var item in list)
	            {
	                var dict = item as IDictionary;
	                if (dict == null) {
	                    Debug.LogWarning("wrong dict is null");
	                    return false;
	                }
	                success = JsonHelper.FromJson(dict, out T value);
	                if (!success) return false;
	                _list.Add(value);
	                Debug.Log(_key+"=" + value);
	            }
	        }
	        return true;
	    }
	}
}
