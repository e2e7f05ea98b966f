/*
 * Requests an automatic personal training run for one player and keeps the resulting user and
 * player. The caller sets UserPlayerId and PersonalTrainingScaleAutoId before sending. The
 * response fills User and then UserPlayer. The two ForcedSet methods let other code replace those
 * results directly, with no server reply. Unlike the non-auto save, this message sets no retry
 * flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// user (辞書型)
	/// user_player (辞書型)
	/// </summary>
	public class MessageTrainingSavePersonalTrainingAuto : Message
	{
		public MessageTrainingSavePersonalTrainingAuto(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.TrainingSavePersonalTrainingAuto, callback, callbackError)
		{
		}

		// トレーニング対象の選手のuser_player_id
		public int UserPlayerId { get; set; }
		
		/// <summary>
		/// Sent as personal_training_scale_auto_id next to the player id.
		/// </summary>
		public int PersonalTrainingScaleAutoId { get; set; }
		
		// 既存ユーザー情報
		public UserData User { get; private set; }
		
		// 成長後のプレイヤー情報
		public UserPlayerData UserPlayer { get; private set; }

        /// <summary>
        /// Overwrites UserPlayer without any server response, getting round the private setter; the
        /// value is stored exactly as given, including null.
        /// </summary>
        public void ForcedSetUserPlayer(UserPlayerData data)
        {
            UserPlayer = data;
        }
        /// <summary>
        /// Same as ForcedSetUserPlayer, but for User.
        /// </summary>
        public void ForcedSetUser(UserData data)
        {
            User = data;
        }
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
            data = new Dictionary<string, object>()
            {
                { "user_player_id", UserPlayerId },
                { "personal_training_scale_auto_id", PersonalTrainingScaleAutoId }
            };

            return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);
			
			UserData user;
			// If user is missing, the method returns before UserPlayer is read, so both properties
			// keep their earlier values.
			if(!JsonHelper.FromJson(data, out user, "user")) return(false);
			User = user;
			Debug.Log("MessageTrainingSavePersonalTrainingAuto User=" + User);
			
			UserPlayerData player;
			if(!JsonHelper.FromJson(data, out player, "user_player")) return(false);
			UserPlayer = player;
			Debug.Log("MessageTrainingSavePersonalTrainingAuto UsePlayer=" + UserPlayer);

			return(true);
		}
	}
}
