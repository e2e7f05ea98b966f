/*
 * Fetches the training friendly match result history and turns each entry into
 * FriendlyMatchResultData with its creation time converted. SendContent adds nothing beyond the
 * base URL parameters. CallbackNetworkContent builds a new list and assigns FriendlyMatchResults
 * only after every entry has parsed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public sealed class MessageTrainingFriendlyMatchGetResults : Message
	{
		public MessageTrainingFriendlyMatchGetResults(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingFriendlyMatchGetResults, callback, callbackError)
		{
		}

		// 対戦結果
        public List<FriendlyMatchResultData> FriendlyMatchResults { get; set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
			List<object> battleResultsList;
			// An empty "friendly_match_results" array yields an empty list, not null.
			if(!GetData(data, "friendly_match_results", out battleResultsList)) return(false);
			List<FriendlyMatchResultData> resultLIst = new List<FriendlyMatchResultData>();
			foreach(var battleResult in battleResultsList)
			{
				var dicBattleResult = battleResult as IDictionary;
				// A single entry that is not a dictionary fails the whole response and leaves
				// FriendlyMatchResults unchanged.
				if(dicBattleResult == null)
				{
					Debug.LogWarning ("wrong FriendlyMatchResultData");
					return(false);
				}
				
				FriendlyMatchResultData resultData;
				// The entry dictionary itself is converted, with null in place of a field key.
				if(!JsonHelper.FromJson(dicBattleResult, out resultData, null)) return(false);

                // 対戦日時をDateTime型に変換しておく
                resultData.created_at_time = Utility.ToDateTime(resultData.created_at);

				resultLIst.Add(resultData);
				
				Debug.Log (this.GetType ().Name + " FriendlyMatchResults=" + resultData);
			}

            FriendlyMatchResults = resultLIst;


			return(true);
		}
	}
}
