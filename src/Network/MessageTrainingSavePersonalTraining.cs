/*
 * Saves a personal training score under a transaction id and reads back the updated user and the
 * trained player. SendContent sends transaction_id and score with automatic retry enabled.
 * CallbackNetworkContent reads user and then user_player, returning false as soon as either is
 * missing.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
    /// ユーザー情報の更新
    /// user (辞書型)
    /// user_player (辞書型)
	/// <summary>
	public class MessageTrainingSavePersonalTraining : Message
	{
		public MessageTrainingSavePersonalTraining(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingSavePersonalTraining, callback, callbackError)
		{
		}

        // サーバで採番されたトランザクションID
        public string TransactionId { get; set; }
        // 経験値(合計値)
        public int Score { get; set; }

		// 既存ユーザー情報
        public UserData User { get; private set; }

		// ユーザープレイヤー
		public UserPlayerData UserPlayer { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);

			// The dictionary is object-valued so a string id and an int score can share it; a null
			// TransactionId goes out as a null value.
			data = new Dictionary<string, object>()
			{
                { "transaction_id", TransactionId },
                { "score", Score }
			};


			// Automatic retry is enabled for this save request.
			isAutoRetry = true;

			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

            UserData user_data;
            if(!JsonHelper.FromJson(data, out user_data, "user")) return(false);
            User = user_data;
            Debug.Log("MessageTrainingSavePersonalTraining User=" + User);
		
            
			UserPlayerData u_player;
			// User is already assigned when this read runs, so a false result here can leave User
			// updated and UserPlayer unchanged.
			if(!JsonHelper.FromJson(data, out u_player, "user_player")) return(false);
			UserPlayer = u_player;
			Debug.Log("MessageTrainingSavePersonalTraining UsePlayer=" + UserPlayer);

            return(true);
		}
	}
}
