/*
 * Shows one MVP kind as a crown sprite and a name label, tinted by kind when highlighted and in
 * the inactive colour otherwise. Setting Kind or IsHighlighted, or calling Setup, re-runs Refresh,
 * which derives the colour and name from the MvpKind extension helpers.
 */
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    public class MvpKindItem : MonoBehaviour
    {
        #region SerializeField members
        [SerializeField]
        private MvpKind m_kind;

        [SerializeField, EndDisable]
        private UISprite m_mvpCrownSprite;

        [SerializeField]
        private UILabel m_mvpNameLabel;

        [SerializeField]
        private bool m_highlighted = true;

        [BeginDisable, SerializeField]
        private Color m_kindColor = Color.white;

        [SerializeField]
        private Color m_inactiveColor = Color.gray;
        #endregion

        #region Accessing properties
        public MvpKind Kind
        {
            get { return m_kind; }
            set { m_kind = value; Refresh(); }
        }

        /// <summary>
        /// Gets or sets highlighted state of this item.
        /// </summary>
        public bool IsHighlighted
        {
            get { return m_highlighted; }
            set
            {
                m_highlighted = value;
                Refresh();
            }
        }
        #endregion

        #region Public methods
        public void Setup(MvpKind mvpKind)
        {
            m_kind = mvpKind;
            Refresh();
        }
        #endregion

        #region Private methods
        [ContextMenu("Refresh")]
        private void Refresh()
        {
            // The kind colour is recomputed on every refresh, so any value typed into the
            // inspector is overwritten.
            m_kindColor = m_kind.GetColor();
            var kindName = m_kind.GetName();
            // A null name (text resources not ready or no key attribute) leaves the label's
            // current text in place.
            if (kindName != null)
            {
                m_mvpNameLabel.text = kindName;
            }

            // When highlighted, the crown takes the kind colour and the name is white; otherwise
            // both use the inactive colour.
            if (m_highlighted)
            {
                m_mvpCrownSprite.color = m_kindColor;
                m_mvpNameLabel.color = Color.white;
            }
            else
            {
                m_mvpCrownSprite.color = m_inactiveColor;
                m_mvpNameLabel.color = m_inactiveColor;
            }
        }
        #endregion
    }
}
