/*
 * Holds the transfer screen's state: the source and filtered player lists, a selection dictionary
 * keyed by user player id, and counters for owned, maximum and selected players and expected team
 * points. Each counter setter invokes its Changed event only when the value really changes.
 * SetSelectPlayer checks eligibility through the status analyzer and updates the counters step by
 * step, while RefreshNumbers recomputes them from the dictionary. CommunicateToTransfer sends a
 * sell message and raises Transfering. On success, the callback removes the sold players from the
 * game state, from the filtered list and from the dictionary, refreshes user data and raises
 * Transfered.
 */
namespace RENLEZA.Transfer
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Debug = UnityEngine.Debug;
	using TextDataManager = DataBase.TextDataManager;

	[System.Serializable]
	public class Model
	{
		/// <summary>
		/// Supplies the status flags that CanSelect tests; it is created once in the constructor.
		/// </summary>
		private UserPlayerStatusAnalyzer m_analyzer;
		private readonly TransferScene m_scene;


		public delegate void TransferingDelegate(Model sender, TransferingEventArgs e);
		public event TransferingDelegate Transfering;
		public delegate void TransferedDelegate(Model sender, TransferedEventArgs e);
		public event TransferedDelegate Transfered;


		/// <summary>
		/// TransferScene builds the model inside Initialize_Internal. SourceUserPlayers stays null
		/// until InitializeSourcePlayers is called.
		/// </summary>
		public Model(TransferScene transferScene)
		{
			Debug.Log("<color=gray>Transfer Model コンストラクト</color>");
			m_scene = transferScene;
			PlayerAnalyzer = new UserPlayerStatusAnalyzer();
		}

		
		#region Properties

		public TransferScene Scene
		{
			get { return m_scene; }
		}

		/// <summary>
		/// 変化させる前の選手データリスト。
		/// </summary>
		/// <remarks>
		/// 初期化時にセットされる。
		/// 上書きする場合は検索結果をセットする時などに限る。
		/// </remarks>
		public Network.UserPlayerData[] SourceUserPlayers { get; private set; }

		/// <summary>
		/// 状態調整後の選手データリスト。
		/// </summary>
		/// <remarks>
		/// 未使用時は null 。
		/// </remarks>
		public Network.UserPlayerData[] ConditionedUserPlayers { get; set; }

		/// <summary>
		/// 現在の選手データリスト
		/// </summary>
		public Network.UserPlayerData[] CurrentUserPlayers
		{
			// The filtered list wins whenever it is non-null, so setting ConditionedUserPlayers
			// back to null returns every reader to the source list.
			get { return ConditionedUserPlayers != null ? ConditionedUserPlayers : SourceUserPlayers; }
		}

		private Dictionary<int, bool> m_userSelectedStatus;
		public Dictionary<int, bool> UserSelectedStatus
		{
			get
			{
				// The dictionary is created on first access, so callers never see null. It can
				// hold false entries as well as true ones, because IsPlayerSelected adds entries
				// for ids it has not seen.
				if (null == m_userSelectedStatus)
				{
					m_userSelectedStatus = new Dictionary<int, bool>();
				}
				return m_userSelectedStatus;
			}
		}

		public UserPlayerStatusAnalyzer PlayerAnalyzer
		{
			get { return m_analyzer; }
			private set { m_analyzer = value; }
		}

		public int CannotSelectPlayerCount
		{
			get
			{
				// The count is recomputed on every read by running CanSelect over the current
				// list, and it is 0 while that list is null.
				int count = 0;
				if (null != CurrentUserPlayers)
				{
					foreach (Network.UserPlayerData userPlayerData in CurrentUserPlayers)
					{
						if (!CanSelect(userPlayerData))
						{
							++count;
						}
					}
				}
				return count;
			}
		}

		private int m_posessionPlayerCount;
		public int PosessionPlayerCount
		{
			get { return m_posessionPlayerCount; }
			set
			{
				// This equality guard, repeated in each counter setter, keeps repeated assignments
				// of the same value from raising events.
				if (m_posessionPlayerCount == value)
				{
					return;
				}
				m_posessionPlayerCount = value;
				Debug.Log("<color=gray>所持選手数: " + m_posessionPlayerCount + "</color>");
				ChangedEnabledPlayerCount(value);
			}
		}

		/// <summary>
		/// 選択済みの選手数を含んだ、選択可能な選手数。
		/// </summary>
		public int EnabledPlayerCount
		{
			// Example: 50 owned players with 8 blocked by team or entry status gives 42, a total
			// that still includes players already selected.
			get { return PosessionPlayerCount - CannotSelectPlayerCount; }
		}

		/// <summary>
		/// 全選択できるかどうか。
		/// </summary>
		public bool CanSelectAll
		{
			// Example: with 42 enabled, 40 selected gives true and 42 selected gives false.
			get { return SelectedPlayerCount < EnabledPlayerCount; }
		}


		private int m_allPlayerCount;
		/// <summary>
		/// 現在所持できる選手の数。
		/// </summary>
		public int AllPlayerCount
		{
			get { return m_allPlayerCount; }
			set
			{
				if (m_allPlayerCount == value)
				{
					return;
				}
				m_allPlayerCount = value;
				Debug.Log("<color=gray>全選手数: " + m_allPlayerCount + "</color>");
				ChangedAllPlayerCount(value);
			}
		}

		private int m_selectedPlayerCount;
		/// <summary>
		/// 選択した選手の数。
		/// </summary>
		public int SelectedPlayerCount
		{
			get { return m_selectedPlayerCount; }
			set
			{
				if (m_selectedPlayerCount == value)
				{
					return;
				}
				m_selectedPlayerCount = value;
				Debug.Log("<color=gray>選択選手数: " + m_selectedPlayerCount + "</color>");
				ChangedSelectedPlayerCount(value);
			}
		}
		
		private int m_acquireTeamPoint;
		/// <summary>
		/// 予定獲得チームポイントの合計。
		/// </summary>
		public int AcquireTeamPoint
		{
			get { return m_acquireTeamPoint; }
			set
			{
				if (m_acquireTeamPoint == value)
				{
					return;
				}
				m_acquireTeamPoint = value;
				Debug.Log("<color=gray>合計獲得TP: " + m_acquireTeamPoint + "</color>");
				ChangedAcquireTeamPoint(value);
			}
		}

		/// <summary>
		/// [event]
		/// 所持(取得)可能な選手数が変化した時に送るイベント。
		/// </summary>
		public event Action<int> ChangedEnabledPlayerCount;

		/// <summary>
		/// [event]
		/// 所持可能数が変化した時に送るイベント。
		/// </summary>
		public event Action<int> ChangedAllPlayerCount;

		/// <summary>
		/// [event]
		/// 選択数が変化した時に送るイベント。
		/// </summary>
		public event Action<int> ChangedSelectedPlayerCount;

		/// <summary>
		/// [event]
		/// 取得予定チームポイントが変化した時に送るイベント。
		/// </summary>
		public event Action<int> ChangedAcquireTeamPoint;

		/// <summary>
		/// [event]
		/// 選手を選択した時に送るイベント。
		/// </summary>
		public event Action<Network.UserPlayerData, bool> OnSelectPlayer;

		#endregion // Properties

		#region Refresher

		/// <summary>
		/// 数値を更新します。
		/// </summary>
		public void RefreshNumbers()
		{
			// All counters are rebuilt from game state and the dictionary, which realigns them
			// with any incremental changes made by SetSelectPlayer.
			Debug.Log("<color=gray>Transfer.RefreshNumbers()</color>");
			
			GameStateManager gsm = Singleton<GameStateManager>.Instance;
			PosessionPlayerCount = gsm.UserPlayers.Value.Count;
			AllPlayerCount = gsm.User.Value.MaxPlayerCnt;

			Network.UserPlayerData[] result = null;
			int cntSelected = 0;
			int sumTeamPoint = 0;
			// Every true entry raises the selected count, but only an id found exactly once in the
			// current list adds its price; a player hidden by the filter is counted without adding
			// points.
			foreach (int userPlayerId in UserSelectedStatus.Keys)
			{
				if (UserSelectedStatus[userPlayerId])
				{
					++cntSelected;
					result = PlayerDataUtility.ExtractPlayers(CurrentUserPlayers, n => (n.user_player_id == userPlayerId)).ToArray();
					if (result.Length == 1)
					{
						sumTeamPoint += result[0].CalculateTransferPrice();
					}
					result = null;
				}
			}
			
			SelectedPlayerCount = cntSelected;
			AcquireTeamPoint = sumTeamPoint;
		}
		
		#endregion // Refresher

		#region Player list manager

		/// <summary>
		/// 全選手を並べ替えて、元の選手データリストにコピーします。
		/// </summary>
		public void InitializeSourcePlayers()
		{
			Debug.Log("<color=gray>元の選手データリストを初期化 </color>");
			
			IEnumerable<Network.UserPlayerData> userPlayers = Singleton<GameStateManager>.Instance.UserPlayers.Value;
			// The sorted sequence becomes the source list; ConditionedUserPlayers is left as it
			// was.
			userPlayers = userPlayers.SortAsDefault(true);
			
			// 一時リストを元の選手データリストにセットする
			SourceUserPlayers = userPlayers.ToArray();
			
			Debug.Log(userPlayers.ToDebugString());
		}

		/// <summary>
		/// 指定の選手の選択状態を設定します。
		/// </summary>
		/// <returns>選手データを操作できたかどうか。</returns>
		/// <param name="userPlayer">ユーザー選手データ。</param>
		/// <param name="selected">状態。</param>
		public bool SetSelectPlayer(Network.UserPlayerData userPlayer, bool selected)
		{
			// An ineligible player returns false with nothing changed. A request for the state the
			// player is already in returns true without events, and a missing entry counts as
			// unselected.
			int userPlayerId = userPlayer.user_player_id;

			// 選手状態調整
			if (!CanSelect(userPlayer))
			{
				return false;
			}
			
			// 選択状態辞書
			bool current = false;
			if (UserSelectedStatus.ContainsKey(userPlayerId))
			{
				current = UserSelectedStatus[userPlayerId];
			}
			
			if (current == selected)
			{
				return true;
			}

			// The counters change through their setters, so each step raises
			// ChangedSelectedPlayerCount and ChangedAcquireTeamPoint.
			UserSelectedStatus[userPlayerId] = selected;
			
			// カウント
			if (selected)
			{
				++SelectedPlayerCount;
			}
			else
			{
				--SelectedPlayerCount;
			}
			
			// 獲得TP
			int addition = userPlayer.CalculateTransferPrice();
			if (selected)
			{
				AcquireTeamPoint += addition;
			}
			else
			{
				AcquireTeamPoint -= addition;
			}
			
			// イベント
			OnSelectPlayer(userPlayer, selected);
			return true;
		}

		/// <summary>
		/// 指定の選手（リスト表示用なので、基本リストに表示されているはず）が選択されているかどうかを返します。
		/// </summary>
		/// <returns><c>true</c> もし選択されているなら; それ以外なら <c>false</c>。</returns>
		/// <param name="userPlayerId">ユーザー選手ＩＤ。</param>
		public bool IsPlayerSelected(int userPlayerId)
		{
			// A read for an unknown id stores a false entry, so the dictionary grows as list rows
			// query it; RefreshNumbers and CommunicateToTransfer skip such entries because they
			// test the value.
			if (!UserSelectedStatus.ContainsKey(userPlayerId))
			{
				UserSelectedStatus[userPlayerId] = false;
			}
			return UserSelectedStatus[userPlayerId];
		}

		public void SetSelectAllPlayer(bool selected)
		{
			// Each player goes through SetSelectPlayer, so ineligible ones are skipped quietly and
			// no limit from CanSelectAll is applied.
			foreach (Network.UserPlayerData userPlayer in CurrentUserPlayers)
			{
				this.SetSelectPlayer(userPlayer, selected);
			}
		}

		public Network.UserPlayerData[] GetSelectedPlayers()
		{
			List<Network.UserPlayerData> result = new List<Network.UserPlayerData>();

			// Only the current list is walked, and null entries and players
			// PlayerDataUtility.CanTransfer rejects are skipped. The result can therefore be
			// shorter than SelectedPlayerCount.
			foreach (Network.UserPlayerData userPlayer in CurrentUserPlayers)
			{
				if (null == userPlayer)
				{
					continue;
				}
				if (!PlayerDataUtility.CanTransfer(userPlayer))
				{
					continue;
				}

				if (IsPlayerSelected(userPlayer.user_player_id))
				{
					result.Add(userPlayer);
				}
			}

			return result.ToArray();
		}

		#endregion // Player list manager

		#region Judgement

		/// <summary>
		/// 指定の選手が選択できるかどうかを返します。
		/// </summary>
		/// <returns><c>true</c> もし選択できるなら; それ以外なら <c>false</c>。</returns>
		/// <param name="userPlayerId">ユーザー選手ＩＤ。</param>
		public bool CanSelect(int userPlayerId)
		{
			// Any one of the five flags is enough to block selection.
			UserPlayerStatus status = PlayerAnalyzer.GetStatus(userPlayerId);
			return
				!status.HasFlag(UserPlayerStatus.InTeam)
				&& !status.HasFlag(UserPlayerStatus.StarterMember)
				&& !status.HasFlag(UserPlayerStatus.BenchMember)
				&& !status.HasFlag(UserPlayerStatus.InEntry)
				&& !status.HasFlag(UserPlayerStatus.CannotTransfer);
		}

		/// <summary>
		/// 指定の選手が選択できるかどうかを返します。
		/// </summary>
		/// <returns><c>true</c> もし選択できるなら; それ以外なら <c>false</c>。</returns>
		/// <param name="userPlayer">ユーザー選手データ。</param>
		public bool CanSelect(Network.UserPlayerData userPlayer)
		{
			return CanSelect(userPlayer.user_player_id);
		}

		#endregion // Judgement
		
		#region Event

		protected virtual void OnTransfering(TransferingEventArgs e)
		{
			// A null check covers the case of no subscribers, unlike the property change events,
			// which are invoked directly.
			if (null != Transfering)
			{
				Transfering(this, e);
			}
		}
		
		protected virtual void OnTransfered(TransferedEventArgs e)
		{
			if (null != Transfered)
			{
				Transfered(this, e);
			}
		}

		#endregion // Event

		#region Communication

		/// <summary>
		/// Set to true after the sell message is sent; only the success callback sets it back to
		/// false.
		/// </summary>
		public bool IsTransfering { get; private set; }
		
		/// <summary>
		/// 指定の選手ＩＤリストを移籍するよう、サーバーと通信します。
		/// </summary>
		/// <param name="userPlayerIds">ユーザー選手ＩＤリスト。</param>
		public void CommunicateToTransfer(IEnumerable<int> userPlayerIds)
		{
			// The ids are copied into the message's list, and the same sequence is enumerated
			// again for the Transfering event args.
			new Network.MessagePlayerSell(
				(resultMessage) => CallbackTransfer(resultMessage as Network.MessagePlayerSell),
				ErrorOnCommunication
			)
			{
				UserPlayerIds = new List<int>(userPlayerIds)
			}.Send();
			
			IsTransfering = true;
			OnTransfering(new TransferingEventArgs(userPlayerIds));
		}

		/// <summary>
		/// Selected の状態になっている選手ＩＤを検出し、移籍するよう、サーバーと通信します。
		/// </summary>
		public void CommunicateToTransfer()
		{
			// SelectedPlayerCount only sizes the list. The ids come from every true dictionary
			// entry, including players the current filter hides.
			List<int> userPlayerIds = new List<int>(SelectedPlayerCount);
			foreach (KeyValuePair<int, bool> kvp in UserSelectedStatus)
			{
				if (kvp.Value)
				{
					userPlayerIds.Add(kvp.Key);
				}
			}
			// With no selection, the method logs and returns without sending a message or raising
			// any event.
			if (userPlayerIds.Count <= 0)
			{
				Debug.Log("<color=yellow>移籍しようとしましたが、選手がひとりも選ばれていません</color>");
				return;
			}
			CommunicateToTransfer(userPlayerIds);
		}

		private bool CallbackTransfer(Network.MessagePlayerSell message)
		{
			// When the server returns no players, the list updates are skipped, but user data is
			// still refreshed and Transfered is still raised.
			if (null != message.UserPlayers && 0 < message.UserPlayers.Count)
			{
				// The edits are made on copies of the game state list and the filtered list, and
				// both are written back after the loop.
				List<Network.UserPlayerData> players = new List<Network.UserPlayerData>(Singleton<GameStateManager>.Instance.UserPlayers.Value);
				
				List<Network.UserPlayerData> conditionedplayers = (null != ConditionedUserPlayers)
					? new List<Network.UserPlayerData>(ConditionedUserPlayers)
					: null;
				
				for (int cnt = 0; cnt < message.UserPlayers.Count; ++cnt)
				{
					Network.UserPlayerData userPlayer = message.UserPlayers[cnt];

					// 手持ちの選手データから削除
					Network.UserPlayerData copy = PlayerDataUtility.GetUserPlayerData(players, userPlayer.user_player_id);
					// A sold id missing from the owned list only logs a warning, and the loop goes
					// on with the next player.
					if (null == copy)
					{
						Debug.LogWarning("<color=yellow>手持ちリストにユーザー選手データが無い（userPlayerId: " + userPlayer.user_player_id + "）</color>");
					}
					else
					{
						players.Remove(copy);
						Debug.Log("<color=gray>手持ちリストから削除:\n" + copy + "</color>");
					}


					
					// 検索後の選手リストから削除
					if (null != conditionedplayers)
					{
						Network.UserPlayerData copied = PlayerDataUtility.GetUserPlayerData(conditionedplayers, userPlayer.user_player_id);
						if (null == copied)
						{
							Debug.LogWarning("<color=yellow>検索後リストにユーザー選手データが無い（userPlayerId: " + userPlayer.user_player_id + "）</color>");
						}
						else
						{
							conditionedplayers.Remove(copied);
							Debug.Log("<color=gray>検索後リストから削除:\n" + copied + "</color>");
						}
					}
					
					// 選択状態辞書はゲームから退場した選手を削除
					if (UserSelectedStatus.ContainsKey(userPlayer.user_player_id))
					{
						UserSelectedStatus.Remove(userPlayer.user_player_id);
					}
				}
				
				// 手持ちの選手データ（Singleton<GameStateManager>.Instance.UserPlayers にある）を更新
				Singleton<GameStateManager>.Instance.UserPlayers.UpdateData(players);

				// 検索後の選手リストを更新
				if (null != conditionedplayers)
				{
					ConditionedUserPlayers = conditionedplayers.ToArray();
				}
			}

			// シーケンス内のユーザーデータを最新にする
			Singleton<GameStateManager>.Instance.User.UpdateData(message.User);

			IsTransfering = false;
			// The event carries the players and team point the server returned, not the locally
			// computed AcquireTeamPoint.
			OnTransfered(new TransferedEventArgs(message.UserPlayers, message.TeamPoint));
			return true;
		}
		
		private bool ErrorOnCommunication(Network.Message message, Network.ErrorType errorType, Network.StatusCode statusCode)
		{
			string errorMsg = string.Empty;
			// Only PLAYER_NOT_FOR_SALE is handled here, by showing a one-button dialog and
			// returning true; every other status code returns false.
			switch (statusCode)
			{
			case Network.StatusCode.PLAYER_NOT_FOR_SALE:
				errorMsg = DataBase.TextDataManager.Change("DELIVERYBOX_NOT_SALE");
				break;
			default:
				return false;
			}
			
			if (!string.IsNullOrEmpty(errorMsg))
			{
				SimpleDialogManager dialog = SimpleDialogManager.Instance;
				dialog.PopUp(DialogParam.BUTTON_NUM.ONE, errorMsg, () => { dialog.Exit(); }, null);
			}
			
			return true;
		}
		#endregion // Communication
	}
}
