/*
 * Starts a friendly training match against another user and returns the match's transaction id.
 * Only opponent_user_id is sent, and transaction_id is the single required response key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageTrainingFriendlyMatchBeginMatch : Message
	{
		public MessageTrainingFriendlyMatchBeginMatch(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.TrainingFriendlyMatchBeginMatch, callback, callbackError)
		{
		}

		// Input
		/// <summary>
		/// 対戦相手ユーザーID
		/// </summary>
		public int OpponentUserId { get; set; }

		// Output
		/// <summary>
		/// 試合に関する識別ID
		/// </summary>
		public string TransactionId { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// opponent_user_id is the only parameter, so a string-to-int map holds the body.
			data = new Dictionary<string, int>();

			//値をセットします
			data["opponent_user_id"] = this.OpponentUserId;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            string transaction_id;
            success = Message.GetData(data, "transaction_id", out transaction_id);
			if (!success) return false;
			this.TransactionId = transaction_id;
// The log label is MessageFriendlyMatchBeginMatch rather than the class name, so search for that
// text when tracing this message.
Debug.Log ("MessageFriendlyMatchBeginMatch TransactionId=" + this.TransactionId);

			return true;
		}
	}
}
