/*
 * A debug request that sends Destination, ItemId, Cnt, ReasonId and Expires as integers. It then
 * overwrites Destination, ItemId and Cnt with the values the reply returns under the same keys.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageDebugAddItem : Message 
	{
		// MARK: property callers
		public int Destination{get; set;}
		public int ItemId{get; set;}
		public int Cnt{get; set;}
		public int ReasonId{get; set;}
		public int Expires{get; set;}
		// MARK: property receivers
		
		public MessageDebugAddItem( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.DebugAddItem, callback, callbackError ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, int>(){
				{ "destination", Destination },
				{ "item_id", ItemId },
				{ "cnt", Cnt },
				{ "reason_id", ReasonId },
				{ "expires", Expires}
			};
			return true;
		}
		
		/// <summary>
		/// ReasonId and Expires are not read back, so they keep the values the caller set. The
		/// three returned fields are read in order, and the first missing one returns false, with
		/// the earlier ones already overwritten.
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
			
			// destination
			int _destination;
			if( Message.GetData(data, "destination", out _destination) == false ){
				return false;
			}
			this.Destination = _destination;
			
			// item_id
			int _itemId;
			if( Message.GetData(data, "item_id", out _itemId) == false ){
				return false;
			}
			this.ItemId = _itemId;
			
			// cnt
			int _cnt;
			if( Message.GetData(data, "cnt", out _cnt) == false ){
				return false;
			}
			this.Cnt = _cnt;
			
			return true;
		}
	}
}
