/*
 * A transfer-screen list row. setUpListData binds a player, finds the TransferScene if none is
 * set, and alternates the background. Refresh then pulls the selection state, eligibility and
 * status flags from the scene's Model. Clicks on selectable rows pass the row index to the list
 * creator, while other rows only play an error sound.
 */
namespace RENLEZA.Transfer
{
	using System;
	using Attributes = UnityEngine;

	/// <summary>
	/// 選手移籍画面で使用する、選手ごとの表示アイテムです。
	/// </summary>
	public class PlayerListItem : AbstractPlayerListItem
	{
		/// <summary>
		/// The label uses the first flag present in this order; for example, a player flagged both
		/// InTeam and InEntry shows the InEntry text.
		/// </summary>
		private static readonly UserPlayerStatus[] s_userPlayerStatusOrder =
		{
			UserPlayerStatus.InEntry,
			UserPlayerStatus.StarterMember,
			UserPlayerStatus.BenchMember,
			UserPlayerStatus.InTeam,
			UserPlayerStatus.CannotTransfer,
		};
		
		[Attributes.SerializeField]
		[Attributes.Tooltip("選手状態を表示するラベルを指定します。")]
		private UILabel m_playerConditionLabel;
		
		public TransferScene Scene { get; set; }
		public Model Model
		{
			get { return null != Scene ? Scene.Model : null; }
		}

		public UserPlayerStatus Status { get; set; }


		[Attributes.Header("★ UI")]
		private bool m_isSelected;
		/// <summary>
		/// The setter copies the value into the toggle so the checkbox follows the model state.
		/// </summary>
		public bool IsSelected
		{
			get { return m_isSelected; }
			set
			{
				m_isSelected = value;
				if (null != m_toggle)
				{
					m_toggle.value = value;
				}
			}
		}

		[Attributes.Tooltip("選手が移籍できる時に表示するオブジェクトを指定します。")]
		[Attributes.SerializeField]
		private UnityEngine.GameObject m_positiveObject;
		
		[Attributes.Tooltip("選手が移籍できない時に表示するオブジェクトを指定します。")]
		[Attributes.SerializeField]
		private UnityEngine.GameObject m_negativeObject;

		[Attributes.Tooltip("項目の選択状態を表すチェックボックスを指定します。")]
		[Attributes.SerializeField]
		private UIToggle m_toggle;
		
		[Attributes.Tooltip("リスト内のこの項目が使用可能かどうかを指定します。")]
		[Attributes.SerializeField]
		private bool m_canSelect = true;
		/// <summary>
		/// The setter switches the positive and negative objects so exactly one of them is active.
		/// </summary>
		public bool CanSelect
		{
			get { return m_canSelect; }
			set
			{
				m_canSelect = value;
				if (null != m_positiveObject)
				{
					m_positiveObject.SetActive(m_canSelect);
				}
				if (null != m_negativeObject)
				{
					m_negativeObject.SetActive(!m_canSelect);
				}
			}
		}

		#region UI

		/// <summary>
		/// [event]
		/// アイテムがクリックされた時の処理
		/// </summary>
		private void OnClick()
		{
			if (CanSelect)
			{
				m_listCreator.itemClicked(ItemDataIndex);
				SoundManager.Instance.PlaySe("301_button_go");
			}
			else
			{
				SoundManager.Instance.PlaySe("303_error");
			}
		}
		
		#endregion // UI


		#region Initialize / Uninitialize

		/// <summary>
		/// スクリーンモード変更に伴う再初期化処理
		/// </summary>
		protected override void init()
		{
			// Re-syncs the checkbox from IsSelected after the base reinitialisation.
			base.init();
			
			// トグルを設定
			m_toggle.value = IsSelected;
		}

		#endregion // Initialize / Uninitialize

		#region ListBaseObj Method
		
		/// <summary>
		/// 表示するデータをセットします。
		/// </summary>
		/// <param name="in_listOneData">選手一人分の所持選手データ。</param>
		public override void setUpListData(object in_listOneData)
		{
			if (null == in_listOneData)
			{
				throw new System.ArgumentNullException("in_listOneData", "Miss List Object Data is Null!!");
			}
		
			// A null argument throws, but a non-null object of another type returns silently and
			// leaves the row unchanged.
			Network.UserPlayerData userPlayer = in_listOneData as Network.UserPlayerData;
			if (null == userPlayer)
			{
				return;
			}
			
			if (null == Scene)
			{
				// A row with no assigned scene searches for one when it is first filled.
				Scene = UnityEngine.Object.FindObjectOfType<TransferScene>();
			}
			
			// シーケンスの Model を利用して、ユーザー個人のデータを設定
			SetUserPlayer(userPlayer);
			
			SetBackgroundAlternately(itemDataIndex);
			
			Refresh();
		}

		private void Refresh()
		{
			// Nothing is updated until the scene's Model exists, since the scene creates the Model
			// only after the game starts.
			if (null == Model)
			{
				return;
			}


			IsSelected = Model.IsPlayerSelected(UserPlayer.user_player_id);
			CanSelect = Model.CanSelect(UserPlayer.user_player_id);
			
			Status = Model.PlayerAnalyzer.GetStatus(UserPlayer.user_player_id);
			if (null != m_playerConditionLabel)
			{
				// When none of the ordered flags is set, the label is left empty.
				string status = string.Empty;
				foreach (UserPlayerStatus s in s_userPlayerStatusOrder)
				{
					if (Status.HasFlag(s))
					{
						status = DataBase.TextDataManagerBase<DataBase.TextResources>.Change(s.GetTextResourceKey());
						break;
					}
				}
				m_playerConditionLabel.text = status;
			}
		}
		
		#endregion // ListBaseObj Method

		public void OnClickDetail()
		{
			UnityEngine.Debug.Log("<color=gray>選手詳細\n" + this.UserPlayer + "</color>");
			Scene.PlayerDetailController.Open(this.UserPlayer);
		}
	}
}
