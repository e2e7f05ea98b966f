using Network;
using Popups;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace RENLEZA.Transfer
{
	/// <summary>
	/// 移籍実行の確認ポップアップを定義します。
	/// </summary>
	[RequireComponent(typeof(UIPlayTween), typeof(CTPlaySound))]
	public class ConfirmPopup
		: PopupBase
	{
		#region ★ UI

		[Tooltip(""), Header("Confirm Popup"), SerializeField]
		private TransferScene m_scene;

		[Tooltip(""), SerializeField]
		private UILabel m_messageLabel;

		[Tooltip(""), SerializeField]
		private GameObject m_highRarityObject;

		[Tooltip(""), SerializeField]
		private CListPoolCreator m_playerList;

		#endregion

		#region ★ その他

		public CTPlaySound CancelSound
		{
			get { return GetComponent<CTPlaySound>(); }
		}

		#endregion

		/// <summary>
		/// 初期化処理を行います。
		/// </summary>
		protected sealed override void Awake()
		{
			base.Awake();

			// Matches the unsubscribe in OnDestroy. InternalClosed hides the popup and clears the
			// list after the close animation.
			OnClose += InternalClosed;

			InitializeTween();
		}

		/// <summary>
		/// 終了処理を行います。
		/// </summary>
		private void OnDestroy()
		{
			ReleaseTween();

			OnClose -= InternalClosed;
		}

		/// <summary>
		/// クリックされた時の処理。
		/// </summary>
		private void OnClick()
		{
			//	トゥイーンが初期化されていない場合は何もしない
			if(!IsTweenInitialized)
			{
				return;
			}

			//	トゥイーン再生中は何もしない
			if(IsTweenRunning)
			{
				return;
			}

			//	キャンセル
			Cancel();

			//	キャンセル音を再生
			CancelSound.Play();
		}

		/// <summary>
		/// ポップアップを開きます。
		/// </summary>
		/// <returns><c>false</c> ポップアップは開き済みのため、開く処理を実行しませんでした。<br /><c>true</c> ポップアップを開きました。</returns>
		public override bool Open()
		{
			if(IsOpened)
			{
				return false;
			}

			//	ポップアップを可視化
			SetVisible(true);

			//	画面サイズに応じた最適化
			FitToScreenSize();

			// The list is rebuilt on every open from the model's current selection, and
			// InternalClosed kills it when the popup closes.
			var userPlayers = m_scene.Model.GetSelectedPlayers();
			Debug.Log("userPlayers: "+userPlayers.Length);
			m_playerList.initTableView(new System.Collections.ArrayList(userPlayers), null, 0);

			//	高レアリティの選手が含まれているかどうかをチェック
			if(null != m_highRarityObject)
			{
				var highRarityItems = PlayerDataUtility.ExtractPlayers(userPlayers
					, n => n.IsHighRarity()
					);
				// The warning object shows only if at least one selected player passes
				// IsHighRarity.
				m_highRarityObject.SetActive(0 < highRarityItems.Count<UserPlayerData>());
			}

			m_messageLabel.text = string.Format(DataBase.TextResources.Change("DELIVERYBOX_SALE_CHACK"), m_scene.Model.AcquireTeamPoint);

			//	演出開始
			PlayTween(false);

			return true;
		}

		/// <summary>
		/// ポップアップを閉じます。
		/// </summary>
		/// <returns><c>false</c> ポップアップは閉じ済みのため、閉じる処理を実行しませんでした。<br /><c>true</c> ポップアップを閉じました。</returns>
		public override bool Close()
		{
			if(!IsOpened)
			{
				return false;
			}

			//	演出開始
			PlayTween(true);

			return true;
		}

		/// <summary>
		/// ポップアップの決定の処理を定義します。
		/// </summary>
		/// <returns><c>false</c> 決定処理行いませんでした。<br /><c>true</c> 決定処理を行いました。</returns>
		protected override bool Decide()
		{
			// The answer is recorded before Close so the close handlers receive the right result.
			m_isPositiveAnswer = true;
			return Close();
		}

		/// <summary>
		/// ポップアップのキャンセルの処理を定義します。
		/// </summary>
		/// <returns><c>false</c> キャンセル処理行いませんでした。<br /><c>true</c> キャンセル処理を行いました。</returns>
		protected override bool Cancel()
		{
			m_isPositiveAnswer = false;
			return Close();
		}

		/// <summary>
		/// ポジティブ回答が選択された時の処理。
		/// </summary>
		public void OnPositive()
		{
			Decide();
		}

		/// <summary>
		/// ネガティブ回答が選択された時の処理。
		/// </summary>
		public void OnNegative()
		{
			Cancel();
		}

		/// <summary>
		/// ポップアップを閉じ終えた時の処理。
		/// </summary>
		/// <param name="isPositive">
		/// <c>true</c>
		/// このポップアップでポジティブな結果になりました。
		/// <br />
		/// <c>false</c>
		/// このポップアップでネガティブな結果になりました。
		/// </param>
		private void InternalClosed(bool isPositive)
		{
			//	ポップアップを不可視化
			SetVisible(false);

			m_playerList.kill(false);
		}
	}
}
