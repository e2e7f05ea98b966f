/*
 * Asks the server, with only the user id in the query, whether the app may proceed; no body is
 * sent and nothing is read from the reply, so a maintenance code reaches the caller through
 * Message's error handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageAppCheckMaintenance : Message
	{
		public MessageAppCheckMaintenance( Message.CallbackSuccess callback, CallbackError callbackError = null )
			: base( Network.Command.AppCheckMaintenance, callback, callbackError )
		{
		}

		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (success == false)
			{
				return false;
			}

			return true;
		}
	}
}
