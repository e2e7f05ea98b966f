/*
 * Drives the play-off championship screen. On entry it shows a loading overlay, parks the side
 * panels off screen, finishes a match the user is returning from, and fetches the competition list
 * and then its detail. It then either leaves for the results production scene, shows the match
 * result view, or builds the top view. Tab, entry and match-start buttons share the m_isOnButton
 * latch, which blocks more input until a popup, network callback or tween clears it. Network
 * replies arrive through the callback methods, which update the GameStateManager singleton, open
 * the shared entry popup and set m_Show, the screen state that OnBack dispatches on.
 */
using DataBase;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using Popups;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InitPlayOffScene is the public coroutine that fills the screen. NextCallBackResult starts it
/// again after the result view is left, with flags set so the list and detail are fetched anew.
/// </summary>
public class PlayOffScene : MonoBehaviour
{
    /// <summary>
    /// Found in the parent hierarchy on first access and cached. Every communication call, and the
    /// current competition, schedule and previous result, go through this scene object.
    /// </summary>
    private RENLEZA.Championship.ChampionshipScene m_scene; public RENLEZA.Championship.ChampionshipScene Scene { get { if (m_scene == null) { m_scene = GetComponentInParent<RENLEZA.Championship.ChampionshipScene>(); } return m_scene; } }
    /// <summary>
    /// Found in the parents on first access and cached, in the same way as Scene.
    /// </summary>
    private RENLEZA.Championship.Views.CompetitionTop m_view; public RENLEZA.Championship.Views.CompetitionTop View { get { if (m_view == null) { m_view = GetComponentInParent<RENLEZA.Championship.Views.CompetitionTop>(); } return m_view; } }

    /// <summary>
    /// When true, NotOpenOrNotEntryCheck refuses the ranking and schedule tabs even for a user who
    /// has entered.
    /// </summary>
    [SerializeField]
    private bool m_isOpenCheck;

    /// <summary>
    /// Backing field for the current screen state. It is serialized so it can be seen in the
    /// inspector.
    /// </summary>
    [SerializeField]
    [Header("---プレイオフシーンデータ---")]
    private ShowType m_showType;

    /// <summary>
    /// Screen shown before the last tab press. NotOpenOrNotEntryCheck copies it back into m_Show
    /// when it refuses a switch.
    /// </summary>
    [SerializeField]
    [Header("---プレイオフシーンデータ---")]
    private ShowType m_OldShow;

    /// <summary>
    /// Every change is logged in gray to the console; the public Show property wraps this one.
    /// </summary>
    public ShowType m_Show
    {
        get { return m_showType; }
        set { m_showType = value; Debug.Log("<color=gray>m_Show: " + value + "</color>"); }
    }

    // 初回限定で大会データを取得するかどうか。
    [SerializeField]
    private bool m_getListOnInitialize;

    /// <summary>
    /// Its view width sets how far off screen the side panels and right-hand components are placed.
    /// </summary>
    [SerializeField]
    [Header("---------------UIRoot---------------")]
    private UIPanel m_MainUiRoot;

    [SerializeField]
    [Header("---------------All---------------")]
    private GameObject m_TopAll;

    /// <summary>
    /// Slide-in tween for the left panel. InitPlayOffScene resets its start to one view width to
    /// the left.
    /// </summary>
    public TweenPosition LeftSet { get { return m_LeftSet; } }
    [SerializeField]
    private TweenPosition m_LeftSet;
    /// <summary>
    /// Slide-in tween for the right panel. OnBack ignores back presses while this tween component
    /// is enabled.
    /// </summary>
    public TweenPosition RightSet { get { return m_RightSet; } }

    [SerializeField]
    private TweenPosition m_RightSet;

    /// <summary>
    /// Reactivated together with m_TopAll when the result view is left.
    /// </summary>
    [SerializeField]
    private GameObject m_ModelSet;

    /// <summary>
    /// Root of the match information view. It is activated after an opponent is fetched and hidden
    /// when backing out of the Match state.
    /// </summary>
    [SerializeField]
    private GameObject m_MatchAll;

    [SerializeField]
    [Header("---------------Top---------------")]
    private PlayOffTopInfo m_TopInfo;

    [Header("---------------Match---------------")]
    [SerializeField]
    private PlayOffMatchInfo m_MatchInfo;

    [Header("---------------Ranking---------------")]
    [SerializeField]
    private RankingManager m_Ranking;

    [SerializeField]
    [Header("---------------Reward---------------")]
    private ChampionshipRankReward m_RankReward;

    [SerializeField]
    private ChampionshipFinalPhaseReward m_FinalPhaseReward;

    [Header("---------------PhaseSchedule---------------")]
    [SerializeField]
    private PhaseSchedule m_PhaseSchedule;

    [Header("---------------Result---------------")]
    [SerializeField]
    private ResultView m_ResultView;
    /// <summary>
    /// Gates IsMatchResult. NextCallBackResult and a back press on Top clear it so a
    /// re-initialisation does not reopen the result view; InitPlayOffScene sets it true again at
    /// its end.
    /// </summary>
    private bool m_showResultView = true;

    [SerializeField]
    [Header("---------------Category---------------")]
    private CategoryInfo m_CategoryInfo;

    [SerializeField]
    [Header("---------------見出し---------------")]
    private UILabel m_Title;

    [SerializeField]
    private UILabel m_DayTime;

    [SerializeField]
    [Header("---------------Marquee---------------")]
    private TextScroll m_Marquee;

    /// <summary>
    /// Input latch, true while a button action, popup or transition is in progress. Handlers return
    /// early while it is set. It starts true, so input stays blocked until a path such as
    /// MoveEndLeftSet, a popup's Opened handler or a dialog callback clears it.
    /// </summary>
    [Header("---ボタンが押されている---")]
    [SerializeField]
    private bool m_isOnButton = true;
    public bool IsOnButton { get { return m_isOnButton; } set { m_isOnButton = value; } }

    [SerializeField]
    [Header("---------------コスト回復アイテムウィンドウ---------------")]
    private Popups.SelectItemToUse.Popup m_selectItemPopup;
    /// <summary>
    /// Set when the match-cost shortfall path is taken. While it is set, Back in the Match state
    /// closes the item popup instead of leaving the match view.
    /// </summary>
    private bool m_isItemUse;

    [Header("---------------エントリー完了ポップアップ---------------")]
    [SerializeField]
    private RENLEZA.Championship.EntriedPopup m_entriedPopup;
    /// <summary>
    /// Set once the entry popup is dismissed, so the next TopInitial skips rebuilding the
    /// final-phase button and the model. TopInitial clears it again.
    /// </summary>
    private bool m_IsAfterEntry;
    /// <summary>
    /// Callback for the entry popup that is currently open. It is invoked at most once by the
    /// Tapped or Closed handler and then set to null.
    /// </summary>
    private Action m_entryCallback;

    [SerializeField]
    [Header("---------------ランキング集計中ポップアップ---------------")]
    private RENLEZA.Championship.RankingDecisionPopup m_rankingDecisionPopup;
    public delegate void RankingDecisionPopupCallback();
    /// <summary>
    /// Callback for the ranking-decision popup. It is invoked once on tap and then set to null.
    /// </summary>
    private RankingDecisionPopupCallback m_rankingDecisionCallback;

    /// <summary>
    /// Screen states that m_Show takes. OnBack chooses its action from this value, and the tab
    /// buttons use it to ignore a press on the screen already shown.
    /// </summary>
    public enum ShowType
    {
        Top = 0,
        Match = 1,
        Ranking = 2,
        RankingReward = 3,
        Schedule = 4,
        Category = 5,
        Result = 6,
    }

    public bool IsOpenCheck
    {
        get { return m_isOpenCheck; }
        set { m_isOpenCheck = value; }
    }
    public ShowType Show
    {
        get { return m_Show; }
        set { m_Show = value; }
    }
    /// <summary>
    /// Static, so it is shared across instances. Every tab button clears it and OnBack sets it.
    /// </summary>
    public static bool noCategoryKey = false;

    /// <summary>
    /// 試合結果
    /// </summary>
    IEnumerator InitMatchResult()
    {
        // Builds the result view from the finished match, stops the BGM and releases the input
        // latch. It yields one frame, so callers waiting on it resume on the next frame.
        Debug.Log("<color=gray>結果画面の初期化</color>");
        MatchResultDraw();
        SoundManager.Instance.StopBgm();
        m_isOnButton = false;
        yield return null;
    }


    /// <summary>
    /// Steps must run in order. The list fetch, including any pending EndMatch, must finish before
    /// communicateDetail reads Scene.CurrentCompetition. Both must finish before the schedule and
    /// previous result are read.
    /// </summary>
    public IEnumerator InitPlayOffScene()
    {
        // 通信コールバックフラグ
        bool doneCommunicating = false;
        // wait covers the EndMatch round trip, which ends by calling communicateList.
        // doneCommunicating records whether a request was actually started, so the loops only poll
        // IsCommunicating when one was.
        bool wait = false;

        // 大会リスト取得通信コールバック
        Action communicateList = () =>
        {
            // The list is fetched only while m_getListOnInitialize is true. The flag is then
            // cleared, so later re-inits skip the fetch unless NextCallBackResult sets it again.
            if (m_getListOnInitialize)
            {
                doneCommunicating = Scene.CommunicateToGetList(Scene.CallbackGetListSucceeded);
                m_getListOnInitialize = false;
            }
            // Releases the first wait loop whether or not a request was sent.
            wait = false;
        };
        // 大会詳細取得通信コールバック
        Action communicateDetail = () =>
        {
            var competition = Scene.CurrentCompetition;
            doneCommunicating = false;
            // Detail is not fetched when GetDetailOnTopView is false and the competition already
            // has detail or a previous result; the cached values are copied into the scene
            // instead. In every other case a detail request is sent.
            if (RENLEZA.Championship.ChampionshipScene.GetDetailOnTopView == false
                && (competition.HasDetailed == true || competition.PreviousResult != null))
                {
                    Scene.CurrentCompetition = competition;
                    Scene.CurrentSchedule = competition.CurrentSchedule;
                    Scene.PreviousResult = competition.PreviousResult;
                    Scene.SetMarquee(Scene.CurrentSchedule);
                    Debug.Log("<color=gray>InitPlayOffScene: GetDetail通信はしない" +
                        "\n" + competition + "</color>");
                }
                else
                {
                    // Open number priority: a pending InitialOpenNumber first, then the current
                    // schedule, then the competition. It stays 0 if none is available. For
                    // example, InitialOpenNumber 12 is used and reset to 0, so it applies only
                    // once.
                    var openNumber = 0;
                    if (RENLEZA.Championship.ChampionshipScene.InitialOpenNumber != 0)
                    {
                        openNumber = RENLEZA.Championship.ChampionshipScene.InitialOpenNumber;
                        RENLEZA.Championship.ChampionshipScene.InitialOpenNumber = 0;
                    }
                    else if (Scene.CurrentSchedule != null)
                        openNumber = Scene.CurrentSchedule.open_number;
                    else if (competition != null)
                        openNumber = competition.OpenNumber;
                    // The return value says whether a request was started; the loop after this
                    // lambda waits on it.
                    doneCommunicating = Scene.CommunicateToGetDetail(openNumber);
                }
            wait = false;
        };

        // ローディング
        ShowLoading();
        // 試合表示位置のセットアップ
        var viewWidth = m_MainUiRoot.GetViewSize().x;
        // One full view width to either side. A view 1280 wide gives x = -1280 for the left panel
        // and x = +1280 for the right.
        var leftOffscreenPos = Vector3.left * viewWidth;
        var rightOffscreenPos = Vector3.right * viewWidth;
        m_LeftSet.transform.localPosition = leftOffscreenPos;
        // Makes the off-screen position the tween's start, so ResetToBeginning and PlayForward in
        // TopInitial slide the panel in from there.
        m_LeftSet.SetStartToCurrentValue();
        m_RightSet.transform.localPosition = rightOffscreenPos;
        m_RightSet.SetStartToCurrentValue();
        // 右側のコンポーネントは外側へ退避
        foreach (var component in new MonoBehaviour[] { m_RankReward, m_FinalPhaseReward, m_PhaseSchedule, m_CategoryInfo })
            component.transform.localPosition = rightOffscreenPos;

        // 試合から戻ってきた
        if (GameDecision.EndGameCheck())
        {
            // Coming back from a match, EndMatch runs first and calls communicateList when it is
            // done. Until then wait keeps the loop below spinning.
            wait = true;
            MatchGame.Instance.EndMatch(TeamUtility._MatchType, communicateList);
        }
        else
        {
            communicateList();
        }
        // By operator precedence this reads wait || (doneCommunicating && IsCommunicating): first
        // the EndMatch callback, then the list request.
        while (wait || doneCommunicating && Scene.IsCommunicating)
            yield return null;

        // Runs only after the list has settled, because it reads Scene.CurrentCompetition and
        // Scene.CurrentSchedule.
        communicateDetail();
        while (doneCommunicating && Scene.IsCommunicating)
            yield return null;

        // ランキング集計中だったらこれ以上データを捌かない
        if (Scene.IsInRankingDecision)
        {
            Debug.Log("<color=gray>ランキング集計中</color>");
            // Stops here with input unlocked. No top or result view is built while the ranking is
            // being decided.
            m_isOnButton = false;
            yield break;
        }

        var schedule = Scene.CurrentSchedule;
        var previousResult = Scene.PreviousResult;

        // 参加者なら大会結果用のパラメータをチェック
        var isEntried = previousResult != null && previousResult.user_result != null;
        if (isEntried)
        {
            // A champion in the previous result sends the user to the production scene.
            // GetDetailOnTopView is set so that detail is fetched when the user comes back. With
            // no champion the code continues to the normal screen.
            if (previousResult.champion_result != null)
            {
                Debug.Log("<color=gray>チャンピオンがいるので大会結果へ</color>");
                GameDecision.Clear();
                RENLEZA.Championship.ChampionshipScene.GetDetailOnTopView = true;
                Singleton<GameStateManager>.Instance.GotoScene(GameScene.ProductionScene);
                yield break;
            }
            else
                Debug.Log("<color=yellow>チャンピオン（大会参加者）がひとりもいないので、大会結果は出さない</color>");
        }

        // エントリー済みで、エントリー受付を戻ってきた
        if (schedule != null)
        {
            // Only Entried and None are handled here; other statuses fall through to the view
            // setup.
            switch (schedule.entry_status)
            {
                case Network.EntryStatus.Entried:
                    // プレーヤーが初めて参加する大会なら、参加回数を記録
                    if (SaveDataManager.Data.championshipEntryCount == 0)
                    {
                        SaveDataManager.Data.championshipEntryCount++;
                        SaveDataManager.Instance.Save();
                    }
                    break;
                case Network.EntryStatus.None:
                    // A None status shows the failed announcement. With TapProcess.None the Tapped
                    // event is used, and tapping fades out to the top scene.
                    OpenEntriedPopup(RENLEZA.Championship.EntriedPopup.Announce.Failed,
                            RENLEZA.Championship.EntriedPopup.TapProcess.None,
                            GotoTopSceneAfterFadingOut);
                    break;
            }
        }

        // Chooses between the result view and the top view.
        if (IsMatchResult())
        {
            yield return StartCoroutine(InitMatchResult());
        }
        else
        {
            m_TopInfo.InitTopInfo();
            yield return StartCoroutine(TopInitial());
        }
        // Re-arms the result view for the next return from a match.
        m_showResultView = true;
        HideLoading();
        // Fades in only when a fade is running.
        if (Singleton<FadeManager>.Instance.IsRunning)
            Singleton<FadeManager>.Instance.FadeIn();
    }

    /// <summary>
    /// トップ画面に戻った時の初期化
    /// </summary>
    /// <returns></returns>
    IEnumerator TopInitial()
    {
        // Sets the state before any yield, so OnBack sees Top while the model is being built.
        m_Show = ShowType.Top;
        // After an entry these parts already exist and only the top info is refreshed.
        if (!m_IsAfterEntry)
        {
            yield return StartCoroutine(m_RankReward.SetupFinalPhaseButton());
            yield return StartCoroutine(m_TopInfo.ModelCreate());
        }
        if (Scene.CurrentSchedule == null)
        {
            // With no schedule, the not-open popup and top info are shown and the latch is
            // released here. Otherwise the panels slide in, and MoveEndLeftSet can release it when
            // the left slide ends.
            Scene.ShowNotOpenPopup(); // -----開催時間外または大会情報取得失敗
            m_TopInfo.InitNotOpenTopInfo();
            m_isOnButton = false;
        }
        else
        {
            // ResetToBeginning returns each panel to its off-screen start set in InitPlayOffScene,
            // so the slide replays in full.
            m_LeftSet.ResetToBeginning();
            m_LeftSet.PlayForward();
            m_RightSet.ResetToBeginning();
            m_RightSet.PlayForward();
        }
        // Cleared here so only the single TopInitial after an entry skips the rebuild.
        m_IsAfterEntry = false;

        yield break;
    }

    private void GotoTopSceneAfterFadingOut()
    {
        // Changes scene only once the half-second fade-out has completed.
        Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
        {
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, false);
        });
    }

    /// <summary>
    /// ローディングUI表示
    /// </summary>
    private static void ShowLoading()
    {
        LoadingManager.Instance.LoadingDraw();
        // The flag set here is cleared by HideLoading before the overlay is destroyed, so the two
        // calls are used as a pair.
        LoadingManager.mIgnoreDestroy = true;
    }

    /// <summary>
    /// ローディングUI非表示
    /// </summary>
    private static void HideLoading()
    {
        LoadingManager.mIgnoreDestroy = false;
        LoadingManager.Instance.DestroyObj();
    }

    /// <summary>
    /// 対戦相手取得の通信
    /// </summary>
    public void GetMatchOpponent()
    {
        // Without a current schedule nothing is sent.
        var schedule = Scene.CurrentSchedule;
        if (schedule == null)
            return;

        // ステージ情報を取得
        var phaseSchedule = schedule.GetNowPhaseData();

        // Only an entered user requests an opponent, using the schedule id of the current phase.
        // Any other status just releases the latch.
        if (schedule.entry_status == Network.EntryStatus.Entried)
            new Network.MessageChampionshipGetMatchOpponent(GetMatchOpponentCallBack, GetMatchOpponentCallBackError)
            {
                ChampionshipScheduleId = phaseSchedule.championship_schedule_id
            }
            .Send();
        else
            m_isOnButton = false; // 未入場状態なら何もしない
    }
    public bool GetMatchOpponentCallBack(Network.Message _message)
    {
        // A reply of an unexpected type releases the latch and is still reported as handled.
        var message = _message as Network.MessageChampionshipGetMatchOpponent;
        if (message == null)
        {
            m_isOnButton = false;
            return true;
        }

        Debug.Log("対戦相手取得");

        // 相手の情報を渡しておく
        var stateManager = Singleton<GameStateManager>.Instance;
        // Opponent and user players are kept on the GameStateManager for the match that follows.
        stateManager.OpponentPlayers = message.OpponentPlayers;
        stateManager.OpponentTeam = message.OpponentTeam;
        stateManager.OpponentUser = message.OpponentUser;
        stateManager.UserPlayers.UpdateData(message.UserPlayers);

        // The screen is swapped under the fade: the match panel is shown, the bottom menu hidden,
        // the match info built, the state set to Match and its slide started.
        Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
        {
            var schedule = Scene.CurrentSchedule;

            m_MatchAll.SetActive(true);
            Singleton<GrandMenuManager>.Instance.BottomSet.SetActive(false);
            m_MatchInfo.SetMatchInfo(schedule, schedule.GetNowPhaseData());
            m_Show = ShowType.Match;
            m_MatchInfo.MoveStart();
            m_isOnButton = false;
            Singleton<FadeManager>.Instance.FadeIn();
        });

        return true;
    }
    /// <summary>
    /// Returns true for the statuses it shows its own dialog for, and false for any other status.
    /// The latch is released in every case.
    /// </summary>
    public bool GetMatchOpponentCallBackError(Network.Message _message, Network.ErrorType _error, Network.StatusCode _status)
    {
        m_isOnButton = false;
        switch (_status)
        {
            // Schedule or entry problems show a dialog and then reload the PlayOff scene.
            case Network.StatusCode.INVALID_SCHEDULE:
            case Network.StatusCode.NO_CHAMPIONSHIP_ENTRY:
                {
                    var dialog = SimpleDialogManager.Instance;
                    dialog.PopUp(DialogParam.BUTTON_NUM.ONE, TextResources.Change("CHAMPIONSHIP_INVALID_SCHEDULE"),
                        () => dialog.Exit(() =>
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.PlayOff)));
                    return true;
                }
            // Opponent or match-schedule problems keep the user on this screen and set the state
            // back to Top when the dialog is dismissed.
            case Network.StatusCode.INVALID_OPPONENT_USER:
            case Network.StatusCode.MATCH_SCHEDULE_NOT_FOUNT:
                {
                    var dialog = SimpleDialogManager.Instance;
                    dialog.PopUp(DialogParam.BUTTON_NUM.ONE, TextResources.Change("CHAMPIONSHIP_NOT_MEMVER"),
                        () =>
                        {
                            m_Show = ShowType.Top;
                            dialog.Exit();
                        });
                    return true;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// 大会参加通信
    /// </summary>
    /// <param name="entryChampionshipScheduleId"></param>
    public void EntryChampionship(int entryChampionshipScheduleId)
    {
        // The entry uses the first team in UserTeams: its tactics, five starters and five bench
        // player ids.
        var sendMessage = new Network.MessageChampionshipEntry(ChampionshipEntryCallBack, ChampionshipEntryFailedCallback);
        var userTeam = Singleton<GameStateManager>.Instance.UserTeams.Value[0];
        sendMessage.ChampionshipScheduleId = entryChampionshipScheduleId;
        sendMessage.TacticsId = userTeam.tactics_id;
        sendMessage.UserPlayerId1 = userTeam.user_player_id1;
        sendMessage.UserPlayerId2 = userTeam.user_player_id2;
        sendMessage.UserPlayerId3 = userTeam.user_player_id3;
        sendMessage.UserPlayerId4 = userTeam.user_player_id4;
        sendMessage.UserPlayerId5 = userTeam.user_player_id5;
        sendMessage.UserPlayerIdBench1 = userTeam.user_player_id_bench1;
        sendMessage.UserPlayerIdBench2 = userTeam.user_player_id_bench2;
        sendMessage.UserPlayerIdBench3 = userTeam.user_player_id_bench3;
        sendMessage.UserPlayerIdBench4 = userTeam.user_player_id_bench4;
        sendMessage.UserPlayerIdBench5 = userTeam.user_player_id_bench5;
        sendMessage.Send();
    }
    public bool ChampionshipEntryCallBack(Network.Message _message)
    {
        var gameStateManager = Singleton<GameStateManager>.Instance;
        var message = _message as Network.MessageChampionshipEntry;
        // Keeps the current user as the entry user and stores the schedule from the reply.
        gameStateManager.EntryUser = gameStateManager.User.Value;
        gameStateManager.CurrentChampionship = message.CurrentSchedule;

        // Slides both panels back off screen while the entry popup is shown.
        m_LeftSet.PlayReverse();
        m_RightSet.PlayReverse();

        // 大会参加ポップアップの表示
        var entryAwards = message.EntryAwards;
        RENLEZA.Championship.AwardItem[] rewards = null;
        var announce = RENLEZA.Championship.EntriedPopup.Announce.Succeeded;

        // Entered with awards gives SucceededExtends plus an AwardItem list. Entered without
        // awards gives Succeeded, and any other status gives Failed. For example, two awards
        // produce a two-item array.
        if (message.CurrentSchedule.entry_status == Network.EntryStatus.Entried)
        {
            if (entryAwards != null && 0 < entryAwards.Length)
            {
                announce = RENLEZA.Championship.EntriedPopup.Announce.SucceededExtends;
                var awards = new List<RENLEZA.Championship.AwardItem>();
                for (int i = 0; i < entryAwards.Length; i++)
                {
                    var award = entryAwards[i];
                    awards.Add(new RENLEZA.Championship.AwardItem
                    {
                        itemId = award.item_id,
                        number = award.cnt
                    });
                }
                rewards = awards.ToArray();
            }
        }
        else
        {
            announce = RENLEZA.Championship.EntriedPopup.Announce.Failed;
        }
        // TapProcess.Close routes the dismissal through the Closed event to EntryDialogCallback.
        OpenEntriedPopup(announce, RENLEZA.Championship.EntriedPopup.TapProcess.Close, rewards, EntryDialogCallback);
        // プレーヤーが参加した回数をカウント
        SaveDataManager.Data.championshipEntryCount++;
        SaveDataManager.Instance.Save();

        m_isOnButton = false;
        return true;
    }
    /// <summary>
    /// Only a team-regulation violation is handled here, with the failed popup and a latch release;
    /// other statuses return false.
    /// </summary>
    private bool ChampionshipEntryFailedCallback(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        switch (status)
        {
            case Network.StatusCode.INVALID_ENTRY_TEAM_REGULATION:
                // レギュレーション違反
                OpenEntriedPopup(RENLEZA.Championship.EntriedPopup.Announce.Failed, RENLEZA.Championship.EntriedPopup.TapProcess.Close, null, () =>
                {
                    m_isOnButton = false;
                });
                return true;
        }
        return false;
    }

    /// <summary>
    /// ポップアップを開く
    /// </summary>
    private bool OpenUsingItemPopup(Network.ItemData[] items)
    {
        // Returns false without changes when the popup is already open.
        if (m_selectItemPopup.IsOpened)
        {
            return false;
        }
        m_selectItemPopup.SetupItems(items);
        m_selectItemPopup.Open();
        m_selectItemPopup.MessageText = TextResources.Change("CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_USE_ITEM");
        // Removed again in OnCloseSelectItemPopup, so the handler runs once for each opening.
        m_selectItemPopup.OnClose += OnCloseSelectItemPopup;

        return true;
    }

    /// <summary>
    /// ポップアップを閉じたときのコールバック
    /// </summary>
    private void OnCloseSelectItemPopup(bool _isPositive)
    {
        // Only a positive close sends the use-item request. The handler unsubscribes either way.
        if (_isPositive)
        {
            Scene.CommunicateToUseItem(m_selectItemPopup.SelectedItem, SendRecoverCallBack);
        }
        m_selectItemPopup.OnClose -= OnCloseSelectItemPopup;
    }

    /// <summary>
    /// アイテムを使用した時のコールバック
    /// </summary>
    public bool SendRecoverCallBack(Network.MessageUserItemStackRecoverPointByItem _message)
    {
        var stateManager = Singleton<GameStateManager>.Instance;
        // Read before the update so the popup can show the match point before and after the item
        // was used.
        var oldMatchPoint = stateManager.User.Value.match_point;
        stateManager.User.UpdateData(_message.User);
        // Works on a copy of the stacks. It is written back only when UpdateToList reports a
        // change.
        var items = new System.Collections.Generic.List<Network.ItemData>(stateManager.UserItemStacks.Value);
        if (ItemUtility.UpdateToList(_message.UserItemStack, items))
        {
            stateManager.UserItemStacks.UpdateData(items);
        }
        var decriptionText = string.Format(TextResources.Change("ITEM_USE_RESULT_MESSAGE"), TextResources.Change("COMMON_GAME_COST"));
        GeneralPopup.ValueBeforeAfter<int>(decriptionText, oldMatchPoint, stateManager.User.Value.match_point);

        return true;
    }

    /// <summary>
    /// エントリーボタンが押された。
    /// </summary>
    public void OnEntryButton()
    {
        // Ignored while another action holds the latch.
        if (m_isOnButton)
        {
            return;
        }
        m_isOnButton = true;
        var schedule = Scene.CurrentSchedule;
        if (schedule != null)
        {
            switch (schedule.entry_status)
            {
                // CannotEntry shows the failed popup, whose close releases the latch.
                case Network.EntryStatus.CannotEntry:
                    OpenEntriedPopup(RENLEZA.Championship.EntriedPopup.Announce.Failed, RENLEZA.Championship.EntriedPopup.TapProcess.Close, () =>
                     {
                         m_isOnButton = false;
                     });
                    break;
                case Network.EntryStatus.NoEntry:
                    // NoEntry sends an entry request for the schedule id of the current phase.
                    EntryChampionship(schedule.GetNowPhaseData().championship_schedule_id);
                    break;
                case Network.EntryStatus.Entried:
                    // Entried stores the view type and open number so that InitPlayOffScene
                    // reopens this competition after the match. It then fetches the opponent.
                    RENLEZA.Championship.ChampionshipScene.InitialViewType = RENLEZA.Championship.Views.ViewType.CompetitionTop;
                    RENLEZA.Championship.ChampionshipScene.InitialOpenNumber = Scene.CurrentSchedule.open_number;
                    GetMatchOpponent();
                    break;
            }
        }
    }

    /// <summary>
    /// チーム編成画面へ
    /// </summary>
    public void OnClickTeamOrganization()
    {
        Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
    }

    /// <summary>
    /// 日程表ボタン
    /// </summary>
    public void OnClickScheduleButton()
    {
        // A press on the schedule screen that is already shown is ignored. The previous state is
        // saved before switching, so a refused switch can be undone.
        if (m_Show == ShowType.Schedule) { return; }
        if (m_isOnButton) { return; }
        m_isOnButton = true;
        noCategoryKey = false;

        m_OldShow = m_Show;
        m_Show = ShowType.Schedule;

        if (NotOpenOrNotEntryCheck())
            return;

        // Reached only when NotOpenOrNotEntryCheck allowed the switch. On refusal the dialog
        // callback restores the state and the latch.
        m_PhaseSchedule.OnClickScheduleButton();
    }


    /// <summary>
    /// ランキング画面
    /// </summary>
    public void OnClickRankingButton()
    {
        // Unlike the other tabs there is no same-screen guard, so pressing it again while on
        // Ranking calls the ranking view again.
        if (m_isOnButton) { return; }
        m_isOnButton = true;
        noCategoryKey = false;

        m_OldShow = m_Show;
        m_Show = ShowType.Ranking;

        if (NotOpenOrNotEntryCheck())
            return;
        m_Ranking.OnClickTopRankingButton();
    }

    /// <summary>
    /// ランク報酬ボタン
    /// </summary>
    public void OnClickRewardButton()
    {
        // Same guard, latch and state-save pattern as the schedule tab.
        if (m_Show == ShowType.RankingReward) { return; }
        if (m_isOnButton) { return; }
        m_isOnButton = true;
        noCategoryKey = false;

        m_OldShow = m_Show;
        m_Show = ShowType.RankingReward;

        if (NotOpenOrNotEntryCheck())
            return;
        m_RankReward.OnClickRewardButton();
    }

    /// <summary>
    /// カテゴリーボタン
    /// </summary>
    public void OnClickCategoryButton()
    {
        // Same guard, latch and state-save pattern as the schedule tab.
        if (m_Show == ShowType.Category) { return; }
        if (m_isOnButton) { return; }
        m_isOnButton = true;
        noCategoryKey = false;

        m_OldShow = m_Show;
        m_Show = ShowType.Category;

        if (NotOpenOrNotEntryCheck())
            return;
        m_CategoryInfo.OnCategoryButton();
    }

    public void OnClickHelpButton()
    {
        // Loads the championship help URL into the web view and then shows it.
        CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlHelpChampionship);
        CTWebView.Instance.Show();
    }

    /// <summary>
    /// Backボタンの通知
    /// </summary>
    void GrandMenuBackCallback()
    {
        // The boolean result is discarded here.
        OnBack();
    }
    /// <summary>
    /// プレイオフ大会のBackボタン
    /// </summary>
    public bool OnBack()
    {
        // Returns true when the press was consumed here. It returns false only on the Top screen
        // with neither popup open, so the caller can handle back itself.
        if (m_isOnButton)
            return true;
        // A right panel whose tween is still enabled counts as mid-animation, so the press is
        // swallowed.
        if (m_RightSet.enabled)
            return true;

        m_isOnButton = true;
        noCategoryKey = true;
        Debug.Log("グランドメニューのBackボタンの処理");

        // Open popups take priority over the screen state.
        if (m_entriedPopup.IsOpened)
        {
            m_entriedPopup.Back();
        }
        else if (m_rankingDecisionPopup.IsOpened)
        {
            m_rankingDecisionPopup.Back();
        }
        else
        {
            switch (m_Show)
            {
                case ShowType.Top:
                    // Leaving from Top drops the pending result view and hands back to the caller.
                    // The latch stays set on this path.
                    m_showResultView = false;
                    return false;
                case ShowType.Result:
                    // On the result screen the first back closes any popup inside it; with none
                    // open, the result is left.
                    if (m_ResultView.PopuOpenCheck())
                        m_ResultView.ClosePopup();
                    else
                        NextCallBackResult();
                    break;
                case ShowType.Match:
                    // Leaving the match view waits for its slide to finish. If the item popup path
                    // is active, the popup is closed instead.
                    if (!m_isItemUse)
                    {
                        if (m_MatchInfo.CheckMoveEnd())
                        {
                            Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
                            {
                                m_MatchAll.SetActive(false);
                                m_Show = ShowType.Top;
                                Singleton<GrandMenuManager>.Instance.BottomSet.SetActive(true);
                                Singleton<FadeManager>.Instance.FadeIn();
                            });
                        }
                    }
                    else
                    {
                        m_isItemUse = false;
                        m_selectItemPopup.Close();
                    }
                    break;
                case ShowType.RankingReward:
                    // Ignored while the right panel is still animating.
                    if (m_RightSet.enabled) break;
                    m_RankReward.OnBackButton();
                    break;
                case ShowType.Schedule:
                    m_PhaseSchedule.OnBackButton();
                    break;
                case ShowType.Category:
                    m_CategoryInfo.OnBackButton();
                    break;
                case ShowType.Ranking:
                    m_Ranking.OnBackButton();
                    break;
            }
        }

        // Released for every case that breaks out of the switch; the work they start is
        // asynchronous.
        m_isOnButton = false;

        return true;
    }

    /// <summary>
    /// 対戦情報から試合開始ボタン
    /// </summary>
    public void OnClickMatchStart()
    {
        if (m_isOnButton)
        {
            return;
        }
        // Waits for the match info slide to finish before accepting a start.
        if (!m_MatchInfo.CheckMoveEnd())
            return;

        m_isOnButton = true;

        // Three tiers, for example with a cost of 3. Match point 5 starts the match. Match point 1
        // with a maximum of 10 offers recovery items. A maximum of 2 shows the cannot-play dialog.
        var matchCost = Scene.CurrentSchedule.match_point_cost;
        if (UserCostCheck(matchCost))
        {
            // Marks the next match as a championship match and clears the previous decision data
            // before the team scene opens.
            TeamUtility._MatchType = StateTypes.MatchType.Championship;
            GameDecision.Clear();

            var rarityLimit = Scene.CurrentCompetition.RarityLimitRange;
            // The team scene is limited to the upper bound of the competition's rarity range.
            TeamUtility.RarityLimit = rarityLimit.Max;

            Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
            {
                Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
            });
            return;
        }
        if (UserMaxCostCheck(matchCost))
        {
            m_isItemUse = true;
            // Only recovery items with the IncreaseMatchPoint effect are offered, sorted ascending
            // by the default order.
            var items = Singleton<GameStateManager>.Instance.UserItemStacks.Value;
            var itemStacks = ItemUtility.SortByDefault(
                                ItemUtility.ExtractByEffectId(items, ItemEffectId.IncreaseMatchPoint),
                                SortOrder.Ascending);

            // 試合コストが足りないが、回復アイテムは何も持っていないので、メッセージを出すだけ。
            if (itemStacks.Length == 0)
            {
                var dialog = SimpleDialogManager.Instance;
                var message = TextResources.Change("CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_GO_SHOP");
                dialog.PopUp(DialogParam.BUTTON_NUM.TWO, message,
                    // [OK] のコールバック。ショップへ、Sceneが変わる時のメソッド
                    _rightCallback: () =>
                    {
                        // The scene change is deferred until the dialog has finished exiting.
                        dialog.SetEndCallback(() =>
                            Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
                            {
                                Singleton<GameStateManager>.Instance.GotoScene(GameScene.Shop, false);
                            })
                        );

                        Singleton<GrandMenuManager>.Instance.ClearNextButton();
                        dialog.Exit();
                    },
                    // [Back] のコールバック
                    _leftCallback: () =>
                    {
                        // Back releases both the latch and the item-use flag.
                        dialog.Exit();
                        m_isOnButton = false;
                        m_isItemUse = false;
                    });
                return;
            }
            // 回復アイテムを持っているので、アイテム使用ポップアップを開く。
            else if (0 < itemStacks.Length)
            {
                // The latch is released immediately, but m_isItemUse stays true, so Back closes
                // this popup.
                OpenUsingItemPopup(itemStacks);
                m_isOnButton = false;
                return;
            }
        }
        // それ以外では試合コストの最大値でも足りない。
        else
        {
            // The dialog's OK button releases the latch.
            SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextResources.Change("CHAMPIONSHIP_MAX_MATCHCOST_LACK_MESSAGE"),
                () =>
                {
                    m_isOnButton = false;
                    SimpleDialogManager.Instance.Exit();
                });
        }
    }

    /// <summary>
    /// 結果画面から戻る際に
    /// </summary>
    public void NextCallBackResult()
    {
        Debug.Log("<color=gray>結果画面から抜ける</color>");
        // Face textures are cleared before the fade starts.
        TextureManager.ClearFaceTextures();
        Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
        {
            GameDecision.Clear();
            ResultView.IsLevelUpCheck = false;
            m_TopAll.SetActive(true);
            m_ModelSet.SetActive(true);
            m_Show = ShowType.Top;
            Singleton<GrandMenuManager>.Instance.SetAllActive(true);
            m_ResultView.gameObject.SetActive(false);
            SoundManager.Instance.PlayBgm("101_mypage", true);
            TeamUtility._MatchType = StateTypes.MatchType.NotMatch;
            Singleton<GameStateManager>.Instance.ResetCurrentTeamData();
            // Forces both a detail fetch and a list fetch on the re-init below. It also suppresses
            // the result view so it does not reopen.
            RENLEZA.Championship.ChampionshipScene.GetDetailOnTopView = true;
            m_getListOnInitialize = true;
            // 結果画面を表示しない
            m_showResultView = false;
            StartCoroutine(InitPlayOffScene());
        });
    }

    /// <summary>
    /// エントリー完了メッセージを消したら
    /// </summary>
    public void EntryDialogCallback()
    {
        // Marks the next TopInitial as after-entry, closes the dialog and refreshes the detail.
        m_IsAfterEntry = true;
        SimpleDialogManager.Instance.Exit();
        StartCoroutine(Internal_EntryDialogCallback());
    }
    private IEnumerator Internal_EntryDialogCallback()
    {
        // Waits for the detail request for the current open number before rebuilding the top info.
        Scene.CommunicateToGetDetail(Scene.CurrentSchedule.open_number);
        while (Scene.IsCommunicating)
            yield return null;

        m_TopInfo.InitTopInfo();
        yield return StartCoroutine(TopInitial());
    }

    /// <summary>
    /// 試合結果か？
    /// </summary>
    /// <returns></returns>
    private bool IsMatchResult()
    {
        // True only while m_showResultView is set and the user came back from PlayByPlay or
        // skipped the whole match.
        var result = m_showResultView && (Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay || GameDecision.m_isAllSkip);
        Debug.Log("<color=gray>試合結果を表示すべきか？: " + result + "</color>");
        return result;
    }

    /// <summary>
    /// 試合結果を表示
    /// </summary>
    private void MatchResultDraw()
    {
        m_Show = ShowType.Result;
        Singleton<GrandMenuManager>.Instance.SetAllActive(false);
        m_ResultView.gameObject.SetActive(true);

        var userData = Singleton<GameStateManager>.Instance.User.Value;
        var userTeamData = Singleton<GameStateManager>.Instance.UserTeams.Value[0];

        // The ten team slots in order: five starters, then five bench players.
        var userTeamPlayerIds = new List<int>();
        userTeamPlayerIds.Add(userTeamData.user_player_id1);
        userTeamPlayerIds.Add(userTeamData.user_player_id2);
        userTeamPlayerIds.Add(userTeamData.user_player_id3);
        userTeamPlayerIds.Add(userTeamData.user_player_id4);
        userTeamPlayerIds.Add(userTeamData.user_player_id5);
        userTeamPlayerIds.Add(userTeamData.user_player_id_bench1);
        userTeamPlayerIds.Add(userTeamData.user_player_id_bench2);
        userTeamPlayerIds.Add(userTeamData.user_player_id_bench3);
        userTeamPlayerIds.Add(userTeamData.user_player_id_bench4);
        userTeamPlayerIds.Add(userTeamData.user_player_id_bench5);

        var resuiltPlayerDatas = new List<PlayerResultData>();
        // For each slot the first stats entry with a matching id is used. Slots without stats are
        // skipped, so the list follows team order but can be shorter than ten.
        foreach (var userTeamPlayerId in userTeamPlayerIds)
        {
            foreach (var stats in Singleton<GameStateManager>.Instance.Stats)
            {
                if (stats.userPlayerId == userTeamPlayerId)
                {
                    var resultPlayerData = new PlayerResultData();

                    var userPlayerData = PlayerDataUtility.GetUserPlayerData(userTeamPlayerId);
                    var playerData = Players.Get(userPlayerData.player_id);
                    resultPlayerData.name = PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id);
                    resultPlayerData.position = playerData.position_id_main;
                    resultPlayerData.time = stats.time;
                    resultPlayerData.point = stats.pts;
                    resultPlayerData.assist = stats.ast;
                    resultPlayerData.block = stats.blk;
                    resultPlayerData.rebound = stats.reb;
                    resultPlayerData.steel = stats.stl;
                    resultPlayerData.level = userPlayerData.level;
                    resultPlayerData.rarity_id = userPlayerData.rarity_id;
                    resultPlayerData.exp = userPlayerData.exp;
                    // Previous experience and level come from the player snapshot taken before the
                    // match, so the view can show the gain.
                    resultPlayerData.exp_prev = PlayerDataUtility.GetUserPlayerData(Singleton<GameStateManager>.Instance.UserPlayers.PrevValue, userTeamPlayerId).exp;
                    resultPlayerData.level_prev = PlayerDataUtility.GetUserPlayerData(Singleton<GameStateManager>.Instance.UserPlayers.PrevValue, userTeamPlayerId).level;

                    resuiltPlayerDatas.Add(resultPlayerData);
                    break;
                }
            }
        }
        var resultData = new ResultData();
        resultData.owner_nickname = userData.nickname;
        resultData.owner_team_data = OriginalTeams.Get(userData.original_team_id); ;
        // Scores per quarter for both sides come from the GameStateManager.
        resultData.owner_scores = Singleton<GameStateManager>.Instance.UserQuarterPoint;
        resultData.opponent_nickname = Singleton<GameStateManager>.Instance.OpponentUser.nickname;
        resultData.opponent_team_data = OriginalTeams.Get(Singleton<GameStateManager>.Instance.OpponentUser.original_team_id);
        resultData.opponent_scores = Singleton<GameStateManager>.Instance.OpponentQuarterPoint;
        resultData.player_item_datas = resuiltPlayerDatas.ToArray();

        m_ResultView.Setup(resultData);
        Debug.Log("<color=gray>試合結果を表示</color>");
    }

    /// <summary>
    /// エントリー完了ポップアップを開く
    /// </summary>
    private bool OpenEntriedPopup(RENLEZA.Championship.EntriedPopup.Announce announce, RENLEZA.Championship.EntriedPopup.TapProcess onTap, Action callback)
    {
        // Overload without awards.
        return OpenEntriedPopup(announce, onTap, null, callback);
    }

    /// <summary>
    /// エントリー完了ポップアップを開く
    /// </summary>
    private bool OpenEntriedPopup(RENLEZA.Championship.EntriedPopup.Announce announce, RENLEZA.Championship.EntriedPopup.TapProcess onTap, RENLEZA.Championship.AwardItem[] awards, Action callback)
    {
        // Returns false and leaves the current callback in place when the popup is already open.
        if (m_entriedPopup.IsOpened)
        {
            Debug.Log("エントリー完了ポップアップはすでに開かれています。 Entry Popup already opens.");
            return false;
        }

        m_entryCallback = callback;
        m_entriedPopup.OnTap = onTap;
        m_entriedPopup.AwardItems = awards;
        // Opened releases the latch as soon as the popup shows.
        m_entriedPopup.Opened += OnOpenedEntriedPopup;
        // Close routes the dismissal through the Closed event; other tap modes go through Tapped.
        if (onTap == RENLEZA.Championship.EntriedPopup.TapProcess.Close)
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

    /// <summary>
    /// タップでポップアップを閉じるときに発生
    /// </summary>
    private void OnTappedEntriedPopup(RENLEZA.Championship.EntriedPopup popup)
    {
        // Unsubscribes first, then runs and clears the stored callback, so it fires once.
        popup.Tapped -= OnTappedEntriedPopup;
        if (m_entryCallback != null)
        {
            m_entryCallback();
        }
        m_entryCallback = null;
    }

    private void OnOpenedEntriedPopup(BlackWindowPopup popup)
    {
        // Releases a latch held by the action that opened the popup.
        if (m_isOnButton)
        {
            Debug.Log("ボタン封鎖を解除");
            m_isOnButton = false;
        }
    }

    /// <summary>
    /// 自動で閉じた時に発生
    /// </summary>
    private void OnClosedEntriedPopup(BlackWindowPopup popup)
    {
        // Removes both subscriptions made when opening before running the stored callback once.
        popup.Opened -= OnOpenedEntriedPopup;
        popup.Closed -= OnClosedEntriedPopup;
        if (m_entryCallback != null)
        {
            m_entryCallback();
        }
        m_entryCallback = null;
    }

    /// <summary>
    /// ランキング集計中ポップアップを開く
    /// </summary>
    /// <param name="onTapCallback"></param>
    private bool OpenRankingDecisionPopup(RankingDecisionPopupCallback onTapCallback)
    {
        // Returns false when the popup is already open, leaving the earlier callback in place.
        if (m_rankingDecisionPopup.IsOpened)
        {
            Debug.Log("ランキング集計中ポップアップはすでに開かれています。 Ranking-Decision Popup already opens.");
            return false;
        }

        m_rankingDecisionCallback = onTapCallback;
        m_rankingDecisionPopup.Tapped += OnTappedRankingDecisionPopup;
        // Sets the navigator to the DecisionPending pose before setup and opening.
        m_rankingDecisionPopup.Navigator.CurrentPose = (int)RENLEZA.Championship.RankingDecisionPopup.NavigatePose.DecisionPending;
        m_rankingDecisionPopup.Setup();
        return m_rankingDecisionPopup.Open();
    }

    private void OnOpenedRankingDecisionPopup(BlackWindowPopup popup)
    {
        if (m_isOnButton)
        {
            Debug.Log("ボタン封鎖を解除");
            m_isOnButton = false;
        }
    }

    /// <summary>
    /// Runs the stored callback once and clears it.
    /// </summary>
    private void OnTappedRankingDecisionPopup(RENLEZA.Championship.RankingDecisionPopup popup)
    {
        if (m_rankingDecisionCallback != null)
        {
            m_rankingDecisionCallback();
        }
        m_rankingDecisionCallback = null;
    }

    /// <summary>
    /// 開催前、未参加のメッセージ出力
    /// </summary>
    private bool NotOpenOrNotEntryCheck()
    {
        // Checks in order: no schedule means not started, a user who has not entered is refused,
        // and with m_isOpenCheck set Ranking and Schedule are refused. The first match chooses the
        // message.
        var message = "  ";
        var result = false;
        var schedule = Scene.CurrentSchedule;
        if (schedule == null)
        {
            message = TextResources.Change("CHAMPIONSHIP_NOT_START_POP");
            result = true;
        }
        else if (schedule.entry_status != Network.EntryStatus.Entried)
        {
            message = TextResources.Change("CHAMPIONSHIP_NOT_ENTRY_POP");
            result = true;
        }
        else if (m_isOpenCheck)
        {
            // m_isOpenCheckがtrueなら大会に出ても、リーダーボードとスケジュールが見れない。
            if (m_Show == ShowType.Ranking || m_Show == ShowType.Schedule)
            {
                message = TextResources.Change("CHAMPIONSHIP_NOT_START_POP");
                result = true;
            }
        }

        if (result)
        {
            SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, message,
                // [OK]のコールバック
                () =>
                {
                    // On OK the state saved by the tab button is restored and the latch released.
                    m_Show = m_OldShow;
                    m_isOnButton = false;
                    SimpleDialogManager.Instance.Exit();
                }
            );
            return result;
        }
        return result;
    }

    /// <summary>
    /// 見出しの初期値
    /// </summary>
    public void ChangeDefaultTitleDayTime()
    {
        // The title comes from the open number of the current championship; the time range runs
        // from the phase's start to its end, joined by "~".
        var currentPhase = Singleton<GameStateManager>.Instance.CurrentPhase;
        m_Title.text = TextDataManagerBase<DataBase.ChampionshipNames>.Change(Singleton<GameStateManager>.Instance.CurrentChampionship.open_number);
        m_DayTime.text = Utility.ToDateTimeString(currentPhase.start_at) + "~" + Utility.ToDateTimeString(currentPhase.end_at);
    }

    /// <summary>
    /// 見出しの変更
    /// </summary>
    public void ChangeTitleDayTime(string _title, string _dayTime)
    {
        m_Title.text = _title;
        m_DayTime.text = _dayTime;
    }

    /// <summary>
    /// 最大試合コストが足りるか
    /// </summary>
    /// <param name="_cost"></param>
    /// <returns></returns>
    public static bool UserMaxCostCheck(int _cost)
    {
        // Checks against the user's maximum match point, so it tells whether recovering can ever
        // be enough.
        var userData = Singleton<GameStateManager>.Instance.User.Value;
        return userData.max_match_point >= _cost;
    }

    /// <summary>
    /// 試合コストが足りるか
    /// </summary>
    public static bool UserCostCheck(int _cost)
    {
        // Checks against the match point the user has now.
        var userData = Singleton<GameStateManager>.Instance.User.Value;
        return userData.match_point >= _cost;
    }

    /// <summary>
    /// 左セットの移動完了
    /// </summary>
    public void MoveEndLeftSet()
    {
        // Releases the input latch once the left panel's slide-in has completed.
        m_isOnButton = false;
    }
}
