/*
 * One row of the item-selection list. Setup binds the row to its adapter and ListData, shows the
 * item through the ItemWindow, and makes it selectable only when the item count is above zero.
 * Clicking a selectable row plays a confirm sound and passes its ListData to the adapter's Popup,
 * which then drives IsHighlighted. Clicking an unselectable row plays an error sound instead. The
 * BoxCollider and ItemWindow are fetched lazily and cached on first access.
 */
using UnityEngine;

namespace Popups.SelectItemToUse
{
    /// <summary>
    /// ListAdapter が生成するリスト項目
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(ItemWindow))]
    public class ListAdapterItem : MonoBehaviour
    {
        /// <summary>
        /// ボックスコライダ
        /// </summary>
        private BoxCollider m_boxCollider = null;
        public BoxCollider BoxCollider
        {
            get
            {
                // GetComponent runs only until a collider is cached. RequireComponent keeps one on
                // this object.
                if (m_boxCollider == null)
                {
                    m_boxCollider = GetComponent<BoxCollider>();
                }
                return m_boxCollider;
            }
        }

        /// <summary>
        /// アイテム表示ウィンドウ
        /// </summary>
        private ItemWindow m_itemIndicator = null;
        public ItemWindow ItemIndicator
        {
            get
            {
                if (m_itemIndicator == null)
                {
                    m_itemIndicator = GetComponent<ItemWindow>();
                }
                return m_itemIndicator;
            }
        }

        /// <summary>
        /// 親 ListAdapter
        /// </summary>
        [SerializeField]
        private ListAdapter m_listAdapter = null;
        public ListAdapter ListAdapter { get { return m_listAdapter; } }

        /// <summary>
        /// リスト項目データ
        /// </summary>
        public ListAdapter.ListData m_listData = null;
        public ListAdapter.ListData ListData { get { return m_listData; } }

        /// <summary>
        /// リスト項目の背景
        /// </summary>
        [SerializeField]
        private UISprite m_backgroundSprite = null;

        /// <summary>
        /// インデックス
        /// </summary>
        private int m_index = -1;
        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
                if (m_backgroundSprite != null)
                {
                    // Rows alternate backgrounds by index parity. Index 0 gives "Table_bg01";
                    // index 3 gives 3 % 2 + 1 = 2, so "Table_bg02". The default -1 would give
                    // "Table_bg00", because the C# remainder keeps the sign.
                    m_backgroundSprite.spriteName = string.Format("Table_bg{0:D2}", (m_index % 2) + 1);
                }
            }
        }

        /// <summary>
        /// 選択できるか（＝アイテムであるか）
        /// </summary>
        [SerializeField]
        private GameObject m_positiveObject = null;
        [SerializeField]
        private GameObject m_negativeObject = null;
        [SerializeField]
        private bool m_positive = false;
        public bool IsPositive
        {
            get
            {
                return m_positive;
            }
            set
            {
                m_positive = value;

                // The two optional visual objects are toggled opposite to each other, and the
                // collider is enabled only while the row is selectable.
                if (m_positiveObject != null)
                {
                    m_positiveObject.SetActive(m_positive);
                }

                if (m_negativeObject != null)
                {
                    m_negativeObject.SetActive(!m_positive);
                }

                BoxCollider.enabled = m_positive;
            }
        }

        /// <summary>
        /// ハイライトの有無
        /// </summary>
        [SerializeField]
        private GameObject m_highlightedObject = null;
        [SerializeField]
        private GameObject m_nonHighlightedObject = null;
        [SerializeField]
        private bool m_highlighted = false;
        public bool IsHighlighted
        {
            get
            {
                return m_highlighted;
            }
            set
            {
                m_highlighted = value;

                // Unlike the objects used by IsPositive, both highlight objects are used without a
                // null check, so each must be assigned.
                m_highlightedObject.SetActive(m_highlighted);
                m_nonHighlightedObject.SetActive(!m_highlighted);
            }
        }

        /// <summary>
        /// クリックハンドラ
        /// </summary>
        private void OnClick()
        {
            // ダメな場合
            if (!IsPositive)
            {
                // An unselectable row only gives audible error feedback and leaves the current
                // selection unchanged.
                SoundManager.Instance.PlaySe(SOUND_LIST.SE.ERROR.GetLabel());
                return;
            }

            // OK な場合
            SoundManager.Instance.PlaySe(SOUND_LIST.SE.BUTTON_GO.GetLabel());
            Select();
        }

        /// <summary>
        /// リスト項目を初期化する
        /// </summary>
        /// <param name="adapter">親</param>
        /// <param name="data">表示データ</param>
        public void Setup(ListAdapter adapter, ListAdapter.ListData data)
        {
            m_listAdapter = adapter;
            m_listData = data;

            // The ItemWindow presents data.Item. Both data and data.Item are dereferenced here, so
            // both must be non-null.
            ItemIndicator.Setup(data.Item);

            // Each new row starts unhighlighted. Popup.RefreshHighlight later turns on the row
            // matching the selected index.
            IsHighlighted = false;
            // An item with a cnt of 0 or less is shown in the negative state with its collider
            // off. A cnt of 1 or more makes the row selectable.
            IsPositive = 0 < data.Item.cnt;
        }

        /// <summary>
        /// 自分の情報で親のリストを更新する
        /// </summary>
        public void Select()
        {
            Debug.Log("Select: " + this);
            // Without an adapter nothing happens. With one, the adapter's Popup must already be
            // set (Popup.SetupItems does this) before the selection can reach Popup.SelectItem.
            if (ListAdapter != null)
            {
                ListAdapter.Popup.SelectItem(ListData);
            }
        }
    }
}
