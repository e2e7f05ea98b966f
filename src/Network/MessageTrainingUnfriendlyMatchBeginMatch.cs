/*
 * Starts a training unfriendly match against one opponent and keeps the transaction id the server
 * issues. The caller sets OpponentUserId before sending. On success, TransactionId holds a string
 * of the same type as the TransactionId property that MessageTrainingUnfriendlyMatchSaveMatch
 * sends.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public sealed class MessageTrainingUnfriendlyMatchBeginMatch : Message
	{
        // トレーニング非友好的対戦試合開始APIメッセージ
		public MessageTrainingUnfriendlyMatchBeginMatch(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingUnfriendlyMatchBeginMatch, callback, callbackError)
		{
		}

		// 対戦相手のユーザID
        public int OpponentUserId { get; set; }

		// サーバで採番されたトランザクションID
		public string TransactionId { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// The opponent id is the only field; an unset OpponentUserId goes out as 0.
			data = new Dictionary<string, int>()
			{
				{ "opponent_user_id", OpponentUserId },
			};
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
			string transaction_id;
			// A missing transaction_id fails the response, and TransactionId keeps its earlier
			// value.
			if(!GetData(data, "transaction_id", out transaction_id)) return(false);
			TransactionId = transaction_id;
			Debug.Log(this.GetType ().Name + " TransactionId=" + TransactionId);

			return(true);
		}
	}
}
