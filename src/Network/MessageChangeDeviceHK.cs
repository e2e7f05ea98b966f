/*
 * Completes a device change. The request sends this device's uuid from
 * NetworkManager.Instance.Uiid, a fixed platform_id, and the ChangeDeviceId and
 * ChangeDevicePassword pair. The user_id and nickname in the reply then overwrite UserId and
 * NickName.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network
{
	public class MessageChangeDeviceHK : Message 
	{
		public string ChangeDevicePassword{get; set;}
		public string ChangeDeviceId{get; set;}
		public int UserId{get; set;}
		public string NickName{get; set;}
		
		public MessageChangeDeviceHK( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChangeDeviceHK, callback, callbackError ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, object>(  );
			data["uuid"] = NetworkManager.Instance.Uiid;
			// platform_id is always the constant 2 for this request, and no property lets a caller
			// choose it.
			data["platform_id"] = 2;
			data["change_device_id"] = ChangeDeviceId;
			data["change_device_password"] = ChangeDevicePassword;

			return true;
		}
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
	
			int userId;
			if( Message.GetData(data, "user_id", out userId) == false ){
				return false;
			}
			this.UserId = userId;
			
			string nickname;
			if( Message.GetData(data, "nickname", out nickname) == false ){
				return false;
			}
			this.NickName = nickname;

			return true;
		}
	}
}
