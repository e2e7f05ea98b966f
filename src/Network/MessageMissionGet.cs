/*
 * Fetches the current mission id list with a request that has no parameters of its own and stores
 * it in MissionIds. A failed call, or a 'mission_ids' value that cannot be read, returns false and
 * leaves MissionIds unchanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageMissionGet : Message
	{
		
		#region Publics Properties
		public List<int> MissionIds
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageMissionGet(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.MissionGet, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<int> mission_ids;
			// Read directly into a List<int>, without any per-element deserialization.
			if (!GetData(data, "mission_ids", out mission_ids))
			{
				return false;
			}
			MissionIds = mission_ids;

			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
