/*
 * Requests one page of gacha history for a gacha type and parses it into paging values and a list
 * of GachaHistoryData records. SendContent posts Page and GachaType. CallbackNetworkContent reads
 * max_page, count_per_page and the gacha_histories array. Only when all three parse does it assign
 * MaxPage, CountPerPage and GachaHistories together, so any failure leaves every result property
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
	public class MessageGachaGetHistories : Message
	{
		#region Define Class
		/// <summary>
		/// Deserializable record for one element of the gacha_histories array.
		/// </summary>
		[JsonSerializable]
		public class GachaHistoryData
		{
			public int gacha_group_id;
			public string name_key;
			public int player_id;
			public int rarity_id;
			public int item_id;
			public int rarity;
			public int level;
			public int cnt;
			public int gacha_type;
			public int price_type;
			public int payment_type;
			public int payment_item_id;
			public int price;
			public long played_at;
			/// <summary>
			/// Excluded from JSON mapping and filled after parsing by converting played_at.
			/// </summary>
			[JsonNonSerialized]
			public DateTime played_at_time;
		}
		#endregion


		#region Publics Properties

		public int GachaType
		{
			get;
			set;
		}
		public int Page
		{
			get;
			set;
		}

		/// <summary>
		/// Set from max_page only on a fully successful response, together with CountPerPage and
		/// GachaHistories.
		/// </summary>
		public int MaxPage
		{
			get;
			private set;
		}
		public int CountPerPage
		{
			get;
			private set;
		}

		public List<GachaHistoryData> GachaHistories
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageGachaGetHistories(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.GachaGetHistories, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, int>();
			data["page"] = Page;
			data["gacha_type"] = GachaType;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			int max_page;
			if (!GetData(data, "max_page", out max_page))
			{
				return false;
			}
			int count_per_page;
			if (!GetData(data, "count_per_page", out count_per_page))
			{
				return false;
			}
			
			List<object> json_list;
			if (!GetData(data, "gacha_histories", out json_list))
			{
				return false;
			}
			
			List<GachaHistoryData> workList = new List<GachaHistoryData>();
			// Any element that is not a JSON object, or that fails deserialization, aborts the
			// whole response before any property is assigned.
			foreach (object listElem in json_list)
			{
				IDictionary listObject = listElem as IDictionary;
				if (listObject == null)
				{
					UnityEngine.Debug.LogWarning("wrong GachaPlayerHistoryData");
					return false;
				}
				
				GachaHistoryData work_data;
				if (!JsonHelper.FromJson<GachaHistoryData>(listObject, out work_data))
				{
					return false;
				}
				// Converts the raw played_at value once, so callers can read played_at_time
				// directly.
				work_data.played_at_time = Utility.ToDateTime( work_data.played_at );
				workList.Add(work_data);
			}

			MaxPage = max_page;
			CountPerPage = count_per_page;
			GachaHistories = workList;

			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
