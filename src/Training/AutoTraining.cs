/*
 * Implements the auto training mode for a Personal. BeginTraining only checks the player level.
 * GetMultipleInfos builds one multiplier option per auto scale row from a single base record.
 * CommunicateAutoTraining sends the save request for the chosen option and reads
 * Personal.SelectedPlayer and Personal.ActiveMultipleInfo, so a player and an option index must be
 * set before it is called.
 */
using System;
using System.Collections.Generic;
using Network;
using TrainingItem;
using DataBase;

namespace Training
{

	[Serializable]
	public class AutoTraining : TrainingContent
	{
		public AutoTraining(Personal personal)
			: base(personal)
		{
			Debug.Log("AutoTraining コンストラクト");
		}

		/// <summary>
		/// オート特訓を開始する
		/// </summary>
		public bool BeginTraining()
		{
			// When the level check fails, training does not start and false is returned; no
			// request is sent here.
			if(!Personal.Scene.CheckPlayerLevel()){ return false; }

			return true;
		}

		public override bool EndTraining()
		{
			// Ending is not handled by this mode; any call throws.
			throw new NotSupportedException();
		}

		public static IEnumerable<MultipleInfo> GetMultipleInfos()
		{
			var result = new List<MultipleInfo>();

			// Only base record 1 is read. Each scale multiplies its cost and exp, so cost 10 with
			// scale 3 gives NeedPoint 30.
			var autoBase = PersonalTrainingAutos.Get(1); // 実質1件固定
			var autoScales = PersonalTrainingScaleAutos.AllData;
			foreach (var autoScale in autoScales)
			{
				result.Add(new MultipleInfo
				{
					Id = autoScale.personal_training_scale_auto_id,
					TrainingCount = autoScale.scale,
					NeedPoint = autoBase.training_point_cost * autoScale.scale,
					AcquireExpMin = autoBase.min_player_exp * autoScale.scale,
					AcquireExpMax = autoBase.max_player_exp * autoScale.scale,
				});
			}
			return result;
		}

		/// <summary>
		/// オートトレーニング通信
		/// </summary>
		public void CommunicateAutoTraining(AutoTraining.AutoTrainingCallback callback = null)
		{
			var con = new MessageTrainingSavePersonalTrainingAuto
			(
				new Message.CallbackSuccess((Message result) =>
				{
					// The result is cast to the save message type before it is passed on; a null
					// callback is skipped and the success handler still returns true.
					if (callback != null) callback(result as MessageTrainingSavePersonalTrainingAuto);
					return true;
				}),
				null
			)
			{
				// Both values are read when the request is built, so ActiveMultipleInfo throws if
				// no option index has been set.
				UserPlayerId				= Personal.SelectedPlayer.user_player_id,
				PersonalTrainingScaleAutoId	= Personal.ActiveMultipleInfo.Id
			};
			con.Send();
		}

		public delegate void AutoTrainingCallback(Network.MessageTrainingSavePersonalTrainingAuto message);
	}

}
