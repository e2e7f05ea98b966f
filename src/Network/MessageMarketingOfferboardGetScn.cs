/*
 * Requests a transaction id with a request that has no parameters of its own, and stores the
 * string found under the response's 'scn' key in TransactionId.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	//! プロモーション誘導先ユーザトランザクションID取得
	public class MessageMarketingOfferboardGetScn : Message
	{
		public string TransactionId
		{
			get;
			private set;
		}

		public MessageMarketingOfferboardGetScn(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.OfferBoardGetScn, callback, callbackError)
		{

		}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
			{
				return false;
			}

			string work;
			if (!GetData(data, "scn", out work))
			{
				return false;
			}
			// Set only when the 'scn' value reads as a string; on failure the previous value
			// remains.
			TransactionId = work;
			return true;
		}
	}
}
