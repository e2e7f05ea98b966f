/*
 * Starts a special match by id and returns the updated user and a transaction id for the match.
 * Both user and transaction_id must be present in the response, and user is read first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageSpecialMatchBeginMatch : Message
	{
		public MessageSpecialMatchBeginMatch(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.SpecialMatchBeginMatch, callback, callbackError)
		{
		}

		// Input
		public int special_match_id { get; set; }

		// Output
		/// <summary>
		/// ユーザーデータ
		/// </summary>
		public UserData User { get; private set; }

		/// <summary>
		/// 試合に関する識別ID
		/// </summary>
		public string TransactionId { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// special_match_id is the only parameter, sent in a string-to-int map.
			data = new Dictionary<string, int>();

			//値をセットします
			data["special_match_id"] = this.special_match_id;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            success = JsonHelper.FromJson(data, out UserData user, "user" );
			if (!success) return false;
			this.User = user;

            string transaction_id;
            success = Message.GetData(data, "transaction_id", out transaction_id);
			if (!success) return false;
			this.TransactionId = transaction_id;
// The received transaction id is logged on success.
Debug.Log ("MessageSpecialMatchBeginMatch TransactionId=" +this.TransactionId);
			return true;
		}
	}
}
