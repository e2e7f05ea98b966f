/*
 * Holds the state of a personal training session: the scene, the mini-game and auto modes, the
 * selected player, campaign, transaction id, and the list of multiplier options with the selected
 * index. CreateMultipleInfos fills the list for the active method and DestroyMultipleInfos empties
 * it. ActiveMultipleInfo, which the modes and IsTrainingPointLack read, needs a valid index. The
 * Communicate methods send requests and update the shared GameStateManager data in their
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using DataBase;
using ItemData = Network.ItemData;
using PersonalTrainingCampaignData = Network.PersonalTrainingCampaignData;
using TrainingItem;

namespace Training
{

	[Serializable]
	public class Personal
	{
		private Method m_activeMethod = Method.Unknown;

		private readonly TrainingScene		m_scene;
		private readonly MiniGameTraining	m_miniGame;
		private readonly AutoTraining		m_autoTraining;
		private readonly UserPlayerStatusAnalyzer m_statusAnalyzer;

		private List<MultipleInfo> m_multipleInfos = new List<MultipleInfo>();

		[SerializeField]
		private int m_multipleIndex = -1;

		public Personal(TrainingScene scene)
		{
			Debug.Log("PersonalTraining コンストラクト");
			m_scene			= scene;
			// Both modes get this instance so they can reach the scene, the player and the
			// selected option.
			m_miniGame		= new MiniGameTraining(this);
			m_autoTraining	= new AutoTraining(this);
			m_statusAnalyzer= new UserPlayerStatusAnalyzer();
		}

		public TrainingScene Scene
		{
			get { return m_scene; }
		}

		public MiniGameTraining MiniGame
		{
			get{ return m_miniGame; }
		}

		public AutoTraining Auto
		{
			get { return m_autoTraining; }
		}

		public Method ActiveMethod
		{
			get{ return m_activeMethod; }
			set{ m_activeMethod = value; }
		}

		public UserPlayerStatusAnalyzer StatusAnalyzer
		{
			get { return m_statusAnalyzer; }
		}
	
		public UserPlayerData SelectedPlayer
		{
			get;
			set;
		}

		public bool IsPlayerSelected
		{
			get{ return null != SelectedPlayer; }
		}

		public PersonalTrainingCampaignData Campaign
		{
			get;
			set;
		}

		public string TransactionId
		{
			get;
			set;
		}

		public int MultipleInfoCount
		{
			get { return m_multipleInfos.Count; }
		}

		public int MultipleIndex
		{
			get { return m_multipleIndex; }
			set
			{
				Debug.Log("MultipleIndex: " + m_multipleIndex + " -> " + value);
				m_multipleIndex = value;
			}
		}

		public MultipleInfo ActiveMultipleInfo
		{
			// Indexes the list directly; with index -1 or an empty list, List throws
			// ArgumentOutOfRangeException.
			get{ return m_multipleInfos[MultipleIndex]; }
		}

		public void CreateMultipleInfos()
		{
			var method = this.ActiveMethod;
			IEnumerable<MultipleInfo> infos = null;
			// NormalTraining uses the auto tables. Every other method uses the mini-game tables
			// with the current SelectedId.
			if (method == Method.NormalTraining)
			{
				infos = AutoTraining.GetMultipleInfos();
			}
			else
			{
				infos = MiniGameTraining.GetMultipleInfos(MiniGame.SelectedId);
			}
			// The list is appended to, not replaced, so DestroyMultipleInfos must run before a
			// rebuild or the old options stay.
			m_multipleInfos.AddRange(infos);
			// When nothing was added, the index is left as it was.
			if (0 < m_multipleInfos.Count)
			{
				MultipleIndex = 0;
			}
		}
		public void DestroyMultipleInfos()
		{
			m_multipleInfos.Clear();
			MultipleIndex = -1;
		}

		/// <summary>
		/// 練習コストが足りていない？
		/// </summary>
		/// <returns>足りなければ true</returns>
		/// <remarks>
		/// 足りていれば、当然 false を返す。
		/// </remarks>
		public bool IsTrainingPointLack()
		{
			var user = Singleton<GameStateManager>.Instance.User.Value;
			var needPoint = ActiveMultipleInfo.NeedPoint;
			bool isLack = user.training_point < needPoint;
			// Zero points always counts as a lack, even when the cost is 0.
			if (user.training_point == 0) { isLack = true; }

			if (isLack) Debug.Log("<color=red>練習コストが足りない (必要: " + needPoint + ", 現在: " + user.training_point + "/" + user.max_training_point + ")</color>");

			return isLack;
		}

		public void SetMethod(Method newMethod)
		{
			// Unknown or unlisted methods leave both the method and the SelectedId unchanged.
			switch(newMethod)
			{
			case Method.NormalTraining:
			case Method.FriendlyMatch:
			case Method.RandomMatch:
				ActiveMethod = newMethod;
				// Match and normal methods clear the mini-game selection, while SpecialTraining
				// selects Shoot.
				MiniGame.SelectedId = MiniGameTraining.Id.None;
				break;
			case Method.SpecialTraining:
				ActiveMethod = newMethod;
				MiniGame.SelectedId = MiniGameTraining.Id.Shoot;
				break;
			}
		}

		public delegate void GetPersonalTrainingCallback(MessageTrainingGetPersonalTraining response);

		/// <summary>
		/// 練習データを取得する通信をする
		/// </summary>
		public void CommunicateToGetPersonalTraining(GetPersonalTrainingCallback callback)
		{
			var con = new MessageTrainingGetPersonalTraining
			(
				new Message.CallbackSuccess((Message result) =>
				{
					var message = result as MessageTrainingGetPersonalTraining;
					// The campaign is stored before the caller's callback runs, so the callback
					// can read it.
					Campaign = message.PersonalTrainingCampaign;

					if (callback != null) callback(message);
					
					return true;
				}),
				null
			);
			con.Send();
		}


		public void CommunicateToUseItem(ItemData itemData)
		{
			var message = new MessageUserItemStackRecoverPointByItem
			(
				new Message.CallbackSuccess((Message result) =>
				{
					return CallbackUseItem(result as MessageUserItemStackRecoverPointByItem);
				}),
				new Message.CallbackError(ErrorOnCommunication)
			)
			{
				ItemId = itemData.item_id,
				ExpiresAt = itemData.expires_at,
			};
			message.Send();
			Debug.Log("<color=gray>通信開始 回復アイテム使用</color>");
		}

		private bool CallbackUseItem(MessageUserItemStackRecoverPointByItem message)
		{
			var state = Singleton<GameStateManager>.Instance;

			// The old point value is kept so the popup can show before and after.
			var prevPoint = state.User.Value.training_point;

			// Updates a copy of the stack list and writes it back only when something changed.
			var updatedList = new List<ItemData>(state.UserItemStacks.Value);
			var isChanged = ItemUtility.UpdateToList(message.UserItemStack, updatedList);
			if (isChanged)
			{
				state.UserItemStacks.UpdateData(updatedList);
			}

			state.User.UpdateData(message.User);
			Debug.Log("<color=gray>ユーザーデータを更新した</color>");

			var msg = string.Format(TextDataManagerBase<TextResources>.Change("ITEM_USE_RESULT_MESSAGE"),
														TextDataManagerBase<TextResources>.Change("COMMON_TRAINING_COST"));
			Popups.GeneralPopup.ValueBeforeAfter(msg, prevPoint, state.User.Value.training_point);

			Debug.Log("<color=gray>通信終了 回復アイテム使用</color>");
			return true;
		}

		private bool ErrorOnCommunication(Message message, ErrorType error, StatusCode status)
		{
			Debug.LogWarning("回復通信でえらった (" + error + ", " + status + ")");
			// On ITEM_EXPIRED, closing the dialog removes every stacked item whose nonzero
			// expires_at is earlier than now, and the error counts as handled. Other errors return
			// false.
			if(status == StatusCode.ITEM_EXPIRED)
			{
				SimpleDialogManager.Instance.PopUpUseExpiredItem(()=>
				{
					SimpleDialogManager.Instance.Exit(()=>
					{
						var state = Singleton<GameStateManager>.Instance;
						state.UserItemStacks.Value.RemoveAll((ItemData item)=> 
						{
							if(item.expires_at == 0){ return false;}
							return (DateTime.Now > Utility.ToDateTime(item.expires_at)) ? true : false;
						});
					});
				});
				return true;
			}
			return false;
		}
	}

}
