/*
 * Drives the player transfer list screen. OnInitialize builds a pooled list wrapper and subscribes
 * to the model's selection, count and transfer events and to the search popup's close event, then
 * asks the player analyzer to communicate. When the analyzer finishes, its callback analyzes the
 * source players, fills the list and marks the view initialized. A tapped row goes into the model
 * as a toggle, and the model's OnSelectPlayer event comes back here to update that row's highlight
 * and the done button. A closed search and a finished transfer both rebuild the list through
 * SetPlayerList, and OnUninitialize removes each subscription that OnInitialize added.
 */
using DataBase;
using Network;
using Popups;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RENLEZA.Transfer
{
	/// <summary>
	/// 「選手移籍」の表示メインビューを定義します。
	/// </summary>
	public sealed class MainView
		: AbstractView
	{
		/// <summary>
		/// Seconds each count label spends animating from its old value to a new one; all four
		/// count handlers below share it.
		/// </summary>
		private const float CountupDuration = 0.2f;

		#region Player List

		/// <summary>
		/// 選手のプール管理を行うオブジェクトを取得します。
		/// </summary>
		private PlayerListPool m_playerList;

		#endregion

		#region GUI

		/// <summary>
		/// This pool is used in two ways: PlayerListPool wraps it to build rows, and
		/// FindPlayerListItem scans its ItemPool directly to find an existing row.
		/// </summary>
		[Tooltip("【必須】選手一覧のプール管理を行うオブジェクトを指定します。"), Header("★ GUI"), SerializeField]
		private CListPoolCreator m_memberList;

		#endregion

		#region Buttons

		[Tooltip("【必須】選手移籍実行ボタンを指定します。"), Header("★ ボタン"), SerializeField]
		private UIButton m_doneButton;

		[Tooltip("【必須】全選択ボタンを指定します。"), SerializeField]
		private UIButton m_selectAllButton;

		[Tooltip("選手検索ボタンを指定します。"), SerializeField]
		private UIButton m_searchButton;

		#endregion

		#region Parameter Labels

		[Tooltip("【必須】全所持選手の中で、移籍対象として選択可能な選手の数を表示するラベルの設定を行います。")]
		[SerializeField, Header("★ パラメータ表示")]
		private ParameterIntLabel m_currentHavingPlayerNumber;

		[Tooltip("【必須】全所持選手の数を表示するラベルの設定を行います。"), SerializeField]
		private ParameterIntLabel m_maxHavingPlayerNumber;

		[Tooltip("【必須】一覧で選択している選手の数を表示するラベルの設定を行います。"), SerializeField]
		private ParameterIntLabel m_selectedPlayerNumber;

		[Tooltip("【必須】選択した選手を移籍させた場合に獲得できるTP数を表示するラベルの設定を行います。"), SerializeField]
		private ParameterIntLabel m_acquireTeamPointNumber;

		#endregion

		/// <summary>
		/// 移籍可能な選手の数が変更された時の処理を行います。
		/// </summary>
		/// <param name="number">移籍可能な選手の数。</param>
		public void OnChangeEnabledPlayerCount(int number)
		{
			// Animates the label toward the new number. The callback writes each intermediate
			// value, so the label visibly counts up or down over CountupDuration instead of
			// jumping.
			m_currentHavingPlayerNumber.SetValueToCountup(number, CountupDuration, (from, to) =>
			{
				m_currentHavingPlayerNumber.Value = to;
			});
		}

		/// <summary>
		/// 全選手の数が変更された時の処理を行います。
		/// </summary>
		/// <param name="number">全選手の数。</param>
		public void OnChangeAllPlayerCount(int number)
		{
			m_maxHavingPlayerNumber.SetValueToCountup(number, CountupDuration, (from, to) =>
			{
				m_maxHavingPlayerNumber.Value = to;
			});
		}
		
		/// <summary>
		/// 選択中の選手の数が変更された時の処理を行います。
		/// </summary>
		/// <param name="number">選択中の選手の数。</param>
		public void OnChangeSelectedPlayerCount(int number)
		{
			m_selectedPlayerNumber.SetValueToCountup(number, CountupDuration, (from, to) =>
			{
				m_selectedPlayerNumber.Value = to;
			});
		}
		
		/// <summary>
		/// 選択中の選手を移籍した時に獲得できるチームポイントが変更された時の処理を行います。
		/// </summary>
		/// <param name="number">獲得できるチームポイント。</param>
		public void OnChangeAcquireTeamPoint(int number)
		{
			m_acquireTeamPointNumber.SetValueToCountup(number, CountupDuration, (from, to) =>
			{
				m_acquireTeamPointNumber.Value = to;
			});
		}

		/// <summary>
		/// 詳細な通信開始時の処理。
		/// </summary>
		private void PlayerAnalyzer_Communicating(UserPlayerStatusAnalyzer sender)
		{
			Debug.Log("PlayerAnalyzer_Communicating");
		}

		/// <summary>
		/// 詳細な通信終了時の処理。
		/// </summary>
		private void PlayerAnalyzer_Communicated(UserPlayerStatusAnalyzer sender)
		{
			Debug.Log("PlayerAnalyzer_Communicated");
			// Analysis and the first list build both use the model's source players, and this runs
			// only after communication has finished.
			var userPlayers = this.Model.SourceUserPlayers;
			sender.Analyze(userPlayers);
			SetPlayerList(userPlayers);
			// The view counts as initialized only here, after the asynchronous reply and the list
			// build, not at the end of OnInitialize.
			HasInitialized = true;

			Debug.Log("<color=gray>選手移籍メイン画面の初期化完了</color>");
		}

		/// <summary>
		/// 初期化処理を定義します。
		/// </summary>
		protected override void OnInitialize()
		{
			// The pool must exist before anything can call SetPlayerList. OnSelectPlayerInList
			// receives the tapped row's index.
			m_playerList = new PlayerListPool(m_memberList, OnSelectPlayerInList);

			//	元データの初期化
			Model.InitializeSourcePlayers();

			// Handlers are attached before CommunicateToGetEntryTeam is called, so events raised
			// while the list is first built reach this view.
			RegisterTransferHandlers();

			Model.OnSelectPlayer += OnSelectPlayer;
			Model.ChangedEnabledPlayerCount += OnChangeEnabledPlayerCount;
			Model.ChangedAllPlayerCount += OnChangeAllPlayerCount;
			Model.ChangedSelectedPlayerCount += OnChangeSelectedPlayerCount;
			Model.ChangedAcquireTeamPoint += OnChangeAcquireTeamPoint;
			Model.Scene.SearchPopup.OnClose += SearchPopupClosed;

			//	詳細な初期化
			var playerAnalyzer = Model.PlayerAnalyzer;
			playerAnalyzer.Communicating += PlayerAnalyzer_Communicating;
			playerAnalyzer.Communicated += PlayerAnalyzer_Communicated;
			// This starts the request; the list is filled later in PlayerAnalyzer_Communicated.
			// The button refreshes below may therefore run before any rows exist.
			playerAnalyzer.CommunicateToGetEntryTeam();

			//	移籍実行ボタンの有効性チェック
			RefreshDoneButton();
			//	全選択ボタンの有効性チェック
			RefreshSelectAllButton();
		}

		/// <summary>
		/// 終了処理を定義します。
		/// </summary>
		protected override void OnUninitialize()
		{
			// Each += in OnInitialize has a matching -= here, so initializing again on the same
			// model does not attach the handlers twice.
			DeregisterTransferHandlers();

			Model.OnSelectPlayer -= OnSelectPlayer;
			Model.ChangedEnabledPlayerCount -= OnChangeEnabledPlayerCount;
			Model.ChangedAllPlayerCount -= OnChangeAllPlayerCount;
			Model.ChangedSelectedPlayerCount -= OnChangeSelectedPlayerCount;
			Model.ChangedAcquireTeamPoint -= OnChangeAcquireTeamPoint;
			Model.Scene.SearchPopup.OnClose -= SearchPopupClosed;

			var playerAnalyzer = Model.PlayerAnalyzer;
			playerAnalyzer.Communicating -= PlayerAnalyzer_Communicating;
			playerAnalyzer.Communicated -= PlayerAnalyzer_Communicated;

			//	選手リストのデータテーブルを削除する
			TeamUtility.DataClear();

			Debug.Log("<color=gray>選手移籍メイン画面の終了</color>");
		}

		/// <summary>
		/// 選手の一覧を初期化します。
		/// </summary>
		/// <param name="userPlayers">設定する選手の一覧</param>
		private void SetPlayerList(IEnumerable<UserPlayerData> userPlayers)
		{
			//	プール管理
			Debug.Log("<color=gray>選手リスト作成</color>\n" + PlayerDataUtility.ToDebugString(userPlayers));

			// Passing false resets the model's selection before the rows are rebuilt, so a rebuild
			// never keeps a selection for a player that may not be in the new list.
			Model.SetSelectAllPlayer(false);
			m_playerList.Destroy();
			// OnSelectPlayerInList resolves a tapped row by index into Model.CurrentUserPlayers,
			// so the sequence passed here needs the same order as that array.
			m_playerList.Create(userPlayers, 0);

			// Counts and both buttons are re-evaluated only after the new rows exist.
			Model.RefreshNumbers();
			RefreshDoneButton();
			RefreshSelectAllButton();
		}

		/// <summary>
		/// 選手が選択された、または非選択になった時の処理を行います。
		/// </summary>
		/// <param name="userPlayer">選択された選手。</param>
		/// <param name="selected">
		/// <c>true</c> 選択されました。
		/// <br />
		/// <c>false</c> 選択が解除されました。
		/// </param>
		private void OnSelectPlayer(UserPlayerData userPlayer, bool selected)
		{
			// The model event carries a player, not a row, so the row is found by user_player_id.
			// A player with no pooled row is skipped, but the buttons are still refreshed.
			var item = FindPlayerListItem(userPlayer.user_player_id);
			if(item != null)
			{
				item.IsSelected = selected;
			}

			RefreshDoneButton();
			RefreshSelectAllButton();
		}

		private PlayerListItem FindPlayerListItem(int userPlayerId)
		{
			// Linear scan of the pooled rows that returns the first row whose player has this id,
			// or null when none matches; rows without a PlayerListItem or a player are passed
			// over.
			foreach(Transform obj in m_memberList.ItemPool)
			{
				var item = obj.GetComponent<PlayerListItem>();
				if(item != null && item.UserPlayer != null && item.UserPlayer.user_player_id == userPlayerId)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// リスト内の選手が選択された時の処理を行います。
		/// </summary>
		/// <param name="playerListIndex">選択された選手。</param>
		private void OnSelectPlayerInList(int playerListIndex)
		{
			// The index must fall within CurrentUserPlayers. Selection toggles: an unselected
			// player becomes selected and a selected one is released. The row highlight changes
			// later, when the model raises OnSelectPlayer.
			UserPlayerData userPlayer = Model.CurrentUserPlayers[playerListIndex];
			var isNotContains = !Model.IsPlayerSelected(userPlayer.user_player_id);
			Model.SetSelectPlayer(userPlayer, isNotContains);
		}

		/// <summary>
		/// 移籍実行ボタンの有効状態を更新します。
		/// </summary>
		private void RefreshDoneButton()
		{
			// Enabled only when at least one player is selected; while there is no model, the
			// button stays disabled.
			m_doneButton.isEnabled = Model != null && 0 < Model.SelectedPlayerCount;
		}

		/// <summary>
		/// 全選択ボタンの有効状態を更新します。
		/// </summary>
		private void RefreshSelectAllButton()
		{
		}

		#region Button

		/// <summary>
		/// 移籍実行ボタンが押された時の処理を行います。
		/// </summary>
		public void OnClickDone()
		{
			//	処理を開始
			Debug.Log("<color=gray>移籍実行</color>");
			// The transfer happens only after confirmation. When it opens, the popup reads the
			// selected players and the team point total from the scene's model.
			Model.Scene.ConfirmPopup.Open();
		}

		/// <summary>
		/// 全選択ボタンが押された時の処理を行います。
		/// </summary>
		public void OnClickSelectAll()
		{
			Debug.Log("<color=gray>全選択</color>");

			// The model decides the direction: true selects every selectable player and false
			// releases them. The rows below are then set to match.
			var isAllSelect = Model.CanSelectAll;
			Model.SetSelectAllPlayer(isAllSelect);

			PlayerListItem item = null;
			foreach(var userPlayer in Model.CurrentUserPlayers)
			{
				// Rows of players the model does not allow to be selected keep their current
				// state.
				if(!Model.CanSelect(userPlayer.user_player_id))
				{
					continue;
				}

				item = FindPlayerListItem(userPlayer.user_player_id);
				if(item != null)
				{
					item.IsSelected = isAllSelect;
				}
				item = null;
			}

			RefreshSelectAllButton();
		}

		/// <summary>
		/// 選手検索ボタンが押された時の処理を行います。
		/// </summary>
		public void OnClickSearch()
		{
			Debug.Log("<color=gray>選手検索</color>");

			// The search popup works on TeamUtility's shared data, so the full source list is
			// handed over before it opens. Its result comes back through SearchPopupClosed.
			TeamUtility.SetAllUserPlayerData(Model.SourceUserPlayers);
			Model.Scene.SearchPopup.Open();
		}

		/// <summary>
		/// 検索ポップアップを閉じた時の処理。
		/// </summary>
		/// <param name="isDecide">
		/// <c>true</c> 決定ボタンで閉じました。
		/// <br />
		/// <c>false</c> キャンセルボタンで閉じました。
		/// </param>
		private void SearchPopupClosed(bool isDecide)
		{
			Debug.Log(string.Format("<color=gray>選手検索が閉じられた（決定？: {0}）</color>", isDecide));

			if(isDecide)
			{
				// The filtered result is copied out of TeamUtility; on cancel, the current list
				// stays unchanged.
				var condUserPlayers = new List<UserPlayerData>(TeamUtility._UserPlayerDataArray);
				Model.ConditionedUserPlayers = condUserPlayers.ToArray();

				//	選手一覧の表示データを再生成
				SetPlayerList(condUserPlayers);
			}
		}

		#endregion

		/// <summary>
		/// Moves each child TweenPosition's start point one panel width to the left and places the
		/// object there, so playing the tweens slides the content in from off-screen.
		/// </summary>
		private void SetupToBeginUIAnimation()
		{
			// With a panel 720 wide, a child at local x 0 starts at x -720.
			Vector3 offset = Vector3.left * Model.Scene.Panel.width;

			var tweens = GetComponentsInChildren<TweenPosition>();
			foreach(TweenPosition tween in tweens)
			{
				tween.from = tween.transform.localPosition + offset;
				tween.transform.localPosition = tween.from;
			}
		}

		public void RunBeginUIAnimation()
		{
			// Plays this object's UIPlayTween forward; if there is none, nothing happens.
			var tweens = GetComponent<UIPlayTween>();
			if(tweens != null)
			{
				tweens.Play(true);
			}
		}

		/// <summary>
		/// 移籍処理で使用するハンドラの登録。
		/// </summary>
		private void RegisterTransferHandlers()
		{
			Model.Transfering += OnTransfering;
			Model.Transfered += OnTransfered;
		}

		/// <summary>
		/// 移籍処理で使用したハンドラの解除。
		/// </summary>
		private void DeregisterTransferHandlers()
		{
			Model.Transfering -= OnTransfering;
			Model.Transfered -= OnTransfered;
		}

		/// <summary>
		/// 通信開始時の処理。
		/// </summary>
		/// <param name="sender">移籍を司るモデル。</param>
		/// <param name="e">イベント引数。</param>
		private void OnTransfering(Model sender, TransferingEventArgs e)
		{
		}

		/// <summary>
		/// 通信完了後の処理。
		/// </summary>
		/// <param name="sender">移籍を司るモデル。</param>
		/// <param name="e">イベント引数。</param>
		private void OnTransfered(Model sender, TransferedEventArgs e)
		{
			// The dialog's single button closes it through Exit.
			var message = DataBase.TextResources.Change("TRANS_FINISH_MESSAGE");
			Debug.Log("<color=gray>" + message + "</color>");

			var dialog = SimpleDialogManager.Instance;
			dialog.PopUp(DialogParam.BUTTON_NUM.ONE, message, () =>
			{
				dialog.Exit();
			}, null);

			//	SEを流す（専用の音なのでジングルに近い）
			SoundManager.Instance.PlaySe("306_get");

			//	選手リストの初期化
			Model.InitializeSourcePlayers();
			// Source players are reloaded after the transfer and the list is rebuilt. Because this
			// goes through SetPlayerList, the selection is reset as well.
			SetPlayerList(Model.CurrentUserPlayers);
		}
	}
}
