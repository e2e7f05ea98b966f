/*
 * Shows a popup after a championship entry attempt. Setup picks the message and navigator pose
 * from the Announce kind, shows the award row only for SucceededExtends, sizes the tap collider to
 * the parent panel, and hooks a one-time handler that re-lays out the content when the popup next
 * opens. The AwardItems setter rebuilds the award row on its own; EntriedPopupTest sets it before
 * Setup and Open. A tap reaches Back, which either closes the popup or raises Tapped, depending on
 * OnTap.
 */
using DataBase;
using Popups;
using UnityEngine;

namespace RENLEZA.Championship
{
    /// <summary>
    /// 大会へ参加したときのポップアップ
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class EntriedPopup : BlackWindowPopup
    {
        #region タップ

        /// <summary>
        /// ポップアップをタップしたときの処理メソッド
        /// </summary>
        [Header("--- ポップアップを開いている時のタップ処理方法 ---")]
        [SerializeField]
        private TapProcess m_onTap;
        /// <summary>
        /// ポップアップをタップしたときに起こる処理色々
        /// </summary>
        public enum TapProcess
        {
            /// <summary>
            /// None leaves the tap to Tapped subscribers; Close closes the popup directly.
            /// </summary>
            None,
            Close
        }

        /// <summary>
        /// ナビゲーター
        /// </summary>
        private NavigatorController m_navigator;
        /// <summary>
        /// タップできる境界域
        /// </summary>
        private BoxCollider m_tapCollider;

        /// <summary>
        /// Raised from Back when OnTap is not Close; with no subscriber, a tap does nothing.
        /// </summary>
        public event TappedDelegate Tapped;
        public delegate void TappedDelegate(EntriedPopup popup);
        /// <summary>
        /// ポップアップをタップしたときに起こる処理色々
        /// </summary>
        public TapProcess OnTap
        {
            get { return m_onTap; }
            set { m_onTap = value; }
        }
        /// <summary>
        /// ナビゲーター
        /// </summary>
        public NavigatorController Navigator
        {
            get
            {
                // Looked up on first access and cached; a failed lookup is retried on the next
                // access.
                if (m_navigator == null)
                {
                    m_navigator = Utility.GetComponentInChildren<NavigatorController>(this, true);
                }
                return m_navigator;
            }
        }
        /// <summary>
        /// タップできる境界域
        /// </summary>
        public BoxCollider TapCollider
        {
            get
            {
                if (m_tapCollider == null)
                {
                    // RequireComponent guarantees a BoxCollider on this object, so the lookup
                    // normally succeeds once and is then cached.
                    m_tapCollider = GetComponent<BoxCollider>();
                }
                return m_tapCollider;
            }
        }
        protected virtual void OnTapped()
        {
            // The null check is needed because Tapped has no subscribers until a caller adds one.
            if (Tapped != null)
            {
                Tapped(this);
            }
        }

        #endregion

        #region メッセージ

        /// <summary>
        /// 獲得褒賞欄を整列するグリッド
        /// </summary>
        [Header("UI")]
        [Header("--- 獲得褒賞欄を整列するグリッド ---")]
        [SerializeField]
        private UIGrid m_verticalGrid;
        /// <summary>
        /// メッセージを表示するラベル
        /// </summary>
        [Header("--- ポップアップ内メッセージを表示するラベル ---")]
        [SerializeField]
        private UILabel m_messageLabel;
        /// <summary>
        /// ナビゲーターキャラクターのポーズ
        /// </summary>
        [Header("--- ナビゲーターキャラクターのポーズ ---")]
        [SerializeField]
        private int m_navigatorCharacterPose = 1;
        /// <summary>
        /// アナウンスの種類
        /// </summary>
        public enum Announce
        {
            /// <summary>
            /// （失敗）出場できませんでした。
            /// </summary>
            Failed,
            /// <summary>
            /// （失敗）選手が揃っていません。
            /// </summary>
            FailedPlayersNotEnough,
            /// <summary>
            /// （成功）大会への参加が完了しました。報酬はありません。
            /// </summary>
            Succeeded,
            /// <summary>
            /// （成功）報酬付きです。大会への参加が完了しました。
            /// </summary>
            SucceededExtends
        }
        /// <summary>
        /// Holds the kind passed to the most recent Setup; only Setup changes it, through the
        /// private setter.
        /// </summary>
        public Announce AnnounceKind { get; private set; }
        #endregion

        #region 褒賞

        /// <summary>
        /// 褒賞品欄を整列するグリッド
        /// </summary>
        [Header("--- 褒賞アイテム欄を整列するグリッド ---")]
        [SerializeField]
        private UIGrid m_itemsHorizontalGrid;
        /// <summary>
        /// 褒賞品欄のプレハブ
        /// </summary>
        [Header("--- 褒賞アイテム欄のUIプレハブ ---")]
        [SerializeField]
        private GameObject m_itemIndicatorPrefab;

        /// <summary>
        /// ポップアップに表示する獲得報酬
        /// </summary>
        public AwardItem[] AwardItems
        {
            get
            {
                return m_awardItems;
            }
            set
            {
                m_awardItems = value;
                // 現在の子要素を削除
                foreach (var child in m_itemsHorizontalGrid.GetChildList())
                {
                    // Existing award rows are destroyed first so that repeated assignments do not
                    // pile up; assigning null just clears the row.
                    Destroy(child.gameObject);
                }
                // 報酬を表示
                if (m_awardItems != null)
                {
                    for (int i = 0; i < m_awardItems.Length; i++)
                    {
                        // One prefab instance is made per award, in array order, and parented
                        // under the horizontal grid.
                        var indicator = Instantiate(m_itemIndicatorPrefab) as GameObject;
                        Utility.SetParent(indicator, m_itemsHorizontalGrid);
                        var itemIndicator = indicator.GetComponent<FinalResult.AwardItemIndicator>();
                        // The prefab may carry an AwardItemIndicator, an ItemWindow or both; each
                        // one present is filled from the same award.
                        if (itemIndicator != null)
                        {
                            itemIndicator.Setup(FinalResult.AwardItemIndicator.Kind.Item, m_awardItems[i]);
                        }
                        var item = indicator.GetComponent<ItemWindow>();
                        if (item != null)
                        {
                            item.Setup(m_awardItems[i].itemId);
                        }
                    }
                }
                // The grid is re-laid out even when the array is null or empty.
                m_itemsHorizontalGrid.Reposition();
            }
        }
        private AwardItem[] m_awardItems;

        #endregion

        /// <summary>
        /// アナウンスの設定
        /// </summary>
        /// <param name="announce">種類</param>
        public void Setup(Announce announce)
        {
            AnnounceKind = announce;

            var message = string.Empty;
            // The pose resets to 2 on every Setup, overwriting the inspector value; the two
            // failure kinds switch it to 4.
            m_navigatorCharacterPose = 2;
            switch (announce)
            {
                case Announce.Failed: message = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_ENTRY_NOT_MATCH");
                    m_navigatorCharacterPose = 4;
                    break;
                case Announce.FailedPlayersNotEnough: message = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_PLAYERS_NOT_ENOUGH");
                    m_navigatorCharacterPose = 4;
                    break;
                case Announce.Succeeded: message = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_ENTRY_NOPRESENT");
                    break;
                case Announce.SucceededExtends: message = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_ENTRY_PRESENT");
                    break;
            }
            Debug.Log(message);
            m_messageLabel.text = message;
            // The award row is visible only for SucceededExtends; the other kinds hide it even if
            // AwardItems holds entries.
            m_itemsHorizontalGrid.gameObject.SetActive(announce == Announce.SucceededExtends);
            m_verticalGrid.Reposition();

            Navigator.CurrentPose = m_navigatorCharacterPose;
            var panel = GetComponentInParent<UIPanel>();
            // This needs a UIPanel above this object; otherwise GetComponentInParent returns null
            // and this line throws. The collider spans the panel's view size, with the Vector2
            // widened to a Vector3 whose z is 0.
            TapCollider.size = panel.GetViewSize();
            // The handler is subscribed on each Setup, and OnOpeningInternal removes itself, so
            // the extra vertical reposition happens on the next opening only.
            Opening += OnOpeningInternal;
        }

        /// <summary>
        /// クリック
        /// </summary>
        public void OnClick()
        {
            Debug.Log("<color=gray>OnClick</color> " + this);
            Back();
        }
        /// <summary>
        /// 戻る処理
        /// </summary>
        public void Back()
        {
            Debug.Log("<color=gray>Back</color> " + this);
            // With OnTap set to Close, the popup closes and Tapped is not raised; otherwise only
            // Tapped is raised, and closing is left to its subscribers.
            if (m_onTap == TapProcess.Close)
            {
                Close();
            }
            else
            {
                OnTapped();
            }
        }

        /// <summary>
        /// ポップアップが開く直前
        /// </summary>
        /// <param name="popup">このポップアップ</param>
        private void OnOpeningInternal(BlackWindowPopup popup)
        {
            // Re-lays out the content at opening time, after any award changes made since Setup.
            m_verticalGrid.Reposition();
            Opening -= OnOpeningInternal;            
        }
    }
}
