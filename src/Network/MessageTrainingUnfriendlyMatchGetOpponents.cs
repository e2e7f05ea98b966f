using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// OpponentTeamData
	///   user (辞書型)
	///     name => ユーザ名 (数値型)
	///     level => レベル (数値型)
	///     rank_id => ランクID (数値型)
	///     key_player_id => キープレイヤーID (数値型)
	///     friend_capability => 友人承認機能 (numeric type) 
	///   user_stat (辞書型)
	///     win_cnt => 誰に対しても通算で何回勝ったか (numeric type)
	///     lose_cnt => 誰に対しても通算で何回負けたか (numeric type)
	///   result => 対戦に対する結果（勝ち=1, 負け=0）(数値型)
	///   challenged_at => 対戦時刻(UNIX Time) (日付時刻型)
	/// <summary>
	public sealed class MessageTrainingUnfriendlyMatchGetOpponents : Message
	{
		/// <summary>
		/// Gets unfriendly-match opponents into the same data type the friendly list uses.
		/// </summary>
		public MessageTrainingUnfriendlyMatchGetOpponents(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingUnfriendlyMatchGetOpponents, callback, callbackError)
		{
		}

		// 対戦相手情報
        public List<FriendlyMatchOpponentData> Opponents { get; set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
            List<FriendlyMatchOpponentData> opponents;
            // If opponents is missing or cannot be read, the call fails and Opponents keeps its
            // earlier value.
            if(!GetData<FriendlyMatchOpponentData>(data, "opponents" , out opponents)) return(false);


			// A null list skips the checks and stores null in Opponents.
			if(opponents != null)
			{
                foreach(var opponent in opponents) 
				{
					// Any opponent with a key_player_id of zero fails the whole response, and
					// Opponents is left unset.
					if(opponent.user.key_player_id == 0) return(false);

                    // 対戦日時をDateTime型に変換しておく
					opponent.challenged_at_time = Utility.ToDateTime(opponent.challenged_at);
				}

			}

            Opponents = opponents;

         
			return(true);
		}
	}
}
