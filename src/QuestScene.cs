/*
 * Drives the quest menu scene: it fetches quest progress from the server, builds the normal and
 * special quest-group and quest lists from it, and slides the menu panels in once the group grid
 * is built. When a match has just ended, it shows the match result and award windows first.
 * m_State records which screen is showing, and m_OldState records the screen to return to from
 * ranking views. The back handler, button callbacks and tween-finish callbacks all branch on these
 * two fields. GameStateManager carries the chosen quest, special quest and group ids between
 * scenes, and those ids pick the initial quest type and the text shared to social networks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network;
using DataBase;

public class QuestScene : MonoBehaviour
{
    /// <summary>
    /// Screens the menu can be on. SetGrandMenuBack switches on these values to decide what the
    /// back action closes or returns to.
    /// </summary>
    private enum DrawState
    {
        Top,
        Quest,
        SwitchSp,
        Reword,
        Ranking,
        RankingAward,
        Match,
        Result
    }

    private enum QuestType
    {
        Normal,
        Special
    }

    //--描画情報----------------------------------------------------------------------
    [Header("--- 現在の表示ステート ---")]
    private DrawState m_State;
    /// <summary>
    /// Screen that was showing before Ranking or RankingAward was entered. The back handler reads
    /// it to decide whether to return to Quest or Top.
    /// </summary>
    private DrawState m_OldState;

    [Header("--- 現在のクエストタイプ ---")]
    [SerializeField] private QuestType m_Type;

    [Header("--- 選択中クエストグループID---")]
    [SerializeField] private int m_GroupId;
    /// <summary>
    /// Index into the sorted group list of the group picked last, while m_GroupId holds that
    /// group's id. The select callbacks read the list at this index, so it is only valid until that
    /// list is rebuilt.
    /// </summary>
    [SerializeField] private int m_GroupListIndex;

    [Header("--- クエストTop画面 ---")]
    public GameObject m_QuestUiRoot;

    [Header("--- 移動グループ ---")]
    public TweenPosition m_LeftMoveGroup;
    public QuestMoveUi m_RightMoveGroup;
    public QuestMoveUi m_TopMoveGroup;

    [Header("--- リストセット ---")]
    public QuestGroupList m_QuestGroup;
    public QuestList m_Quest;

    [Header("--- クエストTop上部セット ---")]
    public GameObject m_TopGroup;

    [Header("----- ランキング褒賞 -----")]
    public QuestRankingAward m_RankingAward;

    [Header("--- リーグ情報 ---")]
    public QuestReagueInfo m_ReaguInfo;

    [Header("--- クエストタイトル ---")]
    public GameObject m_QuestTitle;
    public GameObject m_QuestTitleLight;

    [Header("--- クエストボタン ---")]
    public GameObject m_QuestButton;
    public GameObject m_QuestButtonTitle;

    [Header("--- クエスト確認 ---")]
    public QuestSelectInfo m_SelectInfo;

    [Header("--- 対戦情報 ---")]
    public GameObject m_MatchInfoRoot;
    public QuestMatchInfo m_MatchInfo;

    [Header("--- ランキング ---")]
    public QuestRanKing m_RankGroup;
    public TweenPosition m_RankLeftSet;
    public TweenPosition m_RankRightSet;

    [Header("--- 結果画面 ---")]
    public QuestResult m_Result;

    [Header("--- 褒賞ウィンドウ ---")]
    public QuestAwardInfo m_AwardInfo;

    public QuestAwardInfo m_GroupAwardInfo;

    public QuestAwardInfo m_GroupAwardUIRoot;

    [SerializeField]
    private AnnouncementWindow announcement;

    public QuestData m_QuestData;

    /// <summary>
    /// Set by FadeInCallback when no result is pending. Update then waits for the group grid and
    /// plays the slide-in once.
    /// </summary>
    public bool m_isStart;

    //-------------------------------------------------------------------------------_
    private List<QuestGroupListData> m_QuestGroupListData = new List<QuestGroupListData>();
    /// <summary>
    /// Both the normal and special lists are rebuilt in full by their Init methods, so entries
    /// never carry over between builds.
    /// </summary>
    private List<QuestListData> m_QuestListData = new List<QuestListData>();

    private List<QuestGroupListData> m_SpecialQuestGroupListdata = new List<QuestGroupListData>();
    private List<QuestListData> m_SpecialQuestListData = new List<QuestListData>();
    //-------------------------------------------------------------------------------_
    private TweenPosition tweenPosition_right;
    /// <summary>
    /// Cached slide tweens of the right, left and top groups. Button handlers ignore taps while any
    /// of them is enabled, meaning a slide is still running.
    /// </summary>
    private TweenPosition tweenPosition_left;
    private TweenPosition tweenPosition_top;

    /// <summary>
    /// クエストの開始，再開を行うシーン
    /// </summary>
    /// <returns>The start.</returns>
    IEnumerator Start()
    {
        // Starts fully faded out so the panels can be placed off-screen before anything is
        // visible.
        Singleton<FadeManager>.Instance.FadeOut(0, null);

        // Yields one frame at a time until the scene load has finished, so the UIPanel size read
        // below is the loaded one.
        while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad)
            yield return true;

        // The left group is placed one screen width to the left and the right and top groups one
        // width to the right. SetStartToCurrentValue makes each forward tween start from that
        // off-screen spot, so PlayForward slides it in.
        float screen_Width = m_QuestUiRoot.GetComponent<UIPanel>().GetViewSize().x;
        m_LeftMoveGroup.transform.localPosition = new Vector3(-screen_Width, 0f, 0f);
        m_LeftMoveGroup.SetStartToCurrentValue();
        m_RightMoveGroup.transform.localPosition = new Vector3(screen_Width, 0f, 0f);
        m_RightMoveGroup.GetComponent<TweenPosition>().SetStartToCurrentValue();
        m_TopMoveGroup.transform.localPosition = new Vector3(screen_Width, 0f, 0f);
        m_TopMoveGroup.GetComponent<TweenPosition>().SetStartToCurrentValue();
        // The group list starts at the origin inside the right group, and the quest list waits one
        // width to its right until a group is picked.
        m_QuestGroup.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_Quest.gameObject.transform.localPosition = new Vector3(screen_Width, 0f, 0f);

        tweenPosition_right = m_RightMoveGroup.GetComponent<TweenPosition>();
        tweenPosition_left = m_LeftMoveGroup.GetComponent<TweenPosition>();
        tweenPosition_top = m_TopMoveGroup.GetComponent<TweenPosition>();
        yield return true;

        // InitQuestScene runs through StartGame, after the tween references above are cached.
        Singleton<GameStateManager>.Instance.StartGame(InitQuestScene);       
    }

    void Update()
    {
        // Both conditions are needed: the fade-in has to be done and the group grid has to exist,
        // so panels never slide in empty. Clearing the flag makes the slide-in play only once.
        if (m_isStart && m_QuestGroup.m_Grid.m_isCreate)
        {
            m_isStart = false;
            m_TopMoveGroup.Forward();
            m_RightMoveGroup.Forward();
            m_LeftMoveGroup.PlayForward();
        }
    }

    /// <summary>
    /// シーンの初期化(試合終了後なら結果処理を行う)
    /// </summary>
    private void InitQuestScene()
    {
        // Entering a ranking view from here returns to Top by default.
        m_OldState = DrawState.Top;
        // After a finished match, EndMatch runs first and calls GetQuestInfo when done, so the
        // quest data it fetches already reflects the match result.
        if (GameDecisions.GameDecision.EndGameCheck())
        {
            MatchGame.Instance.EndMatch(TeamUtility._MatchType, GetQuestInfo);
            m_State = DrawState.Result;
        }
        else
        {
            GetQuestInfo();
            m_State = DrawState.Top;
        }
    }

    /// <summary>
    /// クエスト情報の取得
    /// </summary>
    private void GetQuestInfo()
    {
        // Points the shared menu back button at SetGrandMenuBack for as long as this scene is
        // active.
        Singleton<GrandMenuManager>.Instance.BackCallback = SetGrandMenuBack;
        MessageQuestGet request = new MessageQuestGet((Message message) =>
        {
            // The response is handled in a coroutine because building the lists waits on the grid
            // being created. Returning true reports the message as handled.
            StartCoroutine(QuestGetCallback(message));
            return true;
        }, null);
        request.Send();
    }

    /// <summary>
    /// クエスト情報取得後の処理
    /// </summary>
    /// <param name="_message">受信メッセージ</param>
    private IEnumerator QuestGetCallback(Message _message)
    {
        MessageQuestGet quest = (MessageQuestGet)_message;
        // QUEST_END_AT holds the end of the quest period as a date string. A missing constant
        // becomes "0", which skips the end check.
        GameConstantData constantData = ManagerBase<GameConstants, GameConstantData>.Get("QUEST_END_AT");
        string questEndAt = constantData != null ? constantData.stringValue : "0";
        Debug.Log("Quest_END " + questEndAt);

        if (questEndAt != "0")
        {
            System.DateTime endAt = System.DateTime.Parse(questEndAt);
            Debug.Log("end_at " + endAt.ToString());
            Debug.Log("end_at@utc" + endAt.ToUniversalTime());
            Debug.Log("now " + _message.ServerTime.ToLocalTime().ToString());
            Debug.Log("now@utc " + _message.ServerTime.ToString());

            //クエスト期間終了
            if (_message.ServerTime >= endAt.ToUniversalTime())
            {
                // Stores the ended flag in PlayerPrefs before leaving, then goes to the
                // SpecialMatch scene. Without weekly or monthly results it leaves at once.
                // Otherwise a one-button dialog is shown first, and both its button and the
                // Android back key lead to the same scene.
                PlayerPrefs.SetInt("QUEST_END", 1);
                if (quest.AllData.UserQuestMonthlyResult == null && quest.AllData.UserQuestWeeklyResult == null)
                {
                    Singleton<GameStateManager>.Instance.GotoScene(GameScene.SpecialMatch);
                    yield break;
                }

                Singleton<GameStateManager>.Instance.CallBackAndroidKey = () =>
                {
                    Singleton<GameStateManager>.Instance.GotoScene(GameScene.SpecialMatch);
                };
                SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("QUEST_NORMAL_MORATORIUM"), () =>
                {
                    SimpleDialogManager.Instance.Exit(() =>
                    {
                        Singleton<GameStateManager>.Instance.GotoScene(GameScene.SpecialMatch);
                    });
                }, null);
                yield break;
            }
        }

        // The rest runs only while the quest period is open.
        m_QuestData = quest.AllData;
        // Special mode is picked only when the last selection was a special quest and special
        // groups exist. Otherwise m_Type keeps its serialized value.
        if (Singleton<GameStateManager>.Instance.SpecialQuestId > 0 && m_QuestData.SpecialQuestGroups.Count > 0)
        {
            m_Type = QuestType.Special;
        }
        m_ReaguInfo.SetReagueInfo(m_QuestData.UserQuestResult);
        // CheckResult sets m_isResult, which decides below whether award handling waits for the
        // result effect and whether FadeInCallback starts the slide-in.
        m_Result.CheckResult();

        // InitQuestTop builds both list sets and the group grid before the fade-in, so the first
        // frame shown is already filled.
        yield return StartCoroutine(InitQuestTop());
        yield return 0;

        if (m_Result.m_isResult)
        {
            // With a result on screen, drops and group awards are held until the result effect
            // ends. The award window starts scaling only if DropCheck has already built it.
            m_Result.m_ResultView.effectCallback = () =>
            {
                DropCheck();
                if (m_AwardInfo.m_isCreateEnd)
                {
                    m_AwardInfo.StartScale();
                }
            };
        }
        else
        {
            DropCheck();
        }

        if (m_Type == QuestType.Special)
        {
            // In special mode the button shows the normal label as its switch target, and the
            // title names the special mode.
            m_QuestButtonTitle.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("QUEST_MATCH_NORMAL");
            m_QuestTitle.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("QUEST_MATCH_SPECIAL");
        }

        Singleton<FadeManager>.Instance.FadeIn(0.5f, FadeInCallback);
        Debug.Log("<color=lime>MessageQuestGet is OK!!</color>");
    }

    /// <summary>
    /// Shows the pending weekly and monthly league announcements. When both exist, the weekly popup
    /// gets the previous league id from the monthly result, and the monthly popup opens only after
    /// the weekly one closes. A weekly result alone uses the current league id. Each closing
    /// callback nulls the results it showed, so a later call shows nothing again.
    /// </summary>
    public void CheckTotalResult()
    {
        if (m_QuestData.UserQuestWeeklyResult != null)
        {
            //週＆月リザルトあり
            if (m_QuestData.UserQuestMonthlyResult != null)
            {
                Debug.LogWarning("Weekly&Monthly");
                announcement.PopUp(m_QuestData.UserQuestWeeklyResult, m_QuestData.UserQuestMonthlyResult.league_up_down.previous_league_id, () =>
                {
                    announcement.PopUp(m_QuestData.UserQuestMonthlyResult, () =>
                    {
                        m_QuestData.UserQuestMonthlyResult = null;
                        m_QuestData.UserQuestWeeklyResult = null;
                    });
                });
            }
            else
            {
                Debug.LogWarning("Weekly");
                announcement.PopUp(m_QuestData.UserQuestWeeklyResult, m_QuestData.UserQuestResult.league_id, ()=>
                {
                    m_QuestData.UserQuestWeeklyResult = null;
                });
            }
        }
        else if (m_QuestData.UserQuestMonthlyResult != null)
        {
            Debug.LogWarning("Monthly");
            announcement.PopUp(m_QuestData.UserQuestMonthlyResult, ()=>
            {
                m_QuestData.UserQuestMonthlyResult = null;
            });
        }
    }

    /// <summary>
    /// Dropped items come before group awards. The drop window is filled from
    /// GameStateManager.QuestAwards, and that list is cleared right after, so the same drops are
    /// never shown twice. Group awards are set up in both branches, and their list is cleared in
    /// the same way. The level-up check of the result view runs after the drop window closes, or at
    /// once when there are no drops and a result is showing.
    /// </summary>
    public void DropCheck()
    {      
        //ドロップアイテムを優先する
        if (m_AwardInfo.CheckDropAward())
        {
            m_AwardInfo.SetAwardWindow(Singleton<GameStateManager>.Instance.QuestAwards, null);
            EventDelegate.Add(m_AwardInfo.GetComponent<TweenScale>().onFinished, () =>
            {
                // onFinished fires for both the open and the close tween, so only a finished
                // shrink to x scale 0 counts as closing. Clearing the handlers keeps it from
                // running again on a later tween.
                if (m_AwardInfo.transform.localScale.x == 0)
                {
                    m_Result.m_ResultView.LevelUpCheck();
                    m_AwardInfo.GetComponent<TweenScale>().onFinished.Clear();
                    m_AwardInfo.transform.parent.gameObject.SetActive(false);
                }
            });
            Singleton<GameStateManager>.Instance.QuestAwards.Clear();

            if (m_GroupAwardInfo.CheckGroupAward())
            {
                m_GroupAwardInfo.SetAwardWindow(Singleton<GameStateManager>.Instance.QuestGroupAwards,
                    () =>
                    {
                        m_GroupAwardInfo.m_AwardUIRoot.SetActive(false);
                    });
                Singleton<GameStateManager>.Instance.QuestGroupAwards.Clear();
            }
        }

        else
        {
            if (m_Result.m_isResult)
            {
                m_Result.m_ResultView.LevelUpCheck();
            }

            if (m_GroupAwardInfo.CheckGroupAward())
            {
                m_GroupAwardInfo.SetAwardWindow(Singleton<GameStateManager>.Instance.QuestGroupAwards,
                    () =>
                    {
                        m_GroupAwardInfo.m_AwardUIRoot.SetActive(false);
                    });
                Singleton<GameStateManager>.Instance.QuestGroupAwards.Clear();
            }
        }
    }

    public void FadeInCallback()
    {       
        // With a result pending, the slide-in is not started here and the result flow continues
        // instead.
        if (!m_Result.m_isResult)
        {
            m_isStart = true;
        }
    }

    /// <summary>
    /// クエストトップの初期化
    /// </summary>
    IEnumerator InitQuestTop()
    {
        // Both normal and special lists are built every time, so OnClickChangeQuestButton can
        // switch modes without refetching.
        InitGroupListData();
        InitSpecialGroupListData();

        if (m_Type == QuestType.Special)
        {
            yield return StartCoroutine(m_QuestGroup.InitList(m_SpecialQuestGroupListdata, OnSpecialGroupListCallback));
        }
        else
        {
            yield return StartCoroutine(m_QuestGroup.InitList(m_QuestGroupListData, OnGroupListCallback));
        }
        yield return true;
    }

    /// <summary>
    /// Fades the scene in again with the same callback as the first fade-in.
    /// </summary>
    public void AwardSetEndCallback()
    {
        Singleton<FadeManager>.Instance.FadeIn(0.5f, FadeInCallback);
    }

    /// <summary>
    /// クエストグループボタン
    /// </summary>
    /// <param name="_id">データのId</param>
    /// <param name="_groupId">グループのId</param>
    public void OnGroupListCallback(int _id ,int _groupId)
    {
        // Taps during a slide are dropped, because the right group would otherwise be told to
        // change while it is still moving.
        if (tweenPosition_right.enabled || tweenPosition_left.enabled || tweenPosition_top.enabled)
        {
            return;
        }
        // _id is the entry's index in the sorted list and _groupId its group id. The title later
        // uses the id, and the quest callbacks use the index.
        m_GroupId = _groupId;
        m_GroupListIndex = _id;
        InitQuestListData(m_QuestGroupListData[_id]);
        m_Quest.InitList(m_QuestListData, OnQuestListCallback);
        m_State = DrawState.Quest;
        // Slides the quest list into the right group, and scales the quest button with its forward
        // tween. The title fades out, and MoveEndTitleAlphaToQuest swaps the text to the group
        // name and fades it back in.
        m_RightMoveGroup.Change(m_Quest.gameObject, null);
        m_QuestButton.GetComponent<TweenScale>().PlayForward();
        m_QuestTitle.GetComponent<TweenAlpha>().SetOnFinished(MoveEndTitleAlphaToQuest);
        m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// スペシャルクエストグループボタン
    /// </summary>
    public void OnSpecialGroupListCallback(int _id, int _groupId)
    {
        // Same flow as OnGroupListCallback, but it reads the special group list and builds special
        // quests.
        if (tweenPosition_right.enabled || tweenPosition_left.enabled || tweenPosition_top.enabled)
        {
            return;
        }
        m_GroupId = _groupId;
        m_GroupListIndex = _id;
        InitSpecialQuestListData(m_SpecialQuestGroupListdata[_id]);
        m_Quest.InitList(m_SpecialQuestListData, OnSpecialQuestListCallback);
        m_State = DrawState.Quest;
        m_RightMoveGroup.Change(m_Quest.gameObject, null);
        m_QuestButton.GetComponent<TweenScale>().PlayForward();
        m_QuestTitle.GetComponent<TweenAlpha>().SetOnFinished(MoveEndTitleAlphaToQuest);
        m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// クエストボタン
    /// </summary>
    /// <param name="_id">Listのindex</param>
    public void OnQuestListCallback(int _id)
    {
        // Taps on the quest list are ignored unless the quest screen is showing.
        if (m_State != DrawState.Quest)
            return;

        // Fills the confirmation panel and records the pick in GameStateManager. SpecialQuestId is
        // zeroed, so the next visit opens in normal mode and MoveEndTopLeftSet takes the
        // normal-quest branch.
        m_SelectInfo.DrawSelectInfo(m_QuestGroupListData[m_GroupListIndex], m_QuestListData[_id], false);
        Singleton<GameStateManager>.Instance.QuestId = m_QuestListData[_id].questId;
        Singleton<GameStateManager>.Instance.SpecialQuestId = 0;
        Singleton<GameStateManager>.Instance.GroupId = m_QuestGroupListData[m_GroupListIndex].id;
    }

    /// <summary>
    /// スペシャルクエストボタン
    /// </summary>
    /// <param name="_id">Listのindex</param>
    public void OnSpecialQuestListCallback(int _id)
    {
        // The reverse of OnQuestListCallback: QuestId is zeroed and SpecialQuestId set, so the
        // next visit opens in special mode. Unlike the normal version it does not check m_State.
        m_SelectInfo.DrawSelectInfo(m_SpecialQuestGroupListdata[m_GroupListIndex], m_SpecialQuestListData[_id], true);
        Singleton<GameStateManager>.Instance.QuestId = 0;
        Singleton<GameStateManager>.Instance.SpecialQuestId = m_SpecialQuestListData[_id].questId;
        Singleton<GameStateManager>.Instance.GroupId = m_SpecialQuestGroupListdata[m_GroupListIndex].id;
    }

    /// <summary>
    /// チェンジボタンを押したとき
    /// </summary>
    public void OnClickChangeQuestButton()
    {
        // Toggles between normal and special mode. Normal to special sets SwitchSp and special to
        // normal sets Top, and both let the back handler treat the screen as the group list.
        if (tweenPosition_right.enabled || tweenPosition_left.enabled || tweenPosition_top.enabled)
        {
            return;
        }
        if (m_Type == QuestType.Normal)
        {
            m_Type = QuestType.Special;
            m_State = DrawState.SwitchSp;
        }
        else
        {
            m_Type = QuestType.Normal;
            m_State = DrawState.Top;
        }

        // The group list is rebuilt only after the right group has finished its change, from the
        // lists already made in InitQuestTop.
        m_RightMoveGroup.Change(null, () =>
        {
            if (m_Type == QuestType.Special)
            {
                StartCoroutine(m_QuestGroup.InitList(m_SpecialQuestGroupListdata, OnSpecialGroupListCallback));
            }
            else
            {
                StartCoroutine(m_QuestGroup.InitList(m_QuestGroupListData, OnGroupListCallback));
            }
        });

        // MoveEndButtonLabel sets the label for the new mode and reverses this scale. The title
        // fades out, and MoveEndTitleAlpha swaps its text.
        m_QuestButtonTitle.GetComponent<TweenScale>().PlayForward();
        m_QuestTitle.GetComponent<TweenAlpha>().SetOnFinished(MoveEndTitleAlpha);
        m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// ランキングボタンを押したとき
    /// </summary>
    public void OnClickRankButton()
    {
        // Only the right group's slide is checked here. The current state is saved so the back
        // handler can return to it, then every menu group slides out. MoveEndTopLeftSet builds the
        // ranking once the state is Ranking.
        TweenPosition rank = m_RightMoveGroup.GetComponent<TweenPosition>();
        if (rank.enabled)
        {
            return;
        }
        m_OldState = m_State;
        m_State = DrawState.Ranking;
        m_LeftMoveGroup.PlayReverse();
        m_RightMoveGroup.Reverse();
        m_TopMoveGroup.Reverse();
    }

    /// <summary>
    /// 今月の褒賞ボタンを押したとき
    /// </summary>
    public void OnClickRankingAward()
    {
        // Shows the monthly award tab. Inside the award screen, pressing it while weekly is shown
        // switches to monthly, and pressing it again on monthly does nothing. From any other
        // screen it opens on monthly.
        if (m_State == DrawState.RankingAward)
        {
            if (m_RankingAward.isWeekly)
            {
                m_RankingAward.isWeekly = false;
            }
            else
            {
                return;
            }
        }else
        {
            m_RankingAward.isWeekly = false;
        }
        // Clears the title's finish handlers so fading the title out does not also change its
        // text.
        m_QuestTitle.GetComponent<TweenAlpha>().onFinished.Clear();
        m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
        m_QuestTitleLight.GetComponent<TweenAlpha>().PlayForward();

        // When switching tabs inside the award screen, m_OldState is set to RankingAward itself.
        m_OldState = m_State;
        m_State = DrawState.RankingAward;
        m_RankingAward.InitRankingAward(m_QuestData.MonthlyScheduleData, m_QuestData.WeeklyScheduleData, m_QuestData.UserQuestResult.league_id);
    }

    /// <summary>
    /// 今週の褒賞ボタンを押したとき
    /// </summary>
    public void OnClickWeeklyAward()
    {
        // Weekly counterpart of OnClickRankingAward. A repeat press while weekly is already shown
        // returns before anything is rebuilt.
        if (m_State == DrawState.RankingAward)
        {
            if (m_RankingAward.isWeekly)
            {
                return;
            }
            else
            {
                m_RankingAward.isWeekly = true;
            }
        }
        else
        {
            m_RankingAward.isWeekly = true;
        }
        m_QuestTitle.GetComponent<TweenAlpha>().onFinished.Clear();
        m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
        m_QuestTitleLight.GetComponent<TweenAlpha>().PlayForward();

        m_OldState = m_State;
        m_State = DrawState.RankingAward;
        m_RankingAward.InitRankingAward(m_QuestData.MonthlyScheduleData, m_QuestData.WeeklyScheduleData, m_QuestData.UserQuestResult.league_id);
    }

    /// <summary>
    /// Opens the quest help page in the in-app web view.
    /// </summary>
    public void ShowHelp()
    {
        CTWebView.Instance.LoadUrl(NetworkDefine.UrlHelpQuest);
        CTWebView.Instance.Show(null);
    }

    /// <summary>
    /// 戻る設定
    /// </summary>
    public void SetGrandMenuBack()
    {
        // Back button handler. In each state the topmost open element is closed first, and the
        // screen is left only when nothing is open.
        switch (m_State)
        {
            case DrawState.Result:
                // Result priority: the effect is skipped first, then the drop award window is
                // dismissed, then an open popup is closed. Only then are leftover drop awards
                // discarded and the result flow moves on.
                if (m_Result.m_ResultView.m_effect.gameObject.activeSelf)
                {
                    m_Result.m_ResultView.OnEffectCompleted();
                    break;
                }
                else if (m_AwardInfo.m_isCreateEnd)
                {
                    m_AwardInfo.OnClickButton();
                    break;
                }
                else if (m_Result.m_ResultView.PopuOpenCheck())
                {
                    m_Result.m_ResultView.ClosePopup(); 
                    break;
                }
                else
                {
                    if (Singleton<GameStateManager>.Instance.QuestAwards != null)
                    {
                        Singleton<GameStateManager>.Instance.QuestAwards.Clear();
                    }
                    m_Result.NextCallBackResult();
                    break;
                }
            case DrawState.Top:
            case DrawState.SwitchSp:
                // On the group list, an open group award window is closed first. Without a result
                // the scene goes to the Top scene, and with one the result flow continues.
                if (m_GroupAwardInfo.m_isCreateEnd)
                {
                    m_GroupAwardInfo.OnClickButton();
                    break;
                }
                else if (!m_Result.m_isResult)
                {
                    Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top);
                    break;
                }
                else
                {
                    m_Result.NextCallBackResult();
                    break;
                }
            case DrawState.Quest:
                // An open confirmation panel is answered "no". Otherwise the group list slides
                // back in, the quest button scales back, and the title fades out and then returns
                // with the mode's title text.
                if (m_SelectInfo.IsAnimFinish)
                {
                    m_SelectInfo.OnClickNoButton();
                    break;
                }
                else
                {
                    Debug.Log("DrawState.Quest");
                    m_State = DrawState.Top;
                    m_RightMoveGroup.Change(m_QuestGroup.gameObject, null);
                    m_QuestButton.GetComponent<TweenScale>().PlayReverse();
                    m_QuestTitle.GetComponent<TweenAlpha>().SetOnFinished(MoveEndTitleAlpha);
                    m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
                    break;
                }                
            case DrawState.Ranking:
                // From the ranking top the state returns to m_OldState: Quest stays Quest and
                // anything else becomes Top. Coming from the award screen, the group list and top
                // group are put back and the title is reset at once. MoveEndRankingSet then slides
                // the menu back once the ranking sets reverse.
                if (m_RankGroup.CheckRankingTop())
                {
                    m_State = DrawState.Top;
                    if (m_OldState == DrawState.Quest)
                    {
                        m_State = DrawState.Quest;
                    }

                    if (m_OldState == DrawState.RankingAward)
                    {
                        m_State = DrawState.Top;
                        m_RightMoveGroup.Insert(m_QuestGroup.gameObject);
                        m_TopMoveGroup.Insert(m_TopGroup);
                        MoveEndTitleAlpha();
                        m_QuestTitle.GetComponent<TweenAlpha>().PlayReverse();
                        m_QuestTitleLight.GetComponent<TweenAlpha>().PlayReverse();
                    }
                    m_RankLeftSet.PlayReverse();
                    m_RankRightSet.PlayReverse();
                    break;
                }
                else if (m_RankGroup.CheckOwnerInfo())
                {
                    m_RankGroup.OwnerToRanking();
                    break;
                }
                else
                {
                    m_RankGroup.OnBackRankingList();
                    break;
                }               
            case DrawState.RankingAward:
                Debug.Log("DrawState.RankingAward");
                // The state becomes Top before the award screen closes, so other handlers see Top
                // while the award screen leaves. The callback restores the title, title light and
                // quest button tweens.
                m_State = DrawState.Top;
                m_RankingAward.AwardToQuestTop(m_QuestGroup.gameObject, m_TopGroup, () =>
                    {
                        m_QuestTitle.GetComponent<TweenAlpha>().PlayReverse();
                        m_QuestTitleLight.GetComponent<TweenAlpha>().PlayReverse();
                        m_QuestButton.GetComponent<TweenScale>().PlayReverse();
                        m_QuestTitle.GetComponent<TweenAlpha>().SetOnFinished(MoveEndTitleAlpha);
                        m_QuestTitle.GetComponent<TweenAlpha>().PlayForward();
                    });           
                break;
            case DrawState.Match:
                Debug.Log("DrawState.Match");
                // From the match info view, back fades out, hides the match UI, restores the quest
                // UI and bottom menu, and fades in. The state goes back to Quest only inside the
                // fade-out callback.
                if (m_MatchInfo.m_InfoState == QuestMatchInfo.MatchInfoState.MatchInfo)
                {
                    Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
                        {
                            m_State = DrawState.Quest;
                            m_MatchInfoRoot.SetActive(false);
                            m_QuestUiRoot.SetActive(true);
                            Singleton<GrandMenuManager>.Instance.BottomSet.SetActive(true);
                            Singleton<FadeManager>.Instance.FadeIn(0.5f);
                            Singleton<GrandMenuManager>.Instance.ClearNextButton();
                        });
                }
                else
                {
                    // Outside the MatchInfo state, back closes only the item dialog and stays on the
                    // match screen.
                    m_MatchInfo.m_InfoState = QuestMatchInfo.MatchInfoState.MatchInfo;
                    m_MatchInfo.CloseItemUseDialog();
                }
                break;
        }
    }

    /// <summary>
    /// 次へボタンを押したら
    /// </summary>
    public void OnClickNextGameButton()
    {
        // The state before this press is kept in m_OldState.
        m_OldState = m_State;
        m_State = DrawState.Top;
    }

    /// <summary>
    /// YESボボタンを押したら
    /// </summary>
    public void OnClickSelectYes()
    {
        // Entering Match makes the back button handle the match info and item dialog views.
        m_State = DrawState.Match;
    }

    /// <summary>
    /// 移動が終了したら
    /// </summary>
    public void MoveEndTopLeftSet()
    {
        // What runs depends on m_State when this is called. In Ranking it fills the ranking with
        // the player's quest result. In Top or Result a prepared group award window is shown
        // first, and CheckTotalResult runs when the window or the social share step ends.
        if (m_State == DrawState.Ranking)
        {
            m_RankGroup.InitRankingGroup(m_QuestData.UserQuestResult);
        }
        else if (m_State == DrawState.Top || m_State == DrawState.Result)
        {
            if (m_GroupAwardInfo.m_isCreateEnd)
            {
                int groupId = 0;
                string tweetText = string.Empty;
                string feedText = string.Empty;

                // QuestId is checked before SpecialQuestId. The group id comes from the picked
                // quest, and the group name is looked up in the normal or special name table to
                // match. With both ids 0, groupId stays 0 and both texts stay empty.
                if (Singleton<GameStateManager>.Instance.QuestId != 0)
                {
                    groupId = Quests.Get(Singleton<GameStateManager>.Instance.QuestId).quest_group_id;
                    tweetText = string.Format(TextDataManagerBase<TextResources>.Change("SNS_QUEST_POP"), TextDataManagerBase<QuestGroupNames>.Change(groupId));
                    feedText = string.Format(TextDataManagerBase<TextResources>.Change("SNS_QUEST_FEED"), Singleton<GameStateManager>.Instance.User.Value.nickname, TextDataManagerBase<QuestGroupNames>.Change(groupId));
                }
                else if (Singleton<GameStateManager>.Instance.SpecialQuestId != 0)
                {
                    groupId = SpecialQuests.Get(Singleton<GameStateManager>.Instance.SpecialQuestId).special_quest_group_id;
                    tweetText = string.Format(TextDataManagerBase<TextResources>.Change("SNS_QUEST_POP"), TextDataManagerBase<SpecialQuestGroupNames>.Change(groupId));
                    feedText = string.Format(TextDataManagerBase<TextResources>.Change("SNS_QUEST_FEED"), Singleton<GameStateManager>.Instance.User.Value.nickname, TextDataManagerBase<SpecialQuestGroupNames>.Change(groupId));
                }

                // The texts are captured by the lambda, so the share dialog uses the values
                // computed here even if the ids change later.
                m_GroupAwardInfo.endCallback = () =>
                {
                    SNSLinkManager.Instance.Open(tweetText, feedText, NetworkDefine.UrlOfficial, CheckTotalResult);
                };
                m_GroupAwardInfo.StartScale();   
            }
            else
            {
                CheckTotalResult();
            }
        }
    }

    /// <summary>
    /// ランキング画面から戻った時
    /// </summary>
    public void MoveEndRankingSet()
    {
        // Only Top and Quest slide the menu back. In any other state the menu stays hidden when
        // the ranking sets finish moving.
        if (m_State == DrawState.Top || m_State == DrawState.Quest)
        {
            Debug.Log("ランキングセットの移動終了コールバック");
            m_LeftMoveGroup.PlayForward();
            m_RightMoveGroup.Forward();
            m_TopMoveGroup.Forward();
        }
    }

    /// <summary>
    /// クエストボタンラベルを変更
    /// </summary>
    public void MoveEndButtonLabel()
    {
        // The button names the mode it switches to, so normal mode shows the special label and
        // special mode shows the normal label.
        if (m_Type == QuestType.Normal)
        {
            m_QuestButtonTitle.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("QUEST_MATCH_SPECIAL");
        }
        else
        {
            m_QuestButtonTitle.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("QUEST_MATCH_NORMAL");
        }
        m_QuestButtonTitle.GetComponent<TweenScale>().PlayReverse();
    }

    /// <summary>
    /// クエストタイトルを変更
    /// </summary>
    public void MoveEndTitleAlpha()
    {
        // Sets the title to the current mode's name and fades it back in. Several fade-out paths
        // register this as their finish handler.
        if (m_Type == QuestType.Normal)
        {
            m_QuestTitle.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("QUEST_MATCH_NORMAL");
        }
        else
        {
            m_QuestTitle.GetComponent<UILabel>().text = TextDataManagerBase<TextResources>.Change("QUEST_MATCH_SPECIAL");
        }
        m_QuestTitle.GetComponent<TweenAlpha>().PlayReverse();
    }


    /// <summary>
    /// Sets the title to the picked group's name, using m_GroupId in the normal or special name
    /// table to match m_Type, and fades it back in.
    /// </summary>
    public void MoveEndTitleAlphaToQuest()
    {
        if (m_Type == QuestType.Normal)
        {
            m_QuestTitle.GetComponent<UILabel>().text = TextDataManagerBase<QuestGroupNames>.Change(m_GroupId);
        }
        else
        {
            m_QuestTitle.GetComponent<UILabel>().text = TextDataManagerBase<SpecialQuestGroupNames>.Change(m_GroupId);
        }

        m_QuestTitle.GetComponent<TweenAlpha>().PlayReverse();
    }

    #region InitList

    /// <summary>
    /// クエストグループを作成する(初回か再開か)
    /// </summary>
    private void InitGroupListData()
    {
        // Builds the normal group list from the player's group records. With no records it shows
        // only group 1, marked as first. Otherwise every record is listed, and if the last record
        // is complete and more groups exist, the next group id is added. Example: records for
        // groups 1 and 2, group 2 complete, 5 groups in all: group 3 is added as new, and the
        // sorted list is 3, 2, 1.
        QuestGroupListData temp;
        List<QuestUserGroupData> questGroupUserData = m_QuestData.UserQuestGroups;
        m_QuestGroupListData.Clear();

        if (questGroupUserData.Count == 0)
        {
            CreateGroupListData(1);
        }
        else
        {
            foreach (var data in questGroupUserData)
            {
                CreateGroupListData(data.quest_group_id, data);
            }

            if (questGroupUserData[questGroupUserData.Count - 1].complete_flg == 1)
            {
                if (questGroupUserData.Count < DataBase.QuestGroups.AllData.Count)
                {
                    CreateGroupListData(questGroupUserData[questGroupUserData.Count-1].quest_group_id + 1);
                }
            }
        }
        // Sorted by id, highest first, so the newest group is at index 0. Group callbacks index
        // into this sorted order.
        m_QuestGroupListData.Sort(SortQuestGroupList); 
    }

    /// <summary>
    /// スペシャルクエストグループを作る
    /// </summary>
    private void InitSpecialGroupListData()
    {
        // A group with unlock_id 0 is always listed. Any other group needs the player's record for
        // the group named by unlock_id, marked complete. The matching player record, if there is
        // one, sets the complete and first flags.
        List<SpecialQuestUserGroupData> SpecialQuestGroup = m_QuestData.UserSpecialQuestGroups;
        m_SpecialQuestGroupListdata.Clear();

        List<SpecialQuestGroupsData> specialQuestGroupsData = m_QuestData.SpecialQuestGroups;
        foreach (var group in specialQuestGroupsData)
        {
            if (group.unlock_id != 0)
            {
                var checkGroup = SpecialQuestGroup.FirstOrDefault(n => n.special_quest_group_id == group.unlock_id);
                if (checkGroup == null || checkGroup.complete_flg == 0)
                {
                    continue;
                }
            }

            SpecialQuestUserGroupData specialUserGroupData = null;
            if (SpecialQuestGroup.Count > 0)
            {
                specialUserGroupData = SpecialQuestGroup.FirstOrDefault(n => n.special_quest_group_id == group.special_quest_group_id);
            }

            var firstQuest = SpecialQuests.GetFirstQuestsData(group.special_quest_group_id);
            var questGroup = new QuestGroupListData();
            questGroup.id = group.special_quest_group_id;
            if (specialUserGroupData == null)
            {
                questGroup.complete = 0;
                questGroup.first = 1; 
            }
            else
            {
                questGroup.complete = specialUserGroupData.complete_flg;
                questGroup.first = 0;
            }
            questGroup.logoId = group.logo_id;
            // The name is looked up by the group id of the group's first quest.
            questGroup.name = TextDataManagerBase<SpecialQuestGroupNames>.Change(firstQuest.special_quest_group_id);
            questGroup.buttleLv = group.difficulty;
            System.DateTime endat = Utility.ToDateTime(group.end_at);
            Debug.Log("スペシャルクエスト終了時間 = " + Utility.ToDateTimeString(group.end_at));
            // The remaining time is measured against local device time. The largest unit is kept,
            // and each later test overwrites an earlier one. Example: 2 days 5 hours gives Days
            // with 2, 0 days 3 hours gives Hours with 3, and 0 days 0 hours 45 minutes gives
            // Minutes with 45. A past end time has negative parts, so it lands in Minutes with a
            // value of 0 or less.
            System.TimeSpan resulttime = endat.Subtract(System.DateTime.Now);
            Debug.Log("終了時までの時間 = " + resulttime.Days + "日" + resulttime.Hours + "時間" + resulttime.Minutes + "分" + resulttime.Seconds + "秒");
            questGroup.time = 0;

            if (resulttime.Days > 0)
            {
                questGroup.timeType = QuestGroupListData.TimeType.Days;
                questGroup.time = resulttime.Days;
            }
            if (resulttime.Days <= 0 && resulttime.Hours <= 23)
            {
                questGroup.timeType = QuestGroupListData.TimeType.Hours;
                questGroup.time = resulttime.Hours;

            }
            if (resulttime.Days <= 0 && resulttime.Hours <= 0)
            {
                questGroup.timeType = QuestGroupListData.TimeType.Minutes;
                questGroup.time = resulttime.Minutes;
            }
            questGroup.special = true;
            m_SpecialQuestGroupListdata.Add(questGroup);
        }
        // Same highest-id-first order as the normal group list.
        m_SpecialQuestGroupListdata.Sort(SortQuestGroupList);      
    }

    /// <summary>
    /// クエストグループデータの作成
    /// </summary>
    /// <param name="_groupId">グループId</param>
    /// <param name="_groupData">グループ情報</param>
    private void CreateGroupListData(int _groupId, QuestUserGroupData _groupData = null)
    {
        // Without a player record the group is marked new and incomplete, and with one it takes
        // the record's id and complete flag. Display fields always come from the QuestGroups table
        // entry for _groupId.
        QuestGroupListData temp = new QuestGroupListData();
        QuestGroupsData groupData = QuestGroups.Get(_groupId);

        if (_groupData == null)
        {
            temp.id = groupData.quest_group_id;
            temp.complete = 0;
            temp.first = 1;
        }
        else
        {
            temp.id = _groupData.quest_group_id;
            temp.complete = _groupData.complete_flg;
            temp.first = 0;
        }
        temp.logoId = groupData.logo_id;
        temp.name = groupData.name;
        temp.buttleLv = groupData.difficulty;
        temp.time = 0;
        temp.special = false;

        m_QuestGroupListData.Add(temp);
        temp = null;
    }

    /// <summary>
    /// スペシャルクエストグループデータの作成
    /// </summary>
    /// <param name="_groupId">グループId</param>
    /// <param name="_groupData">グループ情報</param>
    private void CreateSpecialGroupListData(int _groupId, SpecialQuestUserGroupData _groupData = null)
    {
        QuestGroupListData temp = new QuestGroupListData();
        QuestGroupsData groupData = QuestGroups.Get(_groupId);

        if (_groupData == null)
        {
            temp.id = groupData.quest_group_id;
            temp.complete = 0;
            temp.first = 1;
        }
        else
        {
            temp.id = _groupData.special_quest_group_id;
            temp.complete = _groupData.complete_flg;
            temp.first = 0;
        }
        temp.logoId = groupData.logo_id;
        temp.name = groupData.name;
        temp.buttleLv = groupData.difficulty;
        temp.time = 0;
        temp.special = true;
        m_QuestGroupListData.Add(temp);
        temp = null;
    }

    /// <summary>
    /// クエストデータを作成する
    /// </summary>
    /// <param name="_groupData">グループ情報</param>
    private void InitQuestListData(QuestGroupListData _groupData)
    {
        // With no quest records at all, the list holds only the first quest of group 1. Otherwise
        // the group's records are listed, and if the last one is complete and the group has more
        // quests, the quest with the next id is added. Example: records for quests 11 and 12 in a
        // five-quest group, 12 complete: quest 13 is added, and the sorted order is 13, 12, 11.
        m_QuestListData.Clear();
        if (m_QuestData.UserQuests.Count == 0)
        {
            QuestsData quest = Quests.GetFirstQuestsData(1);
            CreateQuestListData(quest);
        }
        else
        {
            List<QuestUserData> questUser = GetQuestUserData(_groupData.id);

            if (questUser.Count == 0)
            {
                QuestsData quest = Quests.GetFirstQuestsData(_groupData.id);
                CreateQuestListData(quest);
            }
            else
            {
                foreach (var data in questUser)
                {
                    QuestsData quest = Quests.Get(data.quest_id);
                    CreateQuestListData(quest, data);
                }

                if (questUser[questUser.Count - 1].complete_flg == 1)
                {
                    if (questUser.Count < Quests.GetQuestsData(_groupData.id).Count)
                    {
                        QuestsData quest = Quests.Get(questUser[questUser.Count - 1].quest_id + 1);
                        CreateQuestListData(quest);
                    }
                }
            }
        }
        m_QuestListData.Sort(SortQuestList);
    }

    /// <summary>
    /// スペシャルクエストデータを作成する
    /// </summary>
    /// <param name="_groupData">グループ情報</param>
    private void InitSpecialQuestListData(QuestGroupListData _groupData)
    {
        // Each quest of the group is listed unless it is locked. A quest with a non-zero unlock_id
        // needs a complete player record for that quest, so when the player has no special quest
        // records, every quest with an unlock is skipped.
        List<SpecialQuestUserData> questUser = m_QuestData.UserSpecialQuests;
        m_SpecialQuestListData.Clear();

        List<DataBase.SpecialQuestsData> quests = SpecialQuests.GetQuestsData(_groupData.id);
        foreach (var quest in quests)
        {
            if (quest.unlock_id != 0)
            {
                if (questUser.Count == 0)
                {
                    continue;
                }
                var checkQuest = questUser.FirstOrDefault(n => n.special_quest_id == quest.unlock_id);
                if (checkQuest == null || checkQuest.complete_flg == 0)
                {
                    continue;
                }
            }
            var questData = new QuestListData();
            SpecialQuestUserData questUserData = null;
            if (questUser.Count > 0)
            {
                questUserData = questUser.FirstOrDefault(n => n.special_quest_id == quest.special_quest_id);
            }

            if (questUserData == null)
            {
                questData.questId = quest.special_quest_id;
                questData.complete = 0;
                questData.first = 1;
            }
            else
            {
                questData.questId = questUserData.special_quest_id;
                questData.complete = questUserData.complete_flg;
                questData.first = 0;
            }

            questData.groupId = quest.special_quest_group_id;
            questData.name = TextDataManagerBase<SpecialQuestNames>.Change(quest.special_quest_id);
            questData.logoId = quest.logo_id;
            questData.questTeamId = quest.special_quest_team_id;
            questData.buttleLv = quest.difficulty;
            questData.time = 0;
            questData.special = true;

            m_SpecialQuestListData.Add(questData);
        }
        // Sorted highest quest id first, as with the normal quests.
        m_SpecialQuestListData.Sort(SortQuestList);      
    }

    /// <summary>
    /// クエストデータの作成
    /// </summary>
    /// <param name="_quests">クエスト情報</param>
    /// <param name="_questData">ユーザクエスト情報</param>
    private void CreateQuestListData(QuestsData _quests, QuestUserData _questData = null)
    {
        // With a player record the entry takes the record's id and complete flag and is not new.
        // Otherwise it is new and incomplete, and either way the display fields come from the
        // quest table row.
        QuestListData questData = new QuestListData();
        if (_questData == null)
        {
            questData.questId = _quests.quest_id;
            questData.complete = 0;
            questData.first = 1;
        }
        else
        {
            questData.questId = _questData.quest_id;
            questData.complete = _questData.complete_flg;
            questData.first = 0;
        }

        questData.groupId = _quests.quest_group_id;
        questData.name = _quests.name;
        questData.logoId = _quests.logo_id;
        questData.questTeamId = _quests.quest_team_id;
        questData.buttleLv = _quests.difficulty;
        questData.time = 0;
        questData.special = false;

        m_QuestListData.Add(questData);
        questData = null;
    }

    /// <summary>
    /// 指定したグループのユーザクエストデータ取得
    /// </summary>
    /// <param name="_groupId">グループID</param>
    public List<QuestUserData> GetQuestUserData(int _groupId)
    {
        // Keeps the server's order of the player's quest records. InitQuestListData relies on that
        // order when it treats the last match as the latest quest.
        List<QuestUserData> result = new List<QuestUserData>();

        List<QuestUserData> questUser = m_QuestData.UserQuests;

        foreach (var data in questUser)
        {
            if (data.quest_group_id == _groupId)
            {
                result.Add(data);
            }
        }
        return result;
    }

    /// <summary>
    /// Sort
    /// </summary>
    static int SortQuestList(QuestListData a, QuestListData b)
    { 
        // Descending by questId: a positive result puts a after b, so 7 comes before 3.
        return b.questId - a.questId;
    }

    /// <summary>
    /// Descending by group id, the same rule as SortQuestList.
    /// </summary>
    static int SortQuestGroupList(QuestGroupListData a, QuestGroupListData b)
    {
        return b.id - a.id;
    }

    private List<AwardData> SetAwardDammy()
    {
        List<AwardData> result = new List<AwardData>();
        AwardData temp;
        temp = new AwardData();
        temp.player_id = 0;
        temp.item_id = 1;
        temp.cnt = 1;
        result.Add(temp);
        temp = null;
        temp = new AwardData();
        temp.player_id = 1;
        temp.item_id = 0;
        temp.cnt = 0;
        result.Add(temp);
        temp = null;
        temp = new AwardData();
        temp.player_id = 2;
        temp.item_id = 0;
        temp.cnt = 0;
        result.Add(temp);
        temp = null;
        temp = new AwardData();
        temp.player_id = 3;
        temp.item_id = 0;
        temp.cnt = 0;
        result.Add(temp);
        temp = null;
        temp = new AwardData();
        temp.player_id = 4;
        temp.item_id = 0;
        temp.cnt = 0;
        result.Add(temp);

        return result;
    }

    #endregion
}
