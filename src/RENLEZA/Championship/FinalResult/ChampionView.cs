/*
 * Popup that announces the championship winner by nickname inside a Flow. Setup fills the label
 * from a localized format string, or skips the popup when the winner is the local user.
 * OnClickOwnerInfo sends the flow to the champion detail popup by retargeting the current popup's
 * next kind and closing it. Whenever this popup opens again, it restores the next kind captured in
 * Awake and shows the Next button instead of tap-to-next.
 */
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    public class ChampionView : AbstractPopup
    {
        #region SerializeField members
        [SerializeField, Header("UI"), Header("--- オーナー名を表示するラベル ---")]
        private UILabel m_ownerNameLabel;
        #endregion

        #region Other members
        private Flow m_flow;

        /// <summary>
        /// Holds NextPopupKind as configured at Awake, so OnSelfOpening can undo the redirect made
        /// by OnClickOwnerInfo; Unknown means there is nothing to restore.
        /// </summary>
        private AbstractPopup.Kind m_cachedNextPopupKind = AbstractPopup.Kind.Unknown;

        #endregion

        #region Accessing properties
        public Flow Flow
        {
            get
            {
                if (m_flow == null)
                {
                    // The parent lookup runs only until a Flow is found; after that the cached
                    // reference is returned.
                    m_flow = this.GetComponentInParent<Flow>();
                }

                return m_flow;
            }
        }
        #endregion

        #region Overrides AbstractPopup properties
        /// <summary>
        /// Gets kind of popup.
        /// </summary>
        public override Kind PopupKind
        {
            get { return Kind.ChampionView; }
        }
        #endregion

        #region MonoBehaviour methods
        void Awake()
        {
            m_cachedNextPopupKind = this.NextPopupKind;

            Opening += OnSelfOpening;
        }

        void OnDestroy()
        {
            Opening -= OnSelfOpening;
        }
        #endregion

        #region Public methods
        public void Setup(Network.ChampionResultData owner)
        {
            if (owner.user_id == NetworkManager.Instance.UserId)
            {
                // 本人なら表示を飛ばす
                Skip();
                return;
            }

            var label = m_ownerNameLabel.GetComponent<CTLocalize>();
            // The localized text for the label's key serves as a format string whose {0} receives
            // the winner's nickname.
            label.Label.text = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change(label.Key), owner.nickname);
        }

        public void OnClickOwnerInfo()
        {
            Debug.Log("<color=gray>オーナー情報ボタンが押された</color>");

            // オーナー詳細に遷移する。
            Flow.IsNextButtonVisible = false;
            Flow.IsTapToNextEnabled = true;

            // Closing raises Closed, and Flow's handler then opens whatever NextPopupKind now
            // holds, here ChampionDetail.
            var popup = Flow.GetCurrentPopup();
            popup.NextPopupKind = AbstractPopup.Kind.ChampionDetail;
            popup.Close();
        }
        #endregion

        #region Private methods

        private void OnSelfOpening(Popups.BlackWindowPopup popup)
        {
            if (m_cachedNextPopupKind != AbstractPopup.Kind.Unknown)
            {
                this.NextPopupKind = m_cachedNextPopupKind;
            }

            // This reverses the button and tap state set by OnClickOwnerInfo when the view is
            // reopened.
            Flow.IsNextButtonVisible = true;
            Flow.IsTapToNextEnabled = false;
        }
        #endregion
    }
}
