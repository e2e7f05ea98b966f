/*
 * Drives the friendly and unfriendly match screen. It lists opponents and today's results, and it
 * hosts another user's detail view, the pre-match info view and the post-match result view. One
 * ViewType field decides what Back and list taps do. Start waits for the scene load and parks both
 * scroll lists off-screen, then InitFriendlyMatchScene either loads the opponent list or, when
 * returning from a match, shows the result view. SetupData resets flags that Update polls each
 * frame: the opponent request is sent first, and the result request only after the opponent
 * callback opens its gate. Most UI changes happen in callbacks from fades, dialogs, popups and
 * network messages, so the order in which they re-enter SetupData, ChangeState and the tween
 * helpers matters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using Popups;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using Network;
using ItemData = Network.ItemData;

/// <summary>
/// フレンドリー/アンフレンドリー画面クラス
/// </summary>
namespace RENLEZA.UserMatch
{
    public class FriendlyMatchScene : MonoBehaviour
    {
        #region デフォルト変数

        #region ステータス

        /// <summary>
        /// Current view. ChangeState is the only shown code that writes it, and BackStep,
        /// CallbackOtherDetailWindow and both anim-finish handlers branch on it.
        /// </summary>
        [Header("--- ステータス ---")] [SerializeField] private ViewType FriendlyMatchType;
        /// <summary>
        /// View before the last ChangeState. OnOwnerDetailCallbackEnd returns to it, and
        /// CallbackMessageGetOther uses it to pick which list to slide away. A ChangeState to the
        /// same view makes it equal to FriendlyMatchType.
        /// </summary>
        [SerializeField] private ViewType PrevFriendlyMatchType;

        #endregion ステータス

        #region Data

        /// <summary>
        /// Opponents from the last non-empty opponent response. List taps and OnMatchPreparation
        /// index into it by row position, so it must stay in the order the opponent table was built
        /// from.
        /// </summary>
        [Header("--- Data ---")]
        [SerializeField]
        FriendlyMatchOpponentData[] m_opponentUsers;
        /// <summary>
        /// Today's results from the last result response. The result table is built from it only
        /// while that table's pool is empty, and row taps in the Result view index into it by
        /// position.
        /// </summary>
        [SerializeField] FriendlyMatchResultData[] m_matchResultUsers;

        #endregion Data

        #region スクロールViewを持つpagenation

        /// <summary>
        /// Pooled opponent rows. OnRefresh kills this list and the opponent callback rebuilds it.
        /// </summary>
        [Header("--- 対戦相手リスト ---")]
        [SerializeField]
        CListPoolCreator m_FriendList;

        [Header("--- 対戦相手試合結果リスト ---")]
        [SerializeField]
        CListPoolCreator m_FriendResultList;

        #endregion スクロールViewを持つpagenation

        #region 他ユーザ詳細画面用オブジェクト

        [Header("--- 他ユーザー詳細Objectの親にするGameObject ---")]
        [SerializeField]
        private GameObject UIRootPopupObj;

        [Header("--- ユーザー詳細用プレハブ・保存用GameObject ---")]
        [SerializeField]
        private GameObject OwnerDetailPrefab;

        /// <summary>
        /// Detail object currently shown for another user, or null. OnOwnerDetailCallbackEnd treats
        /// null as nothing to close.
        /// </summary>
        private GameObject OwnerDatailObject;

        #endregion 他ユーザ詳細画面用オブジェクト

        #region Logo

        [Header("--- ユーザー詳細用のロゴ ---")]
        [SerializeField]
        private UISprite Logo;

        #endregion Logo

        #region ライトっぽい物

        [Header("--- 背景のライトっぽい画像(画面下部に表示するやつ) ---")]
        [SerializeField]
        UISprite DownLight;

        [Header("--- 背景のライトEFriendlyMatchっぽい画像(画面上部に表示するやつ) ---")]
        [SerializeField]
        private UISprite UpLight;

        #endregion ライトっぽい物

        #region 一番後ろのUI

        [Header("--- 一番後ろのUI Panel ---")]
        [SerializeField]
        private UIPanel BackgrondPanel;
        /// <summary>
        /// Visible width of the background panel. Start replaces the serialized value, and every
        /// slide offset in this class is derived from it.
        /// </summary>
        [SerializeField]
        private float m_backgroundWidth;

        #endregion 一番後ろのUI

        #region アニメーション用

        [Header("--- スクロールビューのアニメーション用 ---")]
        [SerializeField]
        private TweenPosition TwScrollViewParent;

        [Header("--- 結果スクロールビューのアニメーション用 ---")]
        [SerializeField]
        private TweenPosition TwResultScrollViewParent;

        /// <summary>
        /// Slide-in tween added to the detail object once its Init calls back. A destroyed
        /// component compares equal to null under Unity's overloaded equality, so a tween left from
        /// an earlier detail view counts as missing.
        /// </summary>
        private TweenPosition m_twOwnerObject;

        #endregion アニメーション用

        #region 更新ボタン

        [Header("--- 更新ボタン ---")]
        [SerializeField]
        UIButton m_updateButton;

        #endregion 更新ボタン

        #region 左右へ向ける矢印UI

        [Header("--- 対戦相手 -> 試合結果へのボタン上画像 ---")]
        [SerializeField]
        UISprite RightArrowSprite;
        [Header("--- 試合結果 -> 対戦相手へのボタン上画像 ---")]
        [SerializeField]
        UISprite LeftArrowSprite;

        #endregion 左右へ向ける矢印UI

        #region ボタンラベル、ユーザー画面ラベル

        [Header("--- 対戦相手 <-> 試合結果のボタン文字 ---")]
        [SerializeField]
        UILabel ButtonLabel;
        [Header("--- 画面右上にある対戦相手 <-> 本日の試合結果表示用 ---")]
        [SerializeField]
        UILabel OpponentSelectLabel;

        #endregion ボタンラベル、ユーザー画面ラベル

        #region 試合残り

        [Header("--- 試合数の表示 ---")]
        [SerializeField]
        private UILabel MatchCountLabel;
        /// <summary>
        /// Holds the remaining unfriendly match count in Index. It is created in SetupData, so it
        /// is null until then, and OnMatchAnimFinish does nothing for unfriendly matches before
        /// that.
        /// </summary>
        private CCursolController m_matchCount;

        #endregion 試合残り

        #region Blank

        [Header("--- データが空の時の表示用 ---")]
        [SerializeField]
        GameObject BlankBackgroundGroup;
        [Header("--- 何かしらのデータが無い時の表示用ラベル ---")]
        [SerializeField]
        UILabel BlankLabel;

        #endregion Blank

        #region 試合準備画面オブジェクト

        [Header("--- フレンドリーマッチ試合準備画面用オブジェクト ---")]
        [SerializeField]
        private FriendlyMatchInfo FriendMatchInfoObj;

        [Header("--- フレンドリーマッチ試合準備画面アクティブ制御用 ---")]
        [SerializeField]
        private GameObject RootMatchInfo;

        [Header("--- 一番後ろのUI Panelアクティブ制御用 ---")]
        [SerializeField]
        private GameObject RootBackObj;

        [Header("--- スクロールビューを子に持つRootオブジェクトのアクティブ制御用 ---")]
        [SerializeField]
        private UIRoot RootFrontObj;

        #endregion 試合準備画面オブジェクト

        #region 結果画面オブジェクト

        [Header("--- 試合結果のRoot ---")]
        [SerializeField]
        private UIRoot ResultViewRootObj;
        [Header("--- 試合結果の処理クラス ---")]
        [SerializeField]
        private ResultView ResultViewObj;

        #endregion 結果画面オブジェクト

        #region 申請確認画面のObject

        [Header("--- 申請確認用ポップアップ ---")]
        [SerializeField]
        private FriendlyProposePopup ProposePopup;

        #endregion 申請確認画面のObject

        #region システム系のフラグ

        /// <summary>
        /// Set by SetUpFriendlyMatchScene. InitFriendlyMatchScene keeps yielding until it is true,
        /// including while EndMatch has not yet called back.
        /// </summary>
        private bool m_setupCompleted = false;
        /// <summary>
        /// Gate for the request sequence in Update; nothing is requested while this is false.
        /// </summary>
        private bool m_isMsgGetStatusEnd = false;
        /// <summary>
        /// True once the opponent request has been sent, or when that request is to be skipped. The
        /// result request is only considered after this is true.
        /// </summary>
        private bool m_isMsgGetOpponentsStart = false;
        /// <summary>
        /// Starts true so results are not requested until the opponent callback, or a path that
        /// skips opponents, sets it false.
        /// </summary>
        private bool m_isMsgGetResultStart = true;
        /// <summary>
        /// When false, Update never requests results. SetupData sets it from whether the remaining
        /// match count changed.
        /// </summary>
        private bool m_isResultListUpdate = true;
        /// <summary>
        /// The login and challenged label alphas take turns in Update. Only one of these two Move
        /// flags is true at a time, and both share m_isReverseLogin.
        /// </summary>
        private bool m_isLoginMove = false;
        private bool m_isChallengedMove = false;
        private bool m_isReverseLogin = false;
        /// <summary>
        /// Starts at full, so the first cycle fades the login label out before the challenged label
        /// fades in.
        /// </summary>
        private float loginAnimAlpha = 1f;
        private float challengedAnimAlpha = 0;

        #endregion システム系のフラグ

        #region ビュータイプ

        /// <summary>
        /// Each text property looks its key up in TextDataManager on every access, so a label set
        /// from one takes the text current at that moment.
        /// </summary>
        public static string FriendlyOpponentSelectText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_GAMEPARTNER_SELECT_RENEWAL"); }
        }
        public static string UnFriendlyOpponentSelectText
        {
            get { return TextDataManager.Change("UNFRIENDLYMATCH_GAMEPARTNER_SELECT"); }
        }
        public static string GameResultButtonText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_GAME_RESULT_BUTTON"); }
        }
        public static string FriendlyNoMatchText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_NO_MATCH"); }
        }
        public static string UnFriendlyNoMatchText
        {
            get { return TextDataManager.Change("UNFRIENDLYMATCH_NO_MATCH"); }
        }
        public static string NoFrieldlyPlayerText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_NO_PLAYER_RENEWAL"); }
        }
        public static string NoUnFrieldlyPlayerText
        {
            get { return TextDataManager.Change("UNFRIENDLYMATCH_NO_PLAYER"); }
        }
        public static string NoFriendText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_NO_FRIEND"); }
        }
        public static string NoSideText
        {
            get { return TextDataManager.Change("UNFRIENDLYMATCH_NO_SIDE"); }
        }
        public static string NoSideUseItemText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_NO_SIDE_USEITEM"); }
        }
        public static string TodayResultText
        {
            get { return TextDataManager.Change("FRIENDLYMATCH_TODAY_RESULT"); }
        }
        /// <summary>
        /// Fills the count into the localized format string. SetupData passes the remaining match
        /// count.
        /// </summary>
        public static string LeftGameCountText(int left)
        {
            return string.Format(TextDataManager.Change("FRIENDLYMATCH_GAME_COUNT"), left);
        }

        #endregion ビュータイプ

        #region Utility

        /// <summary>
        /// Static, so it outlives this component. Start copies InitialUserMatchType into it, and
        /// every friendly versus unfriendly branch reads it through CurrentUserMatchType.
        /// </summary>
        private static UserMatchType s_userMatchType;
        /// <summary>
        /// Set before this scene starts and read once in Start.
        /// </summary>
        public static UserMatchType InitialUserMatchType { get; set; }
        public static UserMatchType CurrentUserMatchType { get { return s_userMatchType; } }
        /// <summary>
        /// The resource key comes from the match type, so Title reflects the screen's type only
        /// after Start has copied InitialUserMatchType.
        /// </summary>
        public static string Title
        {
            get { return TextDataManager.Change(CurrentUserMatchType.GetTextResourceKey()); }
        }

        #endregion Utility

        #region ItemSelect

        [Header("--- アイテム使用ポップアップ ---")]
        [SerializeField]
        private Popups.SelectItemToUse.Popup SelectItemPopup;

        #endregion ItemSelect

        #region ヘッダー押して裏に行く場所

        [Header("--- 画面上部にある表示系オブジェクトの親 ---")]
        [SerializeField]
        private GameObject InfomationGroup;

        #endregion ヘッダー押して裏に行く場所

        #endregion デフォルト変数

        #region デフォルト関数

        /// <summary>
        /// Moves the opponent list. Forward restarts the slide with its start pinned one panel
        /// width to the left; reverse plays the same tween backwards. The end position is whatever
        /// the tween's to field holds.
        /// </summary>
        void TweenPositionAccess(bool in_isPlayForward)
        {
            //スクロールビューを有効に
            TwScrollViewParent.enabled = true;
            // from is overwritten on every forward play, so the start always follows the current
            // m_backgroundWidth.
            if (in_isPlayForward)
            {
                //設定されている値をコピー
                Vector3 from = TwScrollViewParent.from;
                //x軸の移動量を設定されている値の分変更
                from.x = -m_backgroundWidth;
                //その値をつめこむ
                TwScrollViewParent.from = from;
                //再生
                TwScrollViewParent.PlayForward();
            }
            else
            {
                //再生予定が入っているかを再生
                TwScrollViewParent.PlayReverse();
            }
        }
        /// <summary>
        /// Moves the result list with TweenPosition.Begin, which tweens from where the object is
        /// now. Forward sends it one panel width plus 50 to the right, or to the left when
        /// in_isMoveRight is false. Reverse sends it to the position held in the component's from
        /// at the time of the call, and it also builds the result table the first time the list is
        /// shown.
        /// </summary>
        void TweenResultPositionAccess(bool in_isPlayForward, bool in_isMoveRight = true)
        {
            TwResultScrollViewParent.enabled = true;
            TweenPosition twSr = null;
            Vector3 from = TwResultScrollViewParent.from;
            float dur = TwResultScrollViewParent.duration;

            if (in_isPlayForward)
            {
                // Example: a width of 720 gives x = 770 when moving right and x = -770 when moving
                // left.
                from.x = (m_backgroundWidth + 50f) * (in_isMoveRight ? 1 : -1);
                twSr = TweenPosition.Begin(TwResultScrollViewParent.gameObject, dur, from);
                twSr.enabled = true;
            }
            else
            {
                twSr = TweenPosition.Begin(TwResultScrollViewParent.gameObject, dur, from);
                twSr.enabled = true;

                //初めての場合は更新する
                if (m_FriendResultList.ItemPool.Count == 0)
                {
                    m_FriendResultList.initTableView(new ArrayList(m_matchResultUsers), null, 0);
                }
            }
        }

        /// <summary>
        /// Applies the blank message for the opponent view. It returns at once unless the view is
        /// still Main, so a call that arrives after the user switched views changes nothing.
        /// </summary>
        public void OnMatchAnimFinish()
        {
            if (FriendlyMatchType != ViewType.Main) { return; }

            // Friendly: the blank shows only when there are no opponents. Unfriendly: having no
            // matches left takes priority over having no opponents.
            if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
            {
                if (m_opponentUsers == null || m_opponentUsers.Length == 0)
                {
                    BlankBackgroundGroup.SetActive(true);
                    BlankLabel.text = NoFrieldlyPlayerText;
                }
                else
                {
                    BlankBackgroundGroup.SetActive(false);
                }
            }
            else if (m_matchCount != null)
            {
                // Index 0 means no unfriendly matches remain, so the out-of-matches text wins even
                // if opponents were loaded.
                if (m_matchCount.Index == 0)
                {
                    BlankBackgroundGroup.SetActive(true);
                    BlankLabel.text = NoSideText;
                }
                else if (m_opponentUsers == null || m_opponentUsers.Length == 0)
                {
                    BlankBackgroundGroup.SetActive(true);
                    BlankLabel.text = NoUnFrieldlyPlayerText;
                }
                else
                {
                    BlankBackgroundGroup.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Result view counterpart. An empty array shows the no-match text for the current type. A
        /// null array, before any result response, leaves the blank group as it was.
        /// </summary>
        public void OnResultAnimFinish()
        {
            if (FriendlyMatchType != ViewType.Result) { return; }

            if (m_matchResultUsers != null)
            {
                if (m_matchResultUsers.Length == 0)
                {
                    BlankBackgroundGroup.SetActive(true);
                    if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
                    {
                        BlankLabel.text = FriendlyNoMatchText;
                    }
                    else
                    {
                        BlankLabel.text = UnFriendlyNoMatchText;
                    }
                }
                else
                {
                    BlankBackgroundGroup.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Scene entry. The instant fade-out hides the screen while the lists are moved, and the
        /// wait keeps scene objects and GameStateManager data from being read before the scene load
        /// has finished.
        /// </summary>
        IEnumerator Start()
        {
            //フェードが暗転していなければ暗転しておく
            Singleton<FadeManager>.Instance.FadeOut(0.0f);
            while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad)
            {
                yield return 0;
            }

            // Must run before anything reads CurrentUserMatchType, including Title in
            // InitFriendlyMatchScene.
            s_userMatchType = InitialUserMatchType;

            // get panle's width (for move position)
            m_backgroundWidth = BackgrondPanel.GetViewSize().x;

            {
                // Parks the opponent list one panel width to the left, the same start that
                // TweenPositionAccess uses for its forward slide.
                Vector3 pos = TwScrollViewParent.transform.localPosition;
                pos.x = -m_backgroundWidth;

                //シーン起動直後にアクティブにして置かないとアニメーションしないので、
                //ここで設定する
                TwScrollViewParent.gameObject.SetActive(true);
                TwScrollViewParent.transform.localPosition = pos;
            }
            {
                // Parks the result list just past the right edge, at the same offset
                // TweenResultPositionAccess uses when moving right.
                Vector3 pos = TwResultScrollViewParent.transform.localPosition;
                pos.x = m_backgroundWidth + 50f;

                TwResultScrollViewParent.gameObject.SetActive(true);
                TwResultScrollViewParent.transform.localPosition = pos;
            }

            // Setup waits until GameStateManager has started the game. The coroutine runs on this
            // component, so Unity stops it if the component is destroyed.
            Singleton<GameStateManager>.Instance.StartGame(() =>
                {
                    StartCoroutine(InitFriendlyMatchScene());
                });

            // Kept hidden until CallbackMessageGetOther_Result opens it after a match.
            ProposePopup.Active = false;
        }

        /// <summary>
        /// Each frame this advances the request sequence, steps the label cross-fade, and then
        /// pushes both alphas to every pooled row.
        /// </summary>
        void Update()
        {
            // One request is sent at a time: opponents first, then results. Each start flag is set
            // before the send, so a slow response does not cause a repeat send on a later frame.
            if (m_isMsgGetStatusEnd)
            {
                //対戦相手取得
                if (!m_isMsgGetOpponentsStart)
                {
                    m_isMsgGetOpponentsStart = true;
                    if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
                    {
                        CommunicateToGetFriendlyOpponents(GetOpponentDefaultCallback);
                    }
                    else
                    {
                        CommunicateToGetUnFriendlyOpponents(GetOpponentDefaultCallback);
                    }

                }
                else if (m_isResultListUpdate)
                {
                    // Runs only when results are wanted and the opponent step has opened the gate.
                    // Closing the gate here means results are sent once per opening.
                    if (!m_isMsgGetResultStart)
                    {
                        // GetOpponentDefaultCallback, OnCloseSelectItemPopup and
                        // SetupUnFriendlyMatch are the only places that reopen this gate.
                        m_isMsgGetResultStart = true;
                        //1. 試合結果を送る処理をする
                        if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
                        {
                            CommunicateToGetFriendlyResults(GetResultDefaultCallback);
                        }
                        else
                        {
                            CommunicateToGetUnFriendlyResults(GetResultDefaultCallback);
                        }
                    }
                }
            }

            // Alphas change at 0.5 per second, so each half-swing takes two seconds. Example: at
            // 60 fps each frame moves about 0.0083. Because the login alpha starts at 1, the first
            // frame clamps it and flips it to falling; when it reaches 0, the challenged alpha
            // takes over.
            if (m_isLoginMove)
            {
                loginAnimAlpha += (m_isReverseLogin ? -1 : 1) * Time.deltaTime * 0.5f;
                if (loginAnimAlpha >= 1f)
                {
                    m_isReverseLogin = true;
                    loginAnimAlpha = 1f;
                }
                if (loginAnimAlpha <= 0f)
                {
                    m_isReverseLogin = false;
                    loginAnimAlpha = 0f;
                    m_isLoginMove = false;
                    m_isChallengedMove = true;
                }
            }

            // Arrives with m_isReverseLogin false, so the challenged alpha rises from 0 to 1,
            // falls back to 0, and hands over to the login alpha, which then rises from 0. After
            // the first cycle each label pulses 0 to 1 to 0 over four seconds while the other
            // stays at 0.
            if (m_isChallengedMove)
            {
                challengedAnimAlpha += (m_isReverseLogin ? -1 : 1) * Time.deltaTime * 0.5f;
                if (challengedAnimAlpha >= 1f)
                {
                    m_isReverseLogin = true;
                    challengedAnimAlpha = 1f;
                }
                if (challengedAnimAlpha <= 0f)
                {
                    m_isReverseLogin = false;
                    challengedAnimAlpha = 0f;
                    m_isLoginMove = true;
                    m_isChallengedMove = false;
                }
            }

            // Applied every frame, also while neither animation runs, so rows created later still
            // receive the current alphas.
            SetListLabelAlpha(m_FriendList);
            SetListLabelAlpha(m_FriendResultList);
        }
        /// <summary>
        /// Releases both pooled lists with false, unlike OnRefresh which passes true, and drops the
        /// cached response arrays.
        /// </summary>
        void OnDestroy()
        {
            //PagenationManager側でKillされているかもなのでnullチェック
            if (m_FriendList != null)
            {
                m_FriendList.kill(false);
            }
            if (m_FriendResultList != null)
            {
                m_FriendResultList.kill(false);
            }
            if (m_opponentUsers != null)
            {
                m_opponentUsers = null;
            }
            if (m_matchResultUsers != null)
            {
                m_matchResultUsers = null;
            }
        }
        #endregion デフォルト関数

        #region シーン開始

        /// <summary>
        /// Sets the header title, then runs setup either at once or after MatchGame.EndMatch
        /// finishes a match that GameDecision reports as ended. It then yields until setup reports
        /// done.
        /// </summary>
        IEnumerator InitFriendlyMatchScene()
        {
            // 上部に表示するタイトルを設定
            Singleton<GrandMenuManager>.Instance.TopTitleText = Title;

            m_setupCompleted = false;

            if (GameDecision.EndGameCheck())
            {
                MatchGame.Instance.EndMatch(TeamUtility._MatchType, SetUpFriendlyMatchScene);
            }
            else
            {
                SetUpFriendlyMatchScene();
            }
            while (!m_setupCompleted)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Picks between the opponent list and the post-match result view by the previous scene.
        /// Coming back from PlayByPlay or Match, or with GameDecision.m_isAllSkip set, shows the
        /// results; otherwise the list loads after the fade-in. The labels and click handlers below
        /// are set on both paths.
        /// </summary>
        private void SetUpFriendlyMatchScene()
        {
            //　シーンのセットアップ
            // Backボタンのコールバックを設定
            Singleton<GrandMenuManager>.Instance.BackCallback = BackStep;
            //プレーバイプレーやマッチシーンからじゃない時に初期化
            if (Singleton<GameStateManager>.Instance.PrevScene != GameScene.PlayByPlay
                && Singleton<GameStateManager>.Instance.PrevScene != GameScene.Match
                && !GameDecision.m_isAllSkip)
            {
                // ChangeState runs before the fade, so the update button already matches the Main
                // view while fading in.
                ChangeState(ViewType.Main);
                Singleton<FadeManager>.Instance.FadeIn(0.5f, () =>
                    {
                        // Backボタンのコールバックを設定
                        Singleton<GrandMenuManager>.Instance.BackCallback = BackStep;
                        // データ設定開始
                        SetupData();
                    });
            }
            else
            {
                //vs未表示にした対応の影響
                Singleton<FadeManager>.Instance.FadeIn(0.7f);

                // Holds the request sequence closed while the result view is up. SetupData reopens
                // it once the user leaves the results.
                m_isMsgGetStatusEnd = false;
                //他オジェクトは非表示
                Singleton<GrandMenuManager>.Instance.SetAllActive(false);
                RootBackObj.SetActive(false);
                RootFrontObj.gameObject.SetActive(false);
                //持って帰ってくる値で結果画面を表示する
                ResultViewRootObj.gameObject.SetActive(true);
                //結果表示
                SetupResultData();
            }
            // The initial button text points to today's results, matching the Main view the list
            // starts in.
            ButtonLabel.text = GameResultButtonText;
            if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
            {
                OpponentSelectLabel.text = FriendlyOpponentSelectText;
            }
            else
            {
                OpponentSelectLabel.text = UnFriendlyOpponentSelectText;
            }

            // Event init
            m_FriendList.InfiniteItemItemIsClickedEvent += CallbackOtherDetailWindow;
            // One handler serves both lists because it picks the opponent or result array by
            // FriendlyMatchType. These subscriptions are added on each call of this method.
            m_FriendResultList.InfiniteItemItemIsClickedEvent += CallbackOtherDetailWindow;

            // Releases the wait in InitFriendlyMatchScene. On the list path the data load itself
            // may still be pending in the fade callback.
            m_setupCompleted = true;
        }

        /// <summary>
        /// Reloads the Main view. It refreshes the remaining match count from user data, shows the
        /// list roots, closes the request sequence, and lets the friendly or unfriendly setup
        /// decide which requests Update sends. It is re-entered after a recovery item is used,
        /// after leaving the results, and after the propose popup closes.
        /// </summary>
        void SetupData()
        {
            //残り回数を初期化しておく
            GameStateManager gameState = Singleton<GameStateManager>.Instance;

            // Created once and reused, so when compared below its Index still holds the count from
            // the previous call.
            if (m_matchCount == null)
            {
                m_matchCount = new CCursolController();
            }

            UserData owner = gameState.User.Value;
            // Results are refetched only when the count differs from the last call. Example: Index
            // 3 from the last call and friendly_match_cnt 2 now gives true; 3 and 3 keeps the
            // cached results.
            m_isResultListUpdate = m_matchCount.Index != owner.friendly_match_cnt;
            m_matchCount.SetCursol(owner.friendly_match_cnt, owner.friendly_match_cnt, owner.max_friendly_match_cnt, false);
            MatchCountLabel.text = LeftGameCountText(m_matchCount.Index);
            // The remaining count is shown only for unfriendly matches; the friendly path never
            // reads it.
            MatchCountLabel.gameObject.SetActive(CurrentUserMatchType == UserMatchType.UnFriendlyMatch);

            //フレンドリと結果画面ひっこめておく
            ResultViewRootObj.gameObject.SetActive(false);
            RootFrontObj.gameObject.SetActive(true);
            RootBackObj.SetActive(true);

            // Set status except datas
            m_isMsgGetStatusEnd = false;
            // These three values close the sequence. Nothing is sent until a setup below opens the
            // first gate, and results stay blocked until the opponent step opens theirs.
            m_isMsgGetOpponentsStart = false;
            m_isMsgGetResultStart = true;
            if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
            {
                SetupFriendlyMatch(gameState);
            }
            else
            {
                SetupUnFriendlyMatch(gameState);
            }
        }

        /// <summary>
        /// Friendly matches skip the count check. The opponent request opens at once, the label
        /// cross-fade starts, and results are always refetched.
        /// </summary>
        private void SetupFriendlyMatch(GameStateManager gameState)
        {
            BlankBackgroundGroup.SetActive(false);

            //さっさと進めよう
            m_isMsgGetStatusEnd = true;
            m_isLoginMove = true;
            m_isResultListUpdate = true;
        }

        /// <summary>
        /// Unfriendly with 0 remaining shows the out-of-matches text. If the user holds items with
        /// the FriendMatchLetter effect, it offers them in the item popup, and the popup's close
        /// handler decides what follows. With no such items, opponents are skipped and only results
        /// are requested. With matches left, the opponent request opens and the cross-fade starts,
        /// and m_isResultListUpdate keeps the value SetupData gave it.
        /// </summary>
        private void SetupUnFriendlyMatch(GameStateManager gameState)
        {
            if (m_matchCount.Index == 0)
            {
                BlankBackgroundGroup.SetActive(true);
                BlankLabel.text = NoSideText;
                var itemStacks = gameState.UserItemStacks.Value;
                var datas = itemStacks.ExtractByEffectId(ItemEffectId.FriendMatchLetter).SortByDefault();
                if (0 < datas.Length)
                {
                    SelectItemPopup.SetupItems(datas);
                    SelectItemPopup.Open();
                    SelectItemPopup.MessageText = NoSideUseItemText;
                    SelectItemPopup.OnClose += OnCloseSelectItemPopup;
                }
                else
                {
                    m_isMsgGetStatusEnd = true;
                    // Marking opponents as started and opening the result gate makes Update go
                    // straight to the result request.
                    m_isMsgGetOpponentsStart = true;
                    m_isMsgGetResultStart = false;
                    m_isResultListUpdate = true;
                }
            }
            else
            {
                BlankBackgroundGroup.SetActive(false);

                //さっさと進めよう
                m_isMsgGetStatusEnd = true;
                m_isLoginMove = true;
            }
        }

        /// <summary>
        /// Close handler for the recovery item popup. Accepting sends the item use; on success it
        /// updates the user data and item stacks, then reruns SetupData from the dialog so the new
        /// count is read. Declining takes the same path as having no items: opponents skipped,
        /// results fetched. The handler unsubscribes itself in both cases.
        /// </summary>
        private void OnCloseSelectItemPopup(bool isPositive)
        {
            Debug.Log("<color=lime>PopupClose " + isPositive + "</color>");

            if (isPositive)
            {
                CommunicateToUseItem(SelectItemPopup.SelectedItem, response =>
                {
                    // A null response returns false and leaves the screen unchanged.
                    if (response == null) { return false; }
                    GameStateManager gameState = Singleton<GameStateManager>.Instance;

                    gameState.User.UpdateData(response.User);
                    Singleton<GrandMenuManager>.Instance.SetCostPointInfo();

                    // Works on a copy of the stacks and writes it back only when UpdateToList
                    // reports a change.
                    List<ItemData> datas = new List<ItemData>(gameState.UserItemStacks.Value);
                    if (ItemUtility.UpdateToList(response.UserItemStack, datas))
                    {
                        gameState.UserItemStacks.UpdateData(datas);
                    }
                    SimpleDialogManager dialog = SimpleDialogManager.Instance;
                    dialog.PopUp(
                        DialogParam.BUTTON_NUM.ONE,
                        TextDataManager.Change("UNFRIENDLYMATCH_RECOVERY"),
                        () =>
                        {
                            dialog.Exit();
                            SetupData();
                        },
                        null
                        );

                    return true;
                });
            }
            else
            {
                m_isMsgGetStatusEnd = true;
                m_isMsgGetOpponentsStart = true;
                m_isMsgGetResultStart = false;
                m_isResultListUpdate = true;
            }

            SelectItemPopup.OnClose -= OnCloseSelectItemPopup;
        }

        /// <summary>
        /// 各要素のテキストのAlphaを変更する.
        /// ログインが来たらチャレンジドのAlphaは0か1にする.
        /// </summary>
        private void SetListLabelAlpha(CListPoolCreator in_listPool)
        {
            // A pool without an item list is skipped, and so are null entries, but every remaining
            // row must carry a FriendlyMatchListItem.
            List<Transform> t = in_listPool.ItemPool;
            if (t == null) return;

            foreach (var item in t)
            {
                if (item != null)
                {
                    FriendlyMatchListItem i = item.GetComponent<FriendlyMatchListItem>();
                    i.SetListLabelAlphaFriendlyMatch(loginAnimAlpha, challengedAnimAlpha);
                }
            }
        }

        /// <summary>
        /// Close handler for the training point item popup. On success it shows the training points
        /// before and after. It does not resume OnMatchPreparation, so the user has to tap the
        /// opponent again.
        /// </summary>
        private void OnCloseTrainingItempop(bool isPositive)
        {
            if (isPositive)
            {
                GameStateManager gameState = Singleton<GameStateManager>.Instance;
                // Read before the request so the popup can show the change.
                int previousTrainingPoint = gameState.User.Value.training_point;
                CommunicateToUseItem(SelectItemPopup.SelectedItem, response =>
                {
                    if (response == null) { return false; }

                    gameState.User.UpdateData(response.User);
                    Singleton<GrandMenuManager>.Instance.SetCostPointInfo();

                    List<ItemData> datas = new List<ItemData>(gameState.UserItemStacks.Value);
                    if (ItemUtility.UpdateToList(response.UserItemStack, datas))
                    {
                        gameState.UserItemStacks.UpdateData(datas);
                    }
                    string message = string.Format(TextDataManager.Change("ITEM_USE_RESULT_MESSAGE"), TextDataManager.Change("COMMON_TRAINING_COST"));
                    GeneralPopup.ValueBeforeAfter(message, previousTrainingPoint, gameState.User.Value.training_point);
                    return true;
                });
            }

            SelectItemPopup.OnClose -= OnCloseTrainingItempop;
        }
        #endregion シーン開始

        #region 飛んでくるメッセージ周りの処理

        /// <summary>
        /// The four list requests share one shape: send the message, cast the response to its own
        /// type, and pass its array to the callback. No error callback is given, and with a null
        /// callback the success handler returns true.
        /// </summary>
        public static void CommunicateToGetFriendlyOpponents(GetOpponentsCallback callback)
        {
            var msg = new MessageTrainingFriendlyMatchGetOpponents(
                delegate(Message result)
                {
                    MessageTrainingFriendlyMatchGetOpponents response = result as MessageTrainingFriendlyMatchGetOpponents;
                    return null != callback ? callback(response.Opponents.ToArray()) : true;
                },
                null
            );
            msg.Send();
        }


        public static void CommunicateToGetUnFriendlyOpponents(GetOpponentsCallback callback)
        {
            var msg = new MessageTrainingUnfriendlyMatchGetOpponents(
                delegate(Message result)
                {
                    MessageTrainingUnfriendlyMatchGetOpponents response = result as MessageTrainingUnfriendlyMatchGetOpponents;
                    return null != callback ? callback(response.Opponents.ToArray()) : true;
                },
                null
            );
            msg.Send();
        }

        public static void CommunicateToGetFriendlyResults(GetResultsCallback callback)
        {
            var msg = new MessageTrainingFriendlyMatchGetResults(
                delegate(Message result)
                {
                    MessageTrainingFriendlyMatchGetResults response = result as MessageTrainingFriendlyMatchGetResults;
                    return null != callback ? callback(response.FriendlyMatchResults.ToArray()) : true;
                },
                null
            );
            msg.Send();
        }

        public static void CommunicateToGetUnFriendlyResults(GetResultsCallback callback)
        {
            var msg = new MessageTrainingUnfriendlyMatchGetResults(
                delegate(Message result)
                {
                    MessageTrainingUnfriendlyMatchGetResults response = result as MessageTrainingUnfriendlyMatchGetResults;
                    return null != callback ? callback(response.FriendlyMatchResults.ToArray()) : true;
                },
                null
            );
            msg.Send();
        }

        /// <summary>
        /// Team requests pass both the opponent's team and its players. OpponentUserId is set
        /// before Send.
        /// </summary>
        public static void CommunicateToGetFriendlyOpponentTeam(int opponentUserId, GetOpponentTeamCallback callback)
        {
            var msg = new MessageTrainingFriendlyMatchGetOpponentTeam(
                delegate(Message result)
                {
                    MessageTrainingFriendlyMatchGetOpponentTeam response = result as MessageTrainingFriendlyMatchGetOpponentTeam;
                    return null != callback ? callback(response.OpponentTeam, response.OpponentPlayers.ToArray()) : true;
                },
                null
            );
            msg.OpponentUserId = opponentUserId;
            msg.Send();
        }

        public static void CommunicateToGetUnFriendlyOpponentTeam(int opponentUserId, GetOpponentTeamCallback callback)
        {
            var msg = new MessageTrainingUnfriendlyMatchGetOpponentTeam(
                delegate(Message result)
                {
                    MessageTrainingUnfriendlyMatchGetOpponentTeam response = result as MessageTrainingUnfriendlyMatchGetOpponentTeam;
                    return null != callback ? callback(response.OpponentTeam, response.OpponentPlayers.ToArray()) : true;
                },
                null
            );
            msg.OpponentUserId = opponentUserId;
            msg.Send();
        }

        /// <summary>
        /// Passes the response on as MessageUserGetOther. Callers choose the handler: the detail
        /// view or the post-match propose popup.
        /// </summary>
        public void CommunicateToGetOtherUser(int otherId, GetOtherUserCallback callback)
        {
            var msg = new MessageUserGetOther(new Message.CallbackSuccess(
                    delegate(Message result)
                    {
                        return null != callback ? callback(result as MessageUserGetOther) : true;
                    }
                ), null);

            msg.UserId = otherId;
            msg.Send();
        }

        /// <summary>
        /// Opens another user's detail view. It switches to Owner, shows that user's team logo,
        /// swaps the lights, slides away whichever list was showing, and creates the detail object
        /// under the popup root. The slide-in tween is attached only when OwnerDetail.Init calls
        /// back.
        /// </summary>
        private bool CallbackMessageGetOther(MessageUserGetOther response)
        {
            if (response == null)
            { return false; }

            // From here PrevFriendlyMatchType holds the view to return to when the detail closes.
            ChangeState(ViewType.Owner);

            Logo.gameObject.SetActive(true);
            Logo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get(response.User.original_team_id).team_logo_id;
            DownLight.gameObject.SetActive(true);
            UpLight.gameObject.SetActive(false);
            InfomationGroup.SetActive(false);

            if (PrevFriendlyMatchType == ViewType.Main)
            {
                TweenPositionAccess(false);
            }
            else if (PrevFriendlyMatchType == ViewType.Result)
            {
                // Forward with in_isMoveRight false sends the result list off to the left, the
                // opposite side from SwitchUserList's exit.
                TweenResultPositionAccess(true, false);
            }

            GameObject detailObject = Instantiate(OwnerDetailPrefab) as GameObject;
            Transform trans = detailObject.transform;
            OwnerDetail detail = detailObject.GetComponent<OwnerDetail>();
            // Local position and scale are reset after reparenting, so the detail sits at the
            // popup root's origin at unit scale.
            trans.parent = UIRootPopupObj.transform;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            detail.Init(response.User, OnOwnerDetailCallbackEnd, () =>
                {
                    m_twOwnerObject = detailObject.AddComponent<TweenPosition>();
                    // Only x is replaced in the current local position, so the slide-in is purely
                    // horizontal, starting one panel width to the right.
                    Vector3 from = m_twOwnerObject.transform.localPosition;
                    from.x = m_backgroundWidth;
                    m_twOwnerObject.from = from;
                    m_twOwnerObject.duration = 0.3f;
                    m_twOwnerObject.PlayForward();
                });

            // Stored so Back and the detail's own close callback can find and destroy it.
            OwnerDatailObject = detailObject;

            return true;
        }
        /// <summary>
        /// Post-match path when the opponent is not yet a friend: it opens the propose popup for
        /// that user. The popup's close callback does what CheckFriendState does for friends: hides
        /// the results, restores the menus and list roots, returns to Main and reloads.
        /// </summary>
        private bool CallbackMessageGetOther_Result(MessageUserGetOther response)
        {
            if (response == null)
            { return false; }

            ProposePopup.Active = true;
            OtherUserData user = response.User;

            ProposePopup.Setup(user, () =>
            {

                // 結果画面をけしておく
                ResultViewRootObj.gameObject.SetActive(false);
                //他オジェクトは表示
                Singleton<GrandMenuManager>.Instance.SetAllActive(true);
                RootBackObj.SetActive(true);
                RootFrontObj.gameObject.SetActive(true);
                ProposePopup.Active = false;
                ChangeState(ViewType.Main);
                // データ設定開始
                SetupData();
                // Backボタンのコールバックを設定
                Singleton<GrandMenuManager>.Instance.BackCallback = BackStep;
            });

            return true;
        }

        /// <summary>
        /// Sends the item use with its id and expiry. On ITEM_EXPIRED it shows the expired-item
        /// dialog and, once that closes, removes every local stack whose non-zero expiry has
        /// passed; returning true marks the error as handled. Other errors return false.
        /// </summary>
        private void CommunicateToUseItem(ItemData itemData, UseItemCallback callback)
        {
            var msg = new MessageUserItemStackRecoverPointByItem(new Message.CallbackSuccess(
                delegate(Message result) { return null != callback ? callback(result as MessageUserItemStackRecoverPointByItem) : true; }),
                delegate(Message result, ErrorType error, StatusCode status)
                {
                    if (status == StatusCode.ITEM_EXPIRED)
                    {
                        SimpleDialogManager.Instance.PopUpUseExpiredItem(() =>
                        {
                            SimpleDialogManager.Instance.Exit(() =>
                            {
                                Singleton<GameStateManager>.Instance.UserItemStacks.Value.RemoveAll(item =>
                                {
                                    // An expires_at of 0 means the stack never expires, so it is
                                    // never removed here.
                                    return item.expires_at != 0 ? DateTime.Now > item.expires_at.ToDateTime() : false;
                                });
                            });
                        });
                        return true;
                    }
                    return false;
                }
            );
            msg.ItemId = itemData.item_id;
            msg.ExpiresAt = itemData.expires_at;
            msg.Send();
        }

        /// <summary>
        /// 対戦相手を取得した時の共通コールバック
        /// </summary>
        /// <returns>The opponent default callback.</returns>
        /// <param name="opponents">Opponents.</param>
        private bool GetOpponentDefaultCallback(FriendlyMatchOpponentData[] opponents)
        {
            // Null or empty: shows the type's no-opponent text and keeps the earlier array and
            // list. Otherwise it copies the array, builds the table and slides the list in.
            if (opponents == null || opponents.Length <= 0)
            {
                BlankBackgroundGroup.SetActive(true);
                if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
                {
                    BlankLabel.text = NoFrieldlyPlayerText;
                }
                else
                {
                    BlankLabel.text = NoUnFrieldlyPlayerText;
                }
            }
            else
            {
                // ToArray makes a new array, so the rows do not share the response's array.
                m_opponentUsers = opponents.ToArray();
                m_FriendList.initTableView(new ArrayList(m_opponentUsers), null, 0);
                TweenPositionAccess(true);
            }
            // Set on both branches, so the result request follows even when there are no
            // opponents.
            m_isMsgGetResultStart = false;
            return true;
        }

        /// <summary>
        /// Only caches the results. The table is built when the result list is shown while its pool
        /// is empty.
        /// </summary>
        private bool GetResultDefaultCallback(FriendlyMatchResultData[] results)
        {
            m_matchResultUsers = results.ToArray();
            return true;
        }
        #endregion 飛んでくるメッセージ周りの処理

        #region Button Callback

        /// <summary>
        /// Row tap in either list, ignored while the shortcut menu is open. The index picks from
        /// the opponent or result array by the current view; in any other view id stays 0 and the
        /// tap only logs a warning. Tapping one's own row shows a dialog instead of the detail
        /// view.
        /// </summary>
        public void CallbackOtherDetailWindow(int in_index)
        {
            if (Singleton<GrandMenuManager>.Instance.IsShortcutMenuActive) { return; }

            int id = 0;
            if (FriendlyMatchType == ViewType.Main)
            {
                // in_index is the row position in the array the table was built from.
                id = m_opponentUsers[in_index].user.user_id;
            }
            else if (FriendlyMatchType == ViewType.Result)
            {
                id = m_matchResultUsers[in_index].user.user_id;
            }

            if (id <= 0)
            {
                Debug.LogWarning("Id <= 0!!");
                return;
            }

            if (id == NetworkManager.Instance.UserId)
            {
                //ポップアップ表示
                SimpleDialogManager dialog = SimpleDialogManager.Instance;
                dialog.PopUp(
                    DialogParam.BUTTON_NUM.ONE, 
                    TextDataManager.Change("FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN"),
                    () => {
                        //×ボタンなのでシーンは変更しない
                        dialog.Exit();
                    },
                    null
                );
                return;
            }
            CommunicateToGetOtherUser(id, CallbackMessageGetOther);
        }

        /// <summary>
        /// Closes the detail view. It returns to the previous view, slides that view's list back
        /// in, and destroys the detail object when its slide-out tween finishes, or at once when
        /// that tween does not exist yet. The null
        /// check keeps a second Back press from running this twice.
        /// </summary>
        public void OnOwnerDetailCallbackEnd(bool in_islistUpdate = false)
        {
            if (OwnerDatailObject != null)
            {
                Debug.Log("<color=lime> Prev = " + PrevFriendlyMatchType +"</color>");
                // Restores the earlier view. PrevFriendlyMatchType becomes Owner, so
                // FriendlyMatchType below is the view being returned to.
                ChangeState(PrevFriendlyMatchType);
                Logo.gameObject.SetActive(false);
                DownLight.gameObject.SetActive(false);
                UpLight.gameObject.SetActive(true);
                InfomationGroup.SetActive(true);
                if (m_twOwnerObject != null)
                {
                    m_twOwnerObject.PlayReverse();
                }
                if (FriendlyMatchType == ViewType.Main)
                {
                    TweenPositionAccess(true);
                }
                else if (FriendlyMatchType == ViewType.Result)
                {
                    TweenResultPositionAccess(false, true);
                }

                if (m_twOwnerObject == null)
                {
                    Destroy(OwnerDatailObject);
                    OwnerDatailObject = null;
                    return;
                }
                // Registered as one-shot, so the destroy runs only when this reverse play
                // finishes.
                EventDelegate.Add(m_twOwnerObject.onFinished, () =>
                    {
                        if (m_twOwnerObject != null)
                        {
                            Destroy(m_twOwnerObject);
                            Destroy(OwnerDatailObject);
                            OwnerDatailObject = null;
                        }
                    }, true);
            }
        }

        /// <summary>
        /// Builds the result view from the match just played. Rows are made in team order for
        /// members of the first user team that have a stats entry. A member with several entries
        /// gets one row each, and a member with none gets no row. Level and exp before the match
        /// come from the previous UserPlayers value for the level-up effect.
        /// </summary>
        private void SetResultData()
        {
            GameStateManager gameState = Singleton<GameStateManager>.Instance;
            UserData owner = gameState.User.Value;
            UserTeamData userTeam = gameState.UserTeams.Value[0];
            int[] userTeamMembers = userTeam.GetTeamMemberArray(UserTeamCategory.All);
            List<PlayerResultData> resultDatas = new List<PlayerResultData>();
            //プレイヤーのリザルト情報を作る
            for (int i = 0; i < userTeamMembers.Length; i++)
            {
                int userPlayerId = userTeamMembers[i];

                for (int j = 0; j < gameState.Stats.Count; j++)
                {
                    StatsData stats = gameState.Stats[j];
                    if (stats.userPlayerId == userPlayerId)
                    {
                        UserPlayerData userPlayerData = PlayerDataUtility.GetUserPlayerData(userPlayerId);
                        UserPlayerData userPlayerDataPre = PlayerDataUtility.GetUserPlayerData(gameState.UserPlayers.PrevValue, userPlayerId);
                        resultDatas.Add(new PlayerResultData
                        {
                            name = DataBase.PlayerNames.ChangeFromPlayerId(userPlayerData.player_id),
                            position = ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayerData.player_id).position_id_main,
                            time = stats.time,
                            point = stats.pts,
                            assist = stats.ast,
                            block = stats.blk,
                            rebound = stats.reb,
                            steel = stats.stl,
                            level = userPlayerData.level,
                            //レベルアップ演出用
                            level_prev = userPlayerDataPre.level,
                            rarity_id = userPlayerData.rarity_id,
                            exp = userPlayerData.exp,
                            exp_prev = userPlayerDataPre.exp
                        });
                    }
                }
            }

            // Labeled as a friendly match with one game and phase 1, for both match types.
            ResultViewObj.Setup(new ResultData
            {
                owner_nickname = owner.nickname,
                owner_team_data = ManagerBase<OriginalTeams, OriginalTeamData>.Get(owner.original_team_id),
                owner_scores = gameState.UserQuarterPoint,

                opponent_nickname = gameState.OpponentUser.nickname,
                opponent_team_data = ManagerBase<OriginalTeams, OriginalTeamData>.Get(gameState.OpponentUser.original_team_id),
                opponent_scores = gameState.OpponentQuarterPoint,

                match_name = TextDataManager.Change("COMMON_FRIENDLY_MATCH"),
                max_games = 1,
                phase_number = 1,
                player_item_datas = resultDatas.ToArray()
            });
        }

        /// <summary>
        /// ChangeState comes first, so Back is handled by the MatchResult branch while the view
        /// fills.
        /// </summary>
        private void SetupResultData()
        {
            ChangeState(ViewType.MatchResult);
            SetResultData();
        }

        /// <summary>
        /// Leaves the result view. It clears face textures and match decisions, then
        /// CheckFriendState either opens the propose popup or returns straight to Main. The
        /// remaining calls reset the cost display, the music, the match type and the current team
        /// data.
        /// </summary>
        public void OnNextMatch()
        {
            TextureManager.ClearFaceTextures();
            ResultView.IsLevelUpCheck = false;
            GameDecision.Clear();

            // 申請画面を表示する
            CheckFriendState();
            Singleton<GrandMenuManager>.Instance.SetCostPointInfo();
            SoundManager.Instance.PlayBgm ("101_mypage", true);
            TeamUtility._MatchType = StateTypes.MatchType.NotMatch;
            Singleton<GameStateManager>.Instance.ResetCurrentTeamData();
        }

        /// <summary>
        /// 相手のフレンド状態をチェックする.
        /// </summary>
        public void CheckFriendState()
        {
            // Non-friends go through a user request first, so their return to Main happens later,
            // in the popup's close callback. Friends return now.
            FriendshipState state = Singleton<GameStateManager>.Instance.OpponentUser.GetFriendshipStatus();
            if (state != FriendshipState.Friends)
            {
                //人対人の結果ボタンしか押さないと思うので、
                //申請悪しのポップアップはあっち側(コールバック)で出す
                CommunicateToGetOtherUser(Singleton<GameStateManager>.Instance.OpponentUser.user_id, CallbackMessageGetOther_Result);
            }
            else
            {
                // 結果画面をけしておく
                ResultViewRootObj.gameObject.SetActive(false);
                //他オジェクトは表示
                Singleton<GrandMenuManager>.Instance.SetAllActive(true);
                RootBackObj.SetActive(true);
                RootFrontObj.gameObject.SetActive(true);
                ChangeState(ViewType.Main);
                // データ設定開始
                SetupData();
                // Backボタンのコールバックを設定
                Singleton<GrandMenuManager>.Instance.BackCallback = BackStep;
            }
        }

        /// <summary>
        /// Every view change goes through here, which keeps PrevFriendlyMatchType one step behind.
        /// The update button shows only in the friendly Main view.
        /// </summary>
        private void ChangeState(ViewType in_eFriendlyMatch)
        {
            //押して戻る時に戻れないので、その時用
            PrevFriendlyMatchType = FriendlyMatchType;
            FriendlyMatchType = in_eFriendlyMatch;
            m_updateButton.gameObject.SetActive(CurrentUserMatchType == UserMatchType.FriendlyMatch && FriendlyMatchType == ViewType.Main);
        }

        /// <summary>
        /// Back handler, set as GrandMenuManager.BackCallback. In each view it closes the topmost
        /// layer first.
        /// </summary>
        public void BackStep()
        {
            switch (FriendlyMatchType)
            {
                case ViewType.Main:
                    // Leaves for training only when the item popup is closed; otherwise Back
                    // cancels the popup.
                    if (!SelectItemPopup.IsOpened)
                    {
                        TextureManager.ClearFaceTextures();
                        Singleton<GameStateManager>.Instance.GotoScene(GameScene.Training, true);
                    }
                    else
                    {
                        SelectItemPopup.OnClickCancel();
                    }
                    break;
                case ViewType.Result:
                    SwitchUserList();
                    break;
                case ViewType.Owner:
                    OnOwnerDetailCallbackEnd(false);
                    break;
                case ViewType.MatchInfo:
                    // Swaps the match info view back to the list behind a 0.3 second fade out and
                    // in, and restores the bottom menu.
                    Singleton<FadeManager>.Instance.FadeOut(0.3f, () =>
                        {
                            ChangeState(ViewType.Main);
                            RootMatchInfo.SetActive(false);
                            RootBackObj.SetActive(true);
                            RootFrontObj.gameObject.SetActive(true);
                            Singleton<GrandMenuManager>.Instance.BottomSet.gameObject.SetActive(true);
                            Singleton<FadeManager>.Instance.FadeIn(0.3f);
                        });
                    break;
                case ViewType.MatchResult:
                    // Order per press: finish the result effect, else close a result popup, else
                    // cancel the propose popup, and only then move on.
                    if (ResultViewObj.m_effect.gameObject.activeSelf)
                    {
                        ResultViewObj.OnEffectCompleted();
                    }
                    else if (ResultViewObj.PopuOpenCheck())
                    {
                        ResultViewObj.ClosePopup();
                    }
                    else if (ProposePopup.Active)
                    {
                        ProposePopup.OnCancel();
                    }
                    else
                    {
                        OnNextMatch();
                    }
                    break;
            }
        }

        public void OnChangeStatus()
        {
            SwitchUserList();
        }
        /// <summary>
        /// Refresh applies only in Main. It kills and refetches the opponent list; because the
        /// opponent callback reopens the result gate, Update also refetches results on the next
        /// frame when m_isResultListUpdate is true.
        /// </summary>
        public void OnRefresh()
        {
            if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
            {
                if (FriendlyMatchType == ViewType.Main)
                {
                    m_FriendList.kill(true);
                    CommunicateToGetFriendlyOpponents(GetOpponentDefaultCallback);
                }
            }
            else
            {
                if (FriendlyMatchType == ViewType.Main)
                {
                    m_FriendList.kill(true);
                    CommunicateToGetUnFriendlyOpponents(GetOpponentDefaultCallback);
                }
            }
        }

        /// <summary>
        /// Opponent tap to start a match. Friendly matches first check training points, and if they
        /// lack points it offers IncreaseTrainingPoint items or a trip to the shop and stops.
        /// Otherwise, behind a fade-out, it switches to MatchInfo, hides the lists and bottom menu,
        /// and hands the opponent and BackStep to the info view, which activates its root through
        /// ActiveControl.
        /// </summary>
        public void OnMatchPreparation(int in_itemDataNumber)
        {
            Debug.Log("<color=lime>Call OnMatchPreparation</color>");
            if (CurrentUserMatchType == UserMatchType.FriendlyMatch && IsTrainingPointLack())
            {
                //フレンドと対戦の場合はcheck以外では通らない
                var itemStacks = Singleton<GameStateManager>.Instance.UserItemStacks.Value;
                var datas = itemStacks.ExtractByEffectId(ItemEffectId.IncreaseTrainingPoint).SortByDefault();
                if (0 < datas.Length)
                {
                    SelectItemPopup.SetupItems(datas);
                    SelectItemPopup.Open();
                    SelectItemPopup.MessageText = TextDataManager.Change("TRAINING_COST_LACK_MESSAGE_USE_ITEM");
                    SelectItemPopup.OnClose += OnCloseTrainingItempop;
                }
                else
                {
                    //シーン変更のダイアログを表示する
                    SimpleDialogManager dialog = SimpleDialogManager.Instance;
                    string text = null;
                    text = TextDataManager.Change("TRAINING_COST_LACK_MESSAGE_GO_SHOP");
                    dialog.PopUp(
                        DialogParam.BUTTON_NUM.TWO,
                        text,
                        () =>
                        {
                            dialog.Exit();
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Shop, false);
                        },
                        () =>
                        {
                            dialog.Exit();
                        }
                        );
                }
                return;
            }

            Singleton<FadeManager>.Instance.FadeOut(0.3f, () =>
                {
                    ChangeState(ViewType.MatchInfo);
                    RootBackObj.SetActive(false);
                    RootFrontObj.gameObject.SetActive(false);
                    Singleton<GrandMenuManager>.Instance.BottomSet.gameObject.SetActive(false);
                    // in_itemDataNumber is the opponent's position in m_opponentUsers.
                    FriendMatchInfoObj.SetupData(m_opponentUsers[in_itemDataNumber], BackStep);
                    FriendMatchInfoObj.ActiveControl = () =>
                    {
                        RootMatchInfo.SetActive(true);
                    };
                });
        }
        #endregion Button Callback

        #region Utility method

        /// <summary>
        /// Reports a lack when training points are below the FRIENDLY_MATCH_TRAINING_POINT
        /// constant, and also whenever they are 0. Example: required 10 and current 10 is not a
        /// lack, while current 0 is a lack even if the required value is 0.
        /// </summary>
        bool IsTrainingPointLack()
        {
            UserData owner = Singleton<GameStateManager>.Instance.User.Value;
            int requiredTrainingPoint = ManagerBase<GameConstants, GameConstantData>.Get("FRIENDLY_MATCH_TRAINING_POINT").intValue;
            bool lacked = owner.training_point < requiredTrainingPoint;

            //メンテナンス中とかで最大値が最小値以下になっている時対応
            if (owner.training_point == 0)
            {
                lacked = true;
            }
            if (lacked)
            {
                Debug.Log("<color=red>練習コストが足りない (必要: " + requiredTrainingPoint + ", 現在: " + owner.training_point + "/" + owner.max_training_point + ")</color>");
            }
            return lacked;
        }

        /// <summary>
        /// Swaps Main and Result. The arrows, button label and header label switch to the other
        /// list, the opponent list slides out or in, and the result list slides in or off to the
        /// right. The blank group is hidden first and is not set again here.
        /// </summary>
        void SwitchUserList()
        {
            BlankBackgroundGroup.SetActive(false);
            if (FriendlyMatchType == ViewType.Main)
            {
                ChangeState(ViewType.Result);
                RightArrowSprite.gameObject.SetActive(false);
                LeftArrowSprite.gameObject.SetActive(true);
                if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
                {
                    ButtonLabel.text = FriendlyOpponentSelectText;
                }
                else
                {
                    ButtonLabel.text = UnFriendlyOpponentSelectText;
                }
                OpponentSelectLabel.text = TodayResultText;
                TweenPositionAccess(false);
                // Reverse sends the result list toward its stored from position and builds the
                // table on the first showing.
                TweenResultPositionAccess(false, true);
            }
            else if (FriendlyMatchType == ViewType.Result)
            {
                RightArrowSprite.gameObject.SetActive(true);
                LeftArrowSprite.gameObject.SetActive(false);
                ChangeState(ViewType.Main);
                ButtonLabel.text = GameResultButtonText;
                if (CurrentUserMatchType == UserMatchType.FriendlyMatch)
                {
                    OpponentSelectLabel.text = FriendlyOpponentSelectText;
                }
                else
                {
                    OpponentSelectLabel.text = UnFriendlyOpponentSelectText;
                }
                TweenPositionAccess(true);
                // Forward with in_isMoveRight true sends the result list off to the right.
                TweenResultPositionAccess(true, true);
            }
        }
        #endregion Utility method

        #region Callback method

        // フレンドリーマッチ専用コールバック.

        //対戦相手の情報を取ってくる時のコールバック
        public delegate bool GetOpponentsCallback(FriendlyMatchOpponentData[] opponents);

        /// <summary>
        /// Callback for today's result list. Like the other delegates here, its bool is returned
        /// from the message's success handler.
        /// </summary>
        public delegate bool GetResultsCallback(FriendlyMatchResultData[] results);

        //対戦相手の過去情報を取ってくる時のコールバック
        public delegate bool GetOpponentTeamCallback(OpponentTeamData opponentTeam, UserPlayerData[] opponentUserPlayers);

        // 他ユーザーデータ取得
        public delegate bool GetOtherUserCallback(MessageUserGetOther response);

        /// <summary>
        /// Callback for an item use response; both handlers in this class return false on null.
        /// </summary>
        public delegate bool UseItemCallback(MessageUserItemStackRecoverPointByItem response);

        #endregion Callback method
    }
}
