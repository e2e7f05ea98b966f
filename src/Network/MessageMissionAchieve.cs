/*
 * Reports missions as achieved and reads back the mission ids and delivery box items the server
 * returns. SendContent posts the MissionIds list in an object-valued body. CallbackNetworkContent
 * overwrites MissionIds with the response's list and then sets UserDeliveryBoxItems.
 */
using DataBase;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageMissionAchieve : Message
	{
		
		#region Publics Properties

		public List<int> MissionIds
		{
			get;
			set;
		}

		public List<DeliveryBoxItemData> UserDeliveryBoxItems
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageMissionAchieve(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.MissionAchieve, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// An object-valued dictionary is used here because the value is a whole List<int>
			// rather than a single int.
			data = new Dictionary<string, object>();
			data["mission_ids"] = MissionIds;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<int> mission_ids;
			if(!GetData(data, "mission_ids", out mission_ids))
			{
				return false;
			}
			// Replaces the caller's list with the server's. If the delivery box items then fail to
			// parse, MissionIds has already been replaced even though the call returns false.
			MissionIds = mission_ids;

			List<DeliveryBoxItemData> user_delivery_box_items;
			if (!GetData<DeliveryBoxItemData>(data, "user_delivery_box_items", out user_delivery_box_items))
			{
				return false;
			}
			UserDeliveryBoxItems = user_delivery_box_items;

			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
