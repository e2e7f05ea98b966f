/*
 * Sends a ChangeDevicePassword to the server and stores the change_device_id it returns in
 * ChangeDeviceId, overwriting whatever value was there.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageChangeDevicePrepareHK : Message 
	{

		public string ChangeDevicePassword{get; set;}
		public string ChangeDeviceId{get; set;}
		
		public MessageChangeDevicePrepareHK( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChangeDevicePrepareHK, callback, callbackError ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, object>(  );
			// Only the password goes out; ChangeDeviceId is not sent even when set, because here
			// it is filled from the reply.
			data["change_device_password"] = ChangeDevicePassword;

			return true;
		}
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
	
			// change_device_id
			string change_device_id;
			if( Message.GetData(data, "change_device_id", out change_device_id) == false ){
				return false;
			}
			this.ChangeDeviceId = change_device_id;
			return true;
		}
	}
}
