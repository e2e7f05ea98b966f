/*
 * Drives the championship scene: it gathers every view under the UI root, waits for scene loading
 * and game start, then opens the view chosen by the static InitialViewType, and routes the back
 * button through any open popup before the current view. Competition lists, schedules and previous
 * results live on GameStateManager, so the properties here only forward to that shared state.
 * Server requests share one in-flight flag, m_isCommunicating, which most Communicate methods
 * check before sending and clear on success. Failures of list, detail, item and award requests go
 * through CommunicationFailed, which can open the ranking-in-progress popup or the expired-item
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Popups;
using UnityEngine;
using RENLEZA.Championship;
using RENLEZA.Championship.Competitions;
using RENLEZA.Championship.Views;
using Network;

namespace RENLEZA.Championship
{
	public class ChampionshipScene : MonoBehaviour
	{
		[SerializeField]
		private UIRoot m_root;
		[SerializeField]
		private AbstractView[] m_views;
		[SerializeField]
		private PlayOffScene m_sceneState;

		#region 表示状態
		// 最初に表示するビュータイプ
		public static ViewType InitialViewType;
		// 大会から来た場合は大会絞込み番号を設定
		public static int InitialOpenNumber { get; set; }

		// 現在の大会画面状態
		[SerializeField]
		private ViewType m_currentViewType;
		public ViewType CurrentViewType { get { return m_currentViewType; } }

		// 前回の大会画面状態
		private ViewType m_previousViewType;
		public ViewType PreviousViewType
		{
			get
			{
				return m_previousViewType;
			}
		}

		/// <summary>
		/// Index into m_views of the open view. It starts at 0, so before the first ChangeView,
		/// GetCurrentView returns the first view found under the root.
		/// </summary>
		private int m_currentViewIndex;

		// 選んでいる大会
		public static int CompetitionCount { get; set; }
		/// <summary>
		/// Stored on GameStateManager rather than on this component, so anything using that manager
		/// sees the same array.
		/// </summary>
		public Competitions.CompetitionInfo[] Competitions
		{
			get
			{
				return GameStateManager.Instance.ChampionshipCompetitions;
			}
			set
			{
				GameStateManager.Instance.ChampionshipCompetitions = value;
			}
		}
		public Competitions.CompetitionInfo CurrentCompetition
		{
			get
			{
				return GameStateManager.Instance.CurrentCompetition;
			}
			set
			{
				GameStateManager.Instance.CurrentCompetition = value;
			}
		}
		/// <summary>
		/// Set when a detail request fails with CHAMPIONSHIP_DECISION_RANKING, and cleared again by
		/// CallbackGetListSucceeded.
		/// </summary>
		private bool m_isInRankingDecision;

		public bool IsInRankingDecision
		{
			get
			{
				return m_isInRankingDecision;
			}
		}

		internal ChampionshipCurrentScheduleData CurrentSchedule
		{
			get
			{
				return GameStateManager.Instance.CurrentChampionship;
			}
			set
			{
				GameStateManager.Instance.CurrentChampionship = value;
			}
		}
		internal ChampionshipPreviousResultData PreviousResult
		{
			get
			{
				return GameStateManager.Instance.ChampionshipPreviousResult;
			}
			set
			{
				GameStateManager.Instance.ChampionshipPreviousResult = value;
			}
		}

		/// <summary>
		/// Copies the current schedule's phase_schedules into a new array on each read. It returns
		/// null while CurrentSchedule is null.
		/// </summary>
		public ChampionshipPhaseScheduleData[] AllPhaseSchedules
		{
			get
			{
				if (CurrentSchedule == null)
				{
					return null;
				}
				return CurrentSchedule.phase_schedules.ToArray();
			}
		}

		// 大会選択を表示するかどうか
		public bool IsShowCompetitionList
		{
			get
			{
				// The list shows when the debug flag forces it or when more than one competition
				// exists. With CompetitionCount 1 it is false; with 2 it is true.
				return m_forcedShowCompetitionList || (1 < CompetitionCount);
			}
		}
		#endregion
		#region 大会トップ：詳細情報取得
		/// <summary>
		/// Starts true. GotoTopView and the fallback back action set it true again before leaving
		/// the scene.
		/// </summary>
		private static bool s_getDetailOnTopView = true;
		/// <summary>
		/// 開催中の大会情報を取得するか
		/// </summary>
		public static bool GetDetailOnTopView
		{
			get { return s_getDetailOnTopView; }
			set { s_getDetailOnTopView = value; }
		}
		#endregion

		#region シーン準備
		void Awake()
		{
			// Replaces the serialized array with every AbstractView under m_root, inactive ones
			// included, and hides them all before any view is initialized.
			m_views = m_root.GetComponentsInChildren<AbstractView>(true);
			for (var i = 0; i < m_views.Length; ++i)
			{
				m_views[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Coroutine that waits a frame at a time until GameStateManager reports the scene load
		/// finished. It then hooks the grand menu back button and starts the game; the first view
		/// is opened only from the StartGame callback.
		/// </summary>
		IEnumerator Start()
		{
			FadeManager.Instance.FadeOut(0.0f, null);
			while (!GameStateManager.Instance.IsFinishSceneLoad)
			{
				yield return true;
			}
			GrandMenuManager.Instance.BackCallback = OnBack;
			GameStateManager.Instance.StartGame(() =>
			{
				SoundManager.instance.PlayBgm(1);
				StartCoroutine(InternalInitialize());
			});
		}
		#endregion
		#region 遷移：初期表示ビューを表示
		/// <summary>
		/// Sets the statics that this scene reads when it starts (InitialViewType is read by
		/// InternalInitialize), so it opens on CompetitionTop with detail fetching enabled. It then
		/// loads the PlayOff scene.
		/// </summary>
		public static void GotoTopView(int openNumber)
		{
			InitialViewType = ViewType.CompetitionTop;
			InitialOpenNumber = openNumber;
			GetDetailOnTopView = true;
			GameStateManager.Instance.GotoScene(GameScene.PlayOff, true);
		}
		private IEnumerator InternalInitialize()
		{
			yield return null; // 一旦1フレーム待ってから初期化
			ChangeView(InitialViewType);
		}
		/// <summary>
		/// Calls Initialize on the current view and keeps the coroutine running until that view
		/// reports HasInitialized, so initialization may span several frames.
		/// </summary>
		private IEnumerator InitialCurrentView()
		{
			var currentView = GetCurrentView();
			currentView.Initialize();
			while (!currentView.HasInitialized)
			{
				yield return true;
			}
		}
		#endregion
		#region 大会情報
		/// <summary>
		/// Returns the first competition whose OpenNumber matches, with later duplicates ignored.
		/// It logs and returns null when the list is null or empty, or when nothing matches.
		/// </summary>
		public Competitions.CompetitionInfo GetCompetition(int openNumber)
		{
			if (Competitions == null || 0 >= Competitions.Length)
			{
				Debug.LogWarning("<color=yellow>大会情報がひとつも無い</color>");
				return null;
			}
			var compiledCompetitions = Competitions.Where(n => n.OpenNumber == openNumber).ToArray();
			if (0 >= compiledCompetitions.Length)
			{
				Debug.Log("<color=gray>お探しの大会情報はありません（Open Number : " + openNumber + "）</color>");
				return null;
			}
			return compiledCompetitions[0];
		}

		/// <summary>
		/// 大会を選ぶ
		/// </summary>
		/// <param name="openNumber">選びたい大会の回</param>
		/// <returns>大会を選べたかどうか</returns>
		public bool SelectCompetition(int openNumber)
		{
			Debug.Log("<color=gray>大会: " + openNumber + "</color>");
			var competition = GetCompetition(openNumber);
			if (competition == null)
			{
				return false;
			}
			// Only a found competition replaces CurrentCompetition; on a miss the previous
			// selection stays.
			CurrentCompetition = competition;
			return true;
		}
		#endregion

		#region 表示ビュー：遷移
		/// <summary>
		/// 指定した表示を開く
		/// </summary>
		/// <param name="index">表示ビューのインデックス</param>
		public void ChangeView(int index)
		{
			// The outgoing view is uninitialized before the index moves. On the very first call
			// this is the view at index 0.
			var currentView = GetCurrentView();
			if (currentView != null)
			{
				currentView.Uninitialize();
			}
			SetupViewIndex(index);
			// Initialization runs as a coroutine, so ChangeView returns before the new view is
			// ready.
			StartCoroutine(InitialCurrentView());
		}
		/// <summary>
		/// 指定した表示を開く
		/// </summary>
		/// <param name="viewType">表示ビュー名</param>
		public void ChangeView(ViewType viewType)
		{
			// The enum value is used directly as the array index, so ViewType values must match
			// the order in which Awake collected the views under m_root.
			ChangeView((int)viewType);
		}

		/// <summary>
		/// 現在のインデックスを変更する
		/// </summary>
		/// <param name="index">変更したいインデックス</param>
		private void SetupViewIndex(int index)
		{
			m_currentViewIndex = index;
		}

		/// <summary>
		/// 現在の表示を取得する
		/// </summary>
		/// <returns>現在の表示</returns>
		public AbstractView GetCurrentView()
		{
			// An index outside m_views throws IndexOutOfRangeException here.
			return m_views[m_currentViewIndex];
		}
		#endregion

		#region マーキー
		[Header("---------------Marquee---------------")]
		[SerializeField]
		private TextScroll m_marquee;

		public void SetMarquee(ChampionshipCurrentScheduleData schedule)
		{
			m_marquee.SetMarquee(schedule);
		}

		public bool MarqueeVisible
		{
			get
			{
				// Reports the marquee object's own active flag, not whether it is active in the
				// hierarchy.
				return m_marquee.gameObject.activeSelf;
			}
			set
			{
				m_marquee.gameObject.SetActive(value);
			}
		}
		#endregion

		#region グランドメニュー
		/// <summary>
		/// 戻る時の処理
		/// </summary>
		private void OnBack()
		{
			Debug.Log("<color=gray>グランドメニューの戻る処理</color>");
			// Checked in a fixed order: the not-open notice, then the ranking-in-progress popup,
			// then the entry popup. The current view gets the back press only when none of them is
			// open.
			if (m_notOpen.IsOpened)
			{
				m_notOpen.Back();
			}
			else if (m_rankingDecisionPopup.IsOpened)
			{
				m_rankingDecisionPopup.Back();
			}
			else if (m_entriedPopup.IsOpened)
			{
				m_entriedPopup.Back();
			}
			else
			{
				var backProcessed = GetCurrentView().OnBack();
				// 特に何もなかった。
				if (!backProcessed)
				{
					// Re-enables GetDetailOnTopView before leaving for the Top scene.
					GetDetailOnTopView = true;
					GameStateManager.Instance.GotoScene(GameScene.Top);
				}
			}
		}
		#endregion

		#region フェードアウトして遷移
		/// <summary>
		/// Changes to the Top scene only in the fade's completion callback. The parameterless
		/// overload uses 0.5 seconds, which lets it serve as a RankingDecisionPopupCallback.
		/// </summary>
		public void GotoTopSceneAfterFadingOut(float duration)
		{
			FadeManager.Instance.FadeOut(duration, () => 
			{
				GameStateManager.Instance.GotoScene(GameScene.Top);
			});
		}
		public void GotoTopSceneAfterFadingOut()
		{
			GotoTopSceneAfterFadingOut(0.5f);
		}
		#endregion

		#region デバッグ
		[Header("---------- デバッグ用 ----------")]
		[SerializeField]
		private bool m_forcedShowCompetitionList = false; // 大会選択リストを強制表示する
		#endregion
		#region 通信関連
		/// <summary>
		/// Each response callback returns a bool, which the Communicate methods return as the
		/// result of the message's success handler.
		/// </summary>
		public delegate bool GetListCallback(MessageChampionshipGetList response);
		public delegate bool GetDetailCallback(MessageChampionshipGetDetail response);
		public delegate bool GetStatsRankingCallback(MessageChampionshipGetStatsRanking respone);
		public delegate bool GetAwardCallback(MessageChampionshipGetAward response);
		public delegate bool UseItemCallback(MessageUserItemStackRecoverPointByItem response);

		[Header("--------------- サーバー通信 ---------------")]
		private bool m_isCommunicating = false;
		#endregion
		#region 未開催表示
		public void ShowNotOpenPopup()
		{
			m_notOpen.PopUp();
		}

		[Header("---------------未開催表示---------------")]
		[SerializeField]
		ChampionshipNotOpen m_notOpen;
		#endregion
		#region ランキング集計中表示
		public delegate void RankingDecisionPopupCallback();
		/// <summary>
		/// Held until the popup is tapped, then called once and cleared.
		/// </summary>
		RankingDecisionPopupCallback m_rankingDecisionCallback;

		/// <summary>
		/// ランキング集計中ポップアップを開く
		/// </summary>
		/// <param name="onTapCallback">タップ時のコールバック</param>
		/// <returns>開こうとしたかどうか（開かれているときはfalse）</returns>
		public bool OpenRankingDecisionPopup(RankingDecisionPopupCallback onTapCallback)
		{
			// Refuses a second open while the popup is showing, so the stored callback is not
			// replaced during display.
			if (m_rankingDecisionPopup.IsOpened)
			{
				Debug.Log("ランキング集計中ポップアップはすでに開かれています。 Ranking-Decision Popup already opens.");
				return false;
			}
			m_rankingDecisionCallback = onTapCallback;
			m_rankingDecisionPopup.Tapped += OnTappedRankingDecisionPopup;
			m_rankingDecisionPopup.Navigator.CurrentPose = 2;
			m_rankingDecisionPopup.Setup();
			// Returns the popup's own Open result.
			return m_rankingDecisionPopup.Open();
		}
		private void OnOpenedRankingDecisionPopup(BlackWindowPopup popup)
		{
		}
		private void OnTappedRankingDecisionPopup(RankingDecisionPopup popup)
		{
			if (m_rankingDecisionCallback != null)
			{
				m_rankingDecisionCallback();
			}
			m_rankingDecisionCallback = null;
		}


		[Header("---------------ランキング集計中ポップアップ---------------")]
		[SerializeField]
		RankingDecisionPopup m_rankingDecisionPopup;
		#endregion
		#region エントリー完了表示
		/// <summary>
		/// エントリー完了ポップアップを開く
		/// </summary>
		/// <param name="announce">アナウンス</param>
		/// <param name="onTap">タップしたときの処理タイプ</param>
		/// <param name="callback">終了時のコールバック</param>
		/// <returns>開こうとしたかどうか（開かれているときはfalse）</returns>
		public bool OpenEntriedPopup(EntriedPopup.Announce announce, EntriedPopup.TapProcess onTap, System.Action callback)
		{
			// The public overload never passes award items.
			return OpenEntriedPopup(announce, onTap, null, callback);
		}
		private bool OpenEntriedPopup(EntriedPopup.Announce announce, EntriedPopup.TapProcess onTap, AwardItem[] awards, System.Action callback)
		{
			if (m_entriedPopup.IsOpened)
			{
				Debug.Log("エントリー完了ポップアップはすでに開かれています。 Entry Popup already opens.");
				return false;
			}
			m_entryCallback = callback;
			m_entriedPopup.OnTap = onTap;
			m_entriedPopup.AwardItems = awards;
			m_entriedPopup.Opened += OnOpenedEntriedPopup;
			// With TapProcess.Close the callback waits for the popup to close; any other
			// TapProcess fires it on tap.
			if (onTap == EntriedPopup.TapProcess.Close)
			{
				m_entriedPopup.Closed += OnClosedEntriedPopup;
			}
			else
			{
				m_entriedPopup.Tapped += OnTappedEntriedPopup;
			}
			m_entriedPopup.Setup(announce);
			return m_entriedPopup.Open();
		}
		private void OnTappedEntriedPopup(EntriedPopup popup)
		{
			// Removes itself, so the handler added by the next open is the only one.
			popup.Tapped -= OnTappedEntriedPopup;
			if (m_entryCallback != null)
			{
				m_entryCallback();
			}
			m_entryCallback = null;
		}
		private void OnOpenedEntriedPopup(BlackWindowPopup popup)
		{
		}
		private void OnClosedEntriedPopup(BlackWindowPopup popup)
		{
			// Removes both handlers added by OpenEntriedPopup, then runs the stored callback once.
			popup.Opened -= OnOpenedEntriedPopup;
			popup.Closed -= OnClosedEntriedPopup;
			if (m_entryCallback != null)
			{
				m_entryCallback();
			}
			m_entryCallback = null;
		}

		[Header("---------------エントリー完了ポップアップ---------------")]
		[SerializeField]
		EntriedPopup m_entriedPopup;
		/// <summary>
		/// Callback for the current entry popup; it is cleared after it runs.
		/// </summary>
		System.Action m_entryCallback;
		#endregion
		#region 参加条件
		/// <summary>
		/// 大会の参加条件を満たしているか
		/// </summary>
		/// <param name="info">大会情報</param>
		/// <returns>条件を満たしているかどうか</returns>
		public bool IsFollowingInRules(Competitions.CompetitionInfo info)
		{
			// Team level is checked first. A failure here opens the failure popup and returns
			// before the rarity rule is looked at.
			if (info.TeamLevelLimitedRule != null)
			{
				var levelRule = info.TeamLevelLimitedRule;
				var user = GameStateManager.Instance.User.Value;
				if (!levelRule.ConformsLevel(user.level))
				{
					Debug.LogWarning("<color=yellow>チームレベルが条件に合っていない\n" + levelRule + "</color>");
					// Failure popups close on tap with no callback, so callers only need to stop
					// when this method returns false.
					OpenEntriedPopup(EntriedPopup.Announce.Failed, EntriedPopup.TapProcess.Close, null);
					return false;
				}
			}
			if (info.RarityLimitedRule != null)
			{
				var rarityRule = info.RarityLimitedRule;
				var players = GameStateManager.Instance.UserPlayers.Value;
				// Counts owned players whose rarity falls in the inclusive range. For example,
				// with Min 2 and Max 4, players of rarity 1, 2, 3, 4, 4 and 5 give a count of 4.
				var count = 0;
				var range = info.RarityLimitRange;
				for (var i = 0; i < players.Count; ++i)
				{
					var rarity = DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(players[i].rarity_id);
					if (range.Min <= rarity.rarity && rarity.rarity <= range.Max)
					{
						count++;
					}
				}
				// At least 5 players are needed, so the count of 4 above fails.
				if (count < 5)
				{
					Debug.LogWarning("<color=yellow>指定レアリティ内の選手が5人居ない\n" + rarityRule + "</color>");
					OpenEntriedPopup(EntriedPopup.Announce.FailedPlayersNotEnough, EntriedPopup.TapProcess.Close, null);
					return false;
				}
			}
			return true;
		}
		#endregion
		#region チーム編集
		public void OnTeamEditButton()
		{
			// Sets the statics so that when this scene next starts it reopens CompetitionTop for
			// the same competition. Team editing gets the range's maximum as its rarity limit.
			// CurrentCompetition must be set or this throws.
			InitialViewType = ViewType.CompetitionTop;
			InitialOpenNumber = CurrentCompetition.OpenNumber;
			TeamUtility.RarityLimit = CurrentCompetition.RarityLimitRange.Max;
			TeamUtility.IsBeforeChampionshipEntry = true;
			FadeManager.Instance.FadeOut(0.5f, () =>
			{
				GameStateManager.Instance.GotoScene(GameScene.Team);
			});
		}
		#endregion

		#region 通信
		public bool IsCommunicating
		{
			get
			{
				return m_isCommunicating;
			}
		}
		private void BeginCommunicating(Message message)
		{
			// Sets the shared flag that makes the guarded Communicate methods refuse new requests.
			m_isCommunicating = true;
			Debug.Log("<color=gray>通信開始: " + message.Command + "</color>");
		}
		private void EndCommunicating(Message message, bool succeeded)
		{
			// The flag is cleared only when succeeded is true; the log is written either way.
			if (succeeded)
			{
				m_isCommunicating = false;
			}
			Debug.Log("<color=gray>通信完了: " + message.Command + "</color>");
		}

		/// <summary>
		/// Shared failure handler that returns true only for the two statuses it handles: ranking
		/// decision on detail requests and expired items on item use. Every other case returns
		/// false and leaves m_isCommunicating unchanged.
		/// </summary>
		private bool CommunicationFailed(Message message, ErrorType error, StatusCode status)
		{
			Debug.Log("Failed.");
			switch (message.Command)
			{
				case Command.ChampionshipGetList:
					break;
				case Command.ChampionshipGetDetail:
					if (status == StatusCode.CHAMPIONSHIP_DECISION_RANKING)
					{
						// ランキング集計中だった
						OpenRankingDecisionPopup(GotoTopSceneAfterFadingOut);
						// The popup's tap fades back to the Top scene. The loading overlay shown
						// for the request is taken down here, with mIgnoreDestroy cleared first.
						LoadingManager.mIgnoreDestroy = false;
						LoadingManager.Instance.DestroyObj();
						m_isInRankingDecision = true;
						return true;
					}
					break;
				case Command.UserItemStackRecoverPointByItem:
					if (status == StatusCode.ITEM_EXPIRED)
					{
						// 期限切れアイテム使ってた
						SimpleDialogManager.Instance.PopUpUseExpiredItem(() =>
						{
							SimpleDialogManager.Instance.Exit(() =>
							{
								// After the dialog exits, drops every stack whose nonzero
								// expires_at is earlier than the local clock. Stacks with an
								// expires_at of 0 are kept.
								GameStateManager.Instance.UserItemStacks.Value.RemoveAll(item =>
								{
									if (item.expires_at != 0)
									{
										return System.DateTime.Now > Utility.ToDateTime(item.expires_at);
									}
									return false;
								});
							});
						});
						// This is the only failure branch that clears the in-flight flag.
						m_isCommunicating = false;
						return true;
					}
					break;
			}
			return false;
		}
		#endregion
		#region 大会情報リスト
		/// <summary>
		/// 大会情報リストを取得する
		/// </summary>
		/// <param name="callback">返答があったときの処理</param>
		/// <returns>取得を開始したかどうか</returns>
		public bool CommunicateToGetList(GetListCallback callback)
		{
			// Only one guarded request runs at a time: this returns false without sending while
			// another is in flight.
			if (m_isCommunicating)
			{
				return false;
			}

			var message = new MessageChampionshipGetList(result =>
			{
				var get = result as MessageChampionshipGetList;
				var processed = true;
				if (callback != null)
				{
					processed = callback(get);
				}
				// Ends after the callback, so the callback still sees IsCommunicating as true.
				EndCommunicating(result, true);
				return processed;
			}, (result, error, status) =>
			{
				return CommunicationFailed(result, error, status);
			});
			// Shows the loading overlay and sets mIgnoreDestroy before sending; the
			// ranking-decision failure path resets it.
			LoadingManager.Instance.LoadingDraw();
			LoadingManager.mIgnoreDestroy = true;
			message.Send();
			BeginCommunicating(message);
			return true;
		}
		/// <summary>
		/// Ready-made GetListCallback that keeps every championship except finished ones whose
		/// user_result has no games played or a rank of 0. For example, win 0 lose 0 is skipped,
		/// win 3 lose 1 rank 0 is skipped, and rank 7 is kept. A finished entry with a null
		/// user_result is kept.
		/// </summary>
		public bool CallbackGetListSucceeded(MessageChampionshipGetList response)
		{
			var competitions = new List<CompetitionInfo>(response.Championships.Length);
			for (int i = 0; i < response.Championships.Length; i++)
			{
				var c = response.Championships[i];
				if (c.entry_status == EntryStatus.Finished && c.user_result != null)
				{
					if (0 >= c.user_result.win + c.user_result.lose || c.user_result.rank == 0) 
					{
						continue;
					}
				}
				competitions.Add(new Competitions.CompetitionInfo(c));
			}
			Competitions = competitions.ToArray();
			// CompetitionCount drives IsShowCompetitionList.
			CompetitionCount = Competitions.Length;
			m_isInRankingDecision = false;
			return true;
		}
		#endregion
		#region 大会情報詳細
		/// <summary>
		/// 大会情報詳細を取得する
		/// </summary>
		/// <param name="openNumber">大会情報ナンバー</param>
		/// <param name="callback">返答があったときの処理</param>
		/// <returns>取得を開始したかどうか</returns>
		public bool CommunicateToGetDetail(int openNumber, GetDetailCallback callback = null)
		{
			if (m_isCommunicating)
			{
				return false;
			}

			var message = new MessageChampionshipGetDetail(result =>
			{
				var get = result as MessageChampionshipGetDetail;
				// If the list lacks the competition, a new CompetitionInfo is built from the
				// response alone; otherwise the existing entry is updated in place.
				var competition = GetCompetition(get.OpenNumber);
				if (competition == null)
				{
					Debug.LogWarning("<color=gray>大会情報がないので仮作成</color>");
					competition = new CompetitionInfo(get.CurrentSchedule, get.PreviousResult);
				}
				else
				{
					competition.Set(get.CurrentSchedule);
					competition.Set(get.PreviousResult);
				}
				Debug.Log("<color=gray>大会情報: " + competition + "</color>");
				// The competition, schedule and previous result are written to GameStateManager
				// before the callback runs, so the callback can read them through this scene's
				// properties.
				CurrentCompetition = competition;
				CurrentSchedule = get.CurrentSchedule;
				PreviousResult = get.PreviousResult;
				Debug.Log("<color=gray>Current Schedule: " + CurrentSchedule
					+ "\nPrevious Result: " + PreviousResult + "</color>");
				if (CurrentSchedule != null)
				{
					var currentPhase = GameStateManager.Instance.CurrentPhase;
					// The user result from GameStateManager's current phase is copied only when
					// the phase carries one.
					if (currentPhase.user_result != null)
					{
						GameStateManager.Instance.UserResult = currentPhase.user_result;
					}
				}
				SetMarquee(get.CurrentSchedule);
				var processed = true;
				if (callback != null)
				{
					processed = callback(get);
				}
				EndCommunicating(result, true);
				return processed;
			}, (result, error, status) =>
			{
				return CommunicationFailed(result, error, status);
			});
			LoadingManager.Instance.LoadingDraw();
			LoadingManager.mIgnoreDestroy = true;
			message.OpenNumber = openNumber;
			message.Send();
			BeginCommunicating(message);
			return true;
		}
		#endregion
		#region アイテム回復
		/// <summary>
		/// アイテムで回復
		/// </summary>
		/// <param name="itemData">アイテムデータ</param>
		/// <param name="callback">コールバック</param>
		/// <returns>通信を開始したかどうか</returns>
		public bool CommunicateToUseItem(ItemData itemData, UseItemCallback callback)
		{
			// Guarded like the list request, but shows no loading overlay.
			if (m_isCommunicating)
			{
				return false;
			}
			var message = new MessageUserItemStackRecoverPointByItem(result =>
			{
				var processed = true;
				var use = result as MessageUserItemStackRecoverPointByItem;
				if (callback != null)
				{
					processed = callback(use);
				}
				// Passes processed as succeeded, so a callback that returns false leaves
				// m_isCommunicating set and later guarded requests refused.
				EndCommunicating(result, processed);
				return processed;
			}, (result, error, status) =>
			{
				return CommunicationFailed(result, error, status);
			});
			// Both the item id and its expiry are sent; an ITEM_EXPIRED reply is handled by
			// CommunicationFailed.
			message.ItemId = itemData.item_id;
			message.ExpiresAt = itemData.expires_at;
			message.Send();
			BeginCommunicating(message);
			return true;
		}
		#endregion
        #region 集計情報
        /// <summary>
        /// ランキング情報を取得する
        /// </summary>
        /// <param name="scheduleId">フェーズスケジュールID</param>
        /// <param name="succeededCallback">返答があったときの処理</param>
        /// <returns>取得を開始したかどうか</returns>
        public bool CommunicateToGetStatsRanking(int scheduleId, GetStatsRankingCallback succeededCallback, Message.CallbackError failedCallback = null)
        {
            // Sends without checking m_isCommunicating, yet still sets it. Failures go to
            // failedCallback instead of CommunicationFailed and return false when none is given.
            var message = new MessageChampionshipGetStatsRanking((result) =>
            {
                var get = result as MessageChampionshipGetStatsRanking;
                var processed = true;
                if (succeededCallback != null)
                {
                    processed = succeededCallback(get);
                }
                // Receives the cast response, and succeeded is always true here.
                EndCommunicating(get, true);
                return processed;
            }, (result, error, status) =>
			{
				var processed = false;
				if (failedCallback != null)
				{
					processed = failedCallback(result, error, status);
				}
				return processed;
			});
			message.ChampionshipScheduleId = scheduleId;
			message.Send();
			BeginCommunicating(message);
			return true;
		}
		#endregion
		#region 報酬受け取り
		/// <summary>
		/// 報酬を受け取る
		/// </summary>
		/// <param name="scheduleId">フェーズスケジュールID</param>
		/// <param name="callback">返答があったときの処理</param>
		public void CommunicateToGetAward(int scheduleId, GetAwardCallback callback)
		{
			// Neither checks nor sets m_isCommunicating and shows no loading overlay; failures use
			// the shared CommunicationFailed handler.
			var message = new MessageChampionshipGetAward((result) =>
			{
				var processed = true;
				if (callback != null)
				{
					processed = callback(result as MessageChampionshipGetAward);
				}
				return processed;
			}, (result, error, status) =>
			{
				return CommunicationFailed(result, error, status);
			});
			message.ChampionshipScheduleId = scheduleId;
			message.Send();
		}
		#endregion

	}
}
