#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// 結果表示演出。
    /// </summary>
    public class Flow : MonoBehaviour
    {
        #region SerializeField members

        [SerializeField]
        private Network.ChampionshipCurrentScheduleData m_currentSchedule;
        [SerializeField]
        private Network.ChampionshipPreviousResultData m_previousResult;

        [SerializeField]
        private AbstractPopup[] m_popups;
        [SerializeField]
        private AbstractPopup.Kind m_currentPopupKind;

        [SerializeField, Header("--- 最初のポップアップを表示するまでの時間（秒単位） ---")]
        private float m_delayForBegin;
        [SerializeField]
        private AbstractPopup.Kind m_initialPopupKind = AbstractPopup.Kind.ChampionView;
        #endregion

        #region UI member
        [Header("UI")]
        PlayerDetailController m_playerDetailController;

        [SerializeField]
        private UIPanel m_mainPanel;
        #endregion

        [SerializeField, Header("---  画面タップで各種処理を行うかどうか ---")]
        private bool m_canClick = false;


        #region Button members
        [SerializeField]
        private GameObject m_nextButton;
        private UIButton m_cachedNextButton;

        [SerializeField]
        private GameObject m_previousButton;
        private UIButton m_cachedPreviousButton;
        #endregion

        #region Accessing properties
        public Network.ChampionshipCurrentScheduleData CurrentSchedule
        {
            get { return m_currentSchedule; }
            set { m_currentSchedule = value; }
        }

        public Network.ChampionshipPreviousResultData PreviousResult
        {
            get { return m_previousResult; }
            set { m_previousResult = value; }
        }

        /// <summary>
        /// Gets a whether popups are moving.
        /// </summary>
        public bool IsAnimating
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a whether performance has been finished.
        /// </summary>
        public bool IsFinished
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the UIButton component of the NextButton.
        /// </summary>
        public UIButton NextButton
        {
            get
            {
                if (m_cachedNextButton == null)
                {
                    m_cachedNextButton = m_nextButton.GetComponent<UIButton>();
                }
                return m_cachedNextButton;
            }
        }

        public UIButton PreviousButton
        {
            get
            {
                if (m_cachedPreviousButton == null)
                {
                    m_cachedPreviousButton = m_previousButton.GetComponent<UIButton>();
                }
                return m_cachedPreviousButton;
            }
        }

        /// <summary>
        /// Gets a state of clicking.
        /// </summary>
        public bool CanClick
        {
            get { return m_canClick; }
            private set
            {
                m_canClick = value;
                this.NextButton.isEnabled = value;
                this.PreviousButton.isEnabled = value;
            }
        }

        private NavigatorController m_cachedNavigator;

        /// <summary>
        /// Gets a navigator component.
        /// </summary>
        public NavigatorController Navigator
        {
            get
            {
                if (m_cachedNavigator == null)
                {
                    m_cachedNavigator = Utility.GetComponentInChildren<NavigatorController>(this, true);
                }
                return m_cachedNavigator;
            }
        }

        /// <summary>
        /// Gets and sets a whether the Next Button is visible.
        /// </summary>
        public bool IsNextButtonVisible
        {
            get { return m_nextButton.activeSelf; }
            set { m_nextButton.SetActive(value); }
        }

        /// <summary>
        /// Gets and sets a whether the Previous Button is visible.
        /// </summary>
        public bool IsPreviousButtonVisible
        {
            get { return m_previousButton.activeSelf; }
            set { m_previousButton.SetActive(value); }
        }

        /// <summary>
        /// Gets and sets a whether the Tap-To-Next-Collider is enabled.
        /// </summary>
        public bool IsTapToNextEnabled
        {
            get { return m_tapToNextCollider.enabled; }
            set { m_tapToNextCollider.enabled = value; }
        }
        #endregion

        [SerializeField]
        private BoxCollider m_tapToNextCollider;
        #region MonoBehaviour methods
        void Awake()
        {
            Debug.Log("Flow Awake()");
            this.CanClick = false;

            IsNextButtonVisible = true;
            IsPreviousButtonVisible = false;
            IsTapToNextEnabled = false;
        }

        void Update()
        {

        }
        #endregion

        #region Public methods

        /// <summary>
        /// Skip popup.
        /// </summary>
        public void OnClickSkip()
        {
            Skip();
        }

        /// <summary>
        /// Initializes and modifies displaying states for next.
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            if (!enabled)
            {
                Debug.LogWarning("Flow component is disable.");
                return false;
            }

            this.IsFinished = false;
            m_playerDetailController = new PlayerDetailController(m_mainPanel);

            if (GameStateManager.Instance.ChampionshipPreviousResult != null)
            {
                // ゲームステートからデータが渡された場合：
                this.PreviousResult = GameStateManager.Instance.ChampionshipPreviousResult;
                Debug.Log("<color=gray>PreviousResult: リアルデータを使います。</color>");
            }
            else
            {
                Debug.Log("<color=gray>PreviousResult: デバッグデータを使います。</color>");
            }

            if (GameStateManager.Instance.CurrentChampionship != null)
            {
                // ゲームステートからデータが渡された場合：
                this.CurrentSchedule = GameStateManager.Instance.CurrentChampionship;
                Debug.Log("<color=gray>CurrentSchedule: リアルデータを使います。</color>");
            }
            else
            {
                Debug.Log("<color=gray>CurrentSchedule: デバッグデータを使います。</color>");
            }

            GameStateManager.Instance.CallBackAndroidKey = OnBackKey;

            PutPopups();

            foreach (var popup in m_popups)
            {
                SetupPopup(popup);
                popup.gameObject.SetActive(false);

                popup.Opened += OnPopupOpened;
                popup.Closed += OnPopupClosed;
            }

            return true;
        }

        public void BeginFlow()
        {
            this.gameObject.SetActive(true);
            StartCoroutine(Begin());
        }

        public void Uninitialize()
        {
            this.IsFinished = false;

            if (m_popups != null)
            {
                foreach (var popup in m_popups)
                {
                    popup.Opened -= OnPopupOpened;
                    popup.Closed -= OnPopupClosed;
                }

                m_popups = null;
            }
            m_currentPopupKind = AbstractPopup.Kind.None;
        }
        #endregion

        #region Private methods

        IEnumerator Begin()
        {
            yield return new WaitForSeconds(m_delayForBegin);
            m_currentPopupKind = m_initialPopupKind;
            GetCurrentPopup().Open();
        }

        public void GotoPopup(AbstractPopup.Kind nextPopupKind)
        {
            AbstractPopup nextPopup = GetPopup(nextPopupKind);
            IsFinished = nextPopup == null;
            if (IsFinished)
            {
                Debug.Log("次のポップアップが無いので終わり");
                m_currentPopupKind = AbstractPopup.Kind.None;
                this.Navigator.IsVisible = false;
            }
            else
            {
                m_currentPopupKind = nextPopupKind;
                nextPopup.Open();
            }
        }

        public bool OpenPlayerDetail(Network.UserPlayerData userPlayer, int uniformTeamId)
        {
            Debug.Log("<color=gray>Open Player Detail</color>");

            return m_playerDetailController.Open(userPlayer, uniformTeamId);
        }

        public void ClosePlayerDetail()
        {
            Debug.Log("<color=gray>Close Player Detail</color>");

            m_playerDetailController.Close();
        }

        public AbstractPopup GetPopup(AbstractPopup.Kind kind)
        {
            if (m_popups == null)
            {
                return null;
            }

            AbstractPopup result = null;
            foreach (var popup in m_popups)
            {
                if (popup.PopupKind == kind)
                {
                    result = popup;
                    break;
                }
            }
            return result;
        }

        public AbstractPopup GetCurrentPopup()
        {
            return GetPopup(m_currentPopupKind);
        }

        private void SetupPopup(AbstractPopup popup)
        {
            bool hasChampionResult = m_previousResult.champion_result != null;
            bool hasAnyMvps = m_previousResult.stats_mvps != null && 0 < m_previousResult.stats_mvps.Count;

            if (popup is ChampionView)
            {
                // NOTE: リーグ戦には優勝者オーナー情報は無い。
                if (!hasChampionResult)
                {
                    popup.Skip();
                    return;
                }

                // 自分が優勝者なら、表示をスキップする。
                if (m_previousResult.user_result.rank == 1)
                {
                    popup.Skip();
                    return;
                }

                var p = popup as ChampionView;
                p.Setup(m_previousResult.champion_result);
            }
            else if (popup is ChampionDetailPopup)
            {
                // NOTE: リーグ戦には優勝者オーナー情報は無い。
                if (!hasChampionResult)
                {
                    popup.Skip();
                    return;
                }

                var p = popup as ChampionDetailPopup;
                p.Setup(m_previousResult.champion_result, this);
            }
            else if (popup is YourTeamRankPopup)
            {
                // ランキングデータが無い場合
                if (m_previousResult.user_result.rank == 0)
                {
                    popup.Skip();
                    return;
                }

                var p = popup as YourTeamRankPopup;
                p.Setup(m_previousResult.user_result);
            }
            else if (popup is YourTeamAwardsPopup)
            {
                var awards = m_previousResult.ranking_awards;

                // 参加記念アイテムデータが無い場合
                if (awards == null || awards.Count <= 0)
                {
                    popup.Skip();
                    return;
                }

                var p = popup as YourTeamAwardsPopup;
                p.Setup(awards);
            }
            else if (popup is MvpBeginPopup)
            {
                if (!hasAnyMvps)
                {
                    popup.Skip();
                }
            }
            else if (popup is MvpListPopup)
            {
                if (!hasAnyMvps)
                {
                    popup.Skip();
                    return;
                }

                var p = popup as MvpListPopup;
                p.Setup(m_previousResult.stats_mvps, this);
            }
            else if (popup is MvpAwardsPopup)
            {
                if (!hasAnyMvps || m_previousResult.stats_award == null)
                {
                    popup.Skip();
                    return;
                }

                if (popup is NearMvpPopup)
                {
                    if (m_previousResult.stats_award.SamePlayerCount == 0)
                    {
                        popup.Skip();
                        return;
                    }

                    var p = popup as NearMvpPopup;
                    p.SetupForSamePlayers(m_previousResult.stats_award);
                }
                else
                {
                    if (m_previousResult.stats_award.MvpCount == 0)
                    {
                        popup.Skip();
                        return;
                    }

                    var p = popup as MvpAwardsPopup;
                    p.SetupForMvp(m_previousResult.stats_award);
                }
            }
            else if (popup is NextPhasePopup)
            {
                NextPhasePopup p = popup as NextPhasePopup;
                p.Setup(m_previousResult, GameStateManager.Instance.CurrentChampionship);
            }
            else
            {
                Debug.Log("popup = " + popup.GetType().Name);
            }
        }

        private void Skip()
        {
            if (!CanClick)
            {
                Debug.LogWarning("<color=red>SKIP: all is finished. cancelled.</color>");
                return;
            }

            if (IsFinished)
            {
                Debug.LogWarning("<color=red>SKIP: all is finished. cancelled.</color>");
                return;
            }

            if (IsAnimating)
            {
                Debug.LogWarning("<color=red>SKIP: this is in animating. cancelled.</color>");
                return;
            }

            Debug.Log("<color=gray>SKIP</color>");
            this.IsAnimating = true;
            this.CanClick = false;

            GetCurrentPopup().Close();
        }

        private void OnBackKey()
        {
            Debug.Log("<color=gray>OnBackKey</color>");

            if (m_playerDetailController.IsOpened)
            {
                m_playerDetailController.Close();
                return;
            }

            Skip();
        }


        private void OnPopupOpened(Popups.BlackWindowPopup popup)
        {
            var p = popup as AbstractPopup;
            Debug.Log("<color=gray>OnPopupOpened</color> " + p);

            this.Navigator.CurrentPose = p.NavigatorCharacterPose;
            this.Navigator.IsVisible = true;
            this.IsAnimating = false;
            this.CanClick = true;
        }

        private void OnPopupClosed(Popups.BlackWindowPopup popup)
        {
            var p = popup as AbstractPopup;
            Debug.Log("<color=gray>OnPopupClosed</color> " + p);
            GotoPopup(p.NextPopupKind);
            this.IsAnimating = false;
        }

        #endregion

        #region Editor methods
        [ContextMenu("Put Popups")]
        private void PutPopups()
        {
            var popups = GetComponentsInChildren<AbstractPopup>(true);
            m_popups = popups;
            Debug.Log("<color=gray>Put Popups (" + popups.Length + " popups)</color>");
        }
        #endregion
    }
}
