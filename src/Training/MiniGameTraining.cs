/*
 * Implements the mini-game training mode. BeginTraining checks the player (after the tutorial),
 * sends the begin request and stores the returned transaction id on Personal.
 * CommunicateEndTraining later sends that id with Score, so begin must finish before end is sent.
 * The static helpers read the training, scale and score-exp master tables to build multiplier
 * options, exp ranges and the top score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using Network;
using TrainingItem;
using System.Linq;

namespace Training
{
	[Serializable]
	public class MiniGameTraining : TrainingContent
	{
		public enum Id
		{
			None = 0,
			Shoot = 1,
			Max = 2
		}

		private Id m_selectedId;

		public MiniGameTraining(Personal personal)
			: base(personal)
		{
			Debug.Log("MiniGameTraining コンストラクト");
		}

		public Id SelectedId
		{
			get{ return m_selectedId; }
			set
			{
				m_selectedId = value;
			}
		}

		public int Score
		{
			get;
			set;
		}

		public bool IsInterrupted
		{
			get;
			set;
		}

		/// <summary>
		/// ミニゲーム特訓を開始する
		/// </summary>
		public bool BeginTraining(BeginTrainingCallback callback)
		{
			// Level and point checks are skipped until the tutorial is finished.
			if (Singleton<GameStateManager>.Instance.IsFinishTutorial)
			{
				if(!Personal.Scene.CheckPlayerLevel()){ return false; }
				if(!Personal.Scene.CheckTrainingPoint()){ return false; }
			}
			// The response handler updates the user data and stores the TransactionId before it
			// calls the caller's callback.
			CommunicateBeginTraining(delegate(MessageTrainingBeginPersonalTraining message)
			{
				var state = Singleton<GameStateManager>.Instance;
				state.User.UpdateData(message.User);
				Debug.Log("<color=gray>ユーザーデータを更新した</color>");

				Personal.TransactionId = message.TransactionId;
				Debug.Log("<color=gray>ミニゲーム トランザクションID: '" + message.TransactionId + "'</color>");

				if (null != callback) callback(message);
			});
			// true means only that the request was sent; the response arrives later through the
			// callback.
			return true;
		}

		public override bool EndTraining()
		{
			throw new NotSupportedException();
		}

		public static IEnumerable<MultipleInfo> GetMultipleInfos(Id minigameId)
		{
			var result = new List<MultipleInfo>();

			var trainingBase = PersonalTrainings.Get((int)minigameId);
			// The exp range spans the score-exp rows for this mini-game. Each scale multiplies it,
			// so a range of 5~20 with scale 3 gives 15 to 60.
			var scoreRange = GetExpRange(minigameId);
			var trainingScales = PersonalTrainingScales.AllData;
			foreach (var trainingScale in trainingScales)
			{
				// Scale rows that belong to other trainings are skipped.
				if (trainingScale.personal_training_id != trainingBase.personal_training_id)
				{
					continue;
				}

				result.Add(new MultipleInfo
				{
					Id = trainingScale.personal_training_scale_id,
					TrainingCount = trainingScale.scale,
					NeedPoint = trainingBase.training_point_cost * trainingScale.scale,
					AcquireExpMin = scoreRange.Min * trainingScale.scale,
					AcquireExpMax = scoreRange.Max * trainingScale.scale,
				});
			}
			return result;
		}

		public static int GetMaximumScoreOf(Id minigameId)
		{
			var trainingBase = PersonalTrainings.Get((int)minigameId);
			// -1 is returned when the record is missing or max_num is negative.
			if (trainingBase == null) { return -1; }
			if (trainingBase.max_num < 0) { return -1; }
			// With score_type_excellent 100 and max_num 10, the result is 1000.
			var result = trainingBase.score_type_excellent * trainingBase.max_num;

			Debug.Log("とりうる最大スコア: " + result);

			return result;
		}

		public static PersonalTrainingScoreExpData[] GetScoreExpDatasByPersonalTrainingId(Id minigameId)
		{
			var datas = PersonalTrainingScoreExps.AllData.Where(n => n.personal_training_id == (int)minigameId);
			// No matching rows gives null, not an empty array.
			if (datas.Count() <= 0) { return null; }
			return datas.ToArray();
		}

		public static ValueRange<int> GetExpRange(Id minigameId)
		{
			var datas = GetScoreExpDatasByPersonalTrainingId(minigameId);
			// Without data the default range is returned, with Min 0 and Max 0.
			if (datas == null) { return default(ValueRange<int>); }

			// Starting min at int.MaxValue and max at 0 lets the loop narrow both; exps 5, 12 and
			// 20 give 5 ~ 20.
			var min = int.MaxValue;
			var max = 0;
			foreach (var data in datas)
			{
				Debug.Log("<color=blue>" + data + "</color>");
				if (data.player_exp < min) { min = data.player_exp; }
				if (max < data.player_exp) { max = data.player_exp; }
			}
			return new ValueRange<int>
			{
				Min = min,
				Max = max,
			};
		}

		/// <summary>
		/// ミニゲーム特訓開始の通信をする
		/// </summary>
		/// <param name="callback"></param>
		public void CommunicateBeginTraining(BeginTrainingCallback callback)
		{
			var con = new MessageTrainingBeginPersonalTraining
			(
				new Message.CallbackSuccess((Message resultMessage) =>
				{
					if (callback != null) callback(resultMessage as MessageTrainingBeginPersonalTraining);
					return true;
				}),
				null
			)
			{
				// The selected mini-game id is sent as the personal training id.
				PersonalTrainingId		 = (int)SelectedId,
				UserPlayerId			 = Personal.SelectedPlayer.user_player_id,
				PersonalTrainingScaleId  = Personal.ActiveMultipleInfo.Id,
			};
			con.Send();
		}

		public delegate void BeginTrainingCallback(MessageTrainingBeginPersonalTraining resultMessage);

		/// <summary>
		/// ミニゲーム特訓終了の通信をする
		/// </summary>
		/// <param name="callback"></param>
		public void CommunicateEndTraining(MiniGameTraining.EndTrainingCallback callback)
		{
			var con = new MessageTrainingSavePersonalTraining
			(
				new Message.CallbackSuccess((Message resultMessage) =>
				{
					return CallbackEndTraining(resultMessage as MessageTrainingSavePersonalTraining, callback);
				}),
				new Message.CallbackError((Message result, ErrorType error, StatusCode status) =>
				{
					// Only connection errors bring up the retry dialog and count as handled. Any
					// other error returns false.
					if (error == ErrorType.Connect)
					{
						RetrySaveTraining(result);
						return true;
					}
					return false;
				})
			)
			{
				TransactionId = Personal.TransactionId,
				Score = this.Score,
			};
			con.Send();
		}

		private bool CallbackEndTraining(MessageTrainingSavePersonalTraining message, MiniGameTraining.EndTrainingCallback callback)
		{
			if (callback != null) callback(message);

			return true;
		}

		public delegate void EndTrainingCallback(Network.MessageTrainingSavePersonalTraining resultMessage);

		/// <summary>
		/// Shows a two-button dialog. One button resends the same message through SendDelay, and
		/// the other closes the dialog and returns to login.
		/// </summary>
		private void RetrySaveTraining(Message message)
		{
			SimpleDialogManager.Instance.PopUp(
				DialogParam.BUTTON_NUM.TWO,
				DataBase.TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_ERROR_RETRY"),
				() => 
				{
					SimpleDialogManager.Instance.Exit();

					Debug.Log("retry send commnd=" + message.Command);
					message.SendDelay();
				},
				() => 
				{
					SimpleDialogManager.Instance.Exit();

					Singleton<GameStateManager>.Instance.GotoLogin();
				});
			// The right button's label is changed to the retry text after the popup is opened.
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, DataBase.TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_RETRY"));
		}
	}

}
