/*
 * A debug request that sends a ProductId and reads the iap_point integer from the reply into
 * IapPoint.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	public class MessageDebugAddIapPoint : Message {
		// MARK: property callers
		public string ProductId { get; set; }

		// MARK: property receivers
		public int IapPoint { get; private set; }

		/// <summary>
		/// Unlike most messages here, this constructor takes no error callback and always passes
		/// null for it.
		/// </summary>
		public MessageDebugAddIapPoint(Message.CallbackSuccess callback) : base (Command.DebugAddIapPoint, callback, null) {}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			// The body is typed Dictionary<string, string>, since its only value is the product id
			// string.
			data = new Dictionary<string, string>(){
				{ "product_id", ProductId },
			};
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if( success == false ){
				return false;
			}

			int iapPoint;
			if( Message.GetData(data, "iap_point", out iapPoint) == false ){
				return false;
			}
			this.IapPoint = iapPoint;

			return true;
		}
	}
}
