/*
 * Sends the outcome of a training friendly match and reads back the experience gained, the updated
 * user and the user's players. The caller fills TransactionId, both scores, MatchPlayers and
 * CheatData before sending. SendContent packs them into one dictionary and turns on automatic
 * retry. CallbackNetworkContent reads exp, user and user_players in that order and stops at the
 * first failure, so earlier results may already be assigned when it returns false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public sealed class MessageTrainingFriendlyMatchSaveMatch : Message
	{
        // トレーニング友好的対戦試合結果保存APIメッセージ
		public MessageTrainingFriendlyMatchSaveMatch(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingFriendlyMatchSaveMatch, callback, callbackError)
		{
		}

        // (トランザクションID  nullの場合は新規登録の要求、値がある場合は再送処理)
        public string TransactionId { get; set; }

        // プレイヤーの得点
        public int UserScore { get; set; }

        // 対戦相手の得点
        public int OpponentScore { get; set; }

        // 試合時使用した選手の情報
        public List<MatchPlayerData> MatchPlayers { get; set; }

        // Cheat用のログ。パフォーマンスに影響を与えないように、ServerTime,Action.Type,DispatchTargetId, Parameterの順で詰めた配列で送る。
        // サーバ側で利用
        public List<System.Object> CheatData { get; set; }

        // 獲得経験値（友人キーパー経験値を含む）
        public int Exp { get; private set; }
        
        // 試合に勝利したプレイヤーの情報
        public UserData User { get; private set; }

        // 試合に使用した選手と選手の状態
        // 現在のユーザのプレイヤー情報 (6人のプレイヤー情報のうち、ピックアッププレイヤーを含む最新5名の情報)
        public List<UserPlayerData> UserPlayers { get; private set; }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			// The body mixes a string, ints and lists, so the dictionary is object-valued; a null
			// TransactionId or CheatData is stored as a null value under its key.
			data = new Dictionary<string, object>();
            data["transaction_id"] = TransactionId; 
            data["user_score"] = UserScore; 
            data["opponent_score"] = OpponentScore; 
            data["cheat_log"] = CheatData; 

            List<object> matchPlayerList = new List<object>();
            // MatchPlayers has to be set before sending. Each entry is converted with
            // JsonHelper.ToJson, and the results keep the list's order.
            foreach(MatchPlayerData matchPlayer in MatchPlayers)
			{
                matchPlayerList.Add(JsonHelper.ToJson(matchPlayer)); 
			}
            data["match_players"] = matchPlayerList; 

            // Automatic retry is enabled for this save request.
            isAutoRetry = true;
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);



			int exp;
            if(!GetData(data, "exp", out exp)) return(false);
            Exp = exp;
            Debug.Log (this.GetType ().Name + " Exp=" + Exp);

            
            UserData user;
            if(!JsonHelper.FromJson(data, out user, "user")) return(false);
            User = user;
            Debug.Log (this.GetType ().Name + " User=" + User);


			List<UserPlayerData> userPlayers;
			// user_players is read by the typed GetData overload straight into
			// List<UserPlayerData>, without the per-element dictionary checks some other messages
			// make.
			if(!GetData(data, "user_players", out userPlayers)) return(false);
            UserPlayers = userPlayers;


            return(true);
		}
	}
}
