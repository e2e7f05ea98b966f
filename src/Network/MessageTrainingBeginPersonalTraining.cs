/*
 * Starts a personal training session for one user player, with a chosen training and scale, and
 * returns the updated user and a transaction id. The three ids are sent as integers. user and
 * transaction_id are both required, are read in that order, and each is logged when received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageTrainingBeginPersonalTraining : Message
	{
		public MessageTrainingBeginPersonalTraining(Network.Message.CallbackSuccess callback, Network.Message.CallbackError callbackError = null)
		: base(Network.Command.TrainingBeginPersonalTraining, callback, callbackError)
		{
		}

		// Input
		public int PersonalTrainingId { get; set; }
		public int UserPlayerId { get; set; }
		public int PersonalTrainingScaleId { get; set; }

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
			// An object-valued map holds the three integer parameters.
			data = new Dictionary<string, object>();

			//値をセットします
			data["personal_training_id"] = this.PersonalTrainingId;
			data["user_player_id"] = this.UserPlayerId;
			data["personal_training_scale_id"] = this.PersonalTrainingScaleId;

			return true;
		}
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

            // If user is missing, the callback fails before transaction_id is read, and
            // TransactionId stays unset.
            success = JsonHelper.FromJson(data, out UserData user, "user");
			if (!success) return false;
			this.User = user;
Debug.Log("MessageTrainingBeginPersonalTraining User=" + this.User);

            string transaction_id;
            success = Message.GetData(data, "transaction_id", out transaction_id);
			if (!success) return false;
			this.TransactionId = transaction_id;
Debug.Log("MessageTrainingBeginPersonalTraining TransactionId=" +this.TransactionId);

			return true;
		}
	}
}
