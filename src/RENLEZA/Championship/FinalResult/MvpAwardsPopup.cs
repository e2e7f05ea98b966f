/*
 * Popup that lists the rewards tied to MVP kinds, built either from MVP awards or from same-player
 * awards (Flow calls the second form for NearMvpPopup). Each setup walks the StatsAwardData
 * entries by position, turns a non-empty entry at index i into bit 1<<i, and merges its award
 * records into a fresh Awards. The resulting flags highlight the matching MvpKindItem children.
 * One prefab row is then instantiated under the grid per player id and then per item id. When this
 * popup opens, the rows' animations start one after another.
 */
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    public class MvpAwardsPopup : AbstractPopup
    {
        #region Incombustible members
        /// <summary>
        /// This is replaced by each setup call and stays null until one runs.
        /// </summary>
        private Awards m_awards;
        #endregion

        #region SerializeField members
        /// <summary>
        /// SetMvpFlags overwrites this on every setup, so the inspector value only matters before
        /// setup.
        /// </summary>
        [Header("--- 該当するMVP項目を表すビットフラグ値 ---"), SerializeField, BitMask(typeof(MvpKindFlags))]
        private MvpKindFlags m_mvpFlags;
        #endregion

        #region UI members
        [Header("UI"), Header("--- アイテム欄を整列するグリッド ---"), SerializeField]
        private UIGrid m_itemsGrid;

        [Header("--- アイテム欄UIのプレハブ ---"), SerializeField]
        private GameObject m_awardItemPrefab;
        #endregion

        [SerializeField, Header("--- ウィンドウが開いてからアイテム欄アニメーション開始までの時間（秒単位） ---")]
        private float m_delayForStart = 0.5f;
        [SerializeField, Header("--- アイテム欄アニメーション同士の開始間隔（秒単位） ---")]
        private float m_delayInterval = 0.25f;

        #region Overriding members
        public override AbstractPopup.Kind PopupKind
        {
            get { return Kind.MvpAwards; }
        }
        #endregion

        #region Accessing properties
        public Awards Awards
        {
            get { return m_awards; }
        }

        /// <summary>
        /// Getter to flags of MVP element.
        /// </summary>
        public MvpKindFlags MvpFlags
        {
            get { return m_mvpFlags; }
        }
        #endregion

        #region MonoBehaviour methods
        void Awake()
        {
            Opened += OnSelfOpened;
        }

        void OnDestroy()
        {
            Opened -= OnSelfOpened;
        }
        #endregion

        #region Setup methods
        /// <summary>
        /// A repeat setup starts from a new Awards and destroys previously created rows, so rows
        /// are not duplicated.
        /// </summary>
        private void Initialize()
        {
            m_awards = new Awards();
            ClearAwards();
        }

        public void SetupForMvp(Network.StatsAwardData statsAwards)
        {
            Initialize();
            MvpKindFlags bitFlags = MvpKindFlags.None;

            // 指定されたインデックスにMVP情報があるかどうかを探す #MvpKindに準拠する必要がる
            var array = statsAwards.ToArray();
            // For example, an entry at index 2 with MVP records adds the value 4 to the flags.
            for (int i = 0; i < array.Length; i++)
            {
                var detail = array[i];
                // Null entries or entries with no records set no bit and add no awards.
                if (detail != null && detail.mvp != null && 0 < detail.mvp.Count)
                {
                    bitFlags |= (MvpKindFlags)(1 << i);
                    // Records from every kind go into one Awards, so a player rewarded under two
                    // kinds shows once with the summed count.
                    this.Awards.ParseAwards(detail.mvp);
                }
            }

            Debug.Log(this.Awards);

            SetMvpFlags(bitFlags);
            SetupAwards();
        }

        public void SetupForSamePlayers(Network.StatsAwardData statsAwards)
        {
            Initialize();

            MvpKindFlags bitFlags = MvpKindFlags.None;

            // 指定されたインデックスにMVP情報があるかどうかを探す #MvpKindに準拠する必要がる
            var array = statsAwards.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                var detail = array[i];
                // The same walk as SetupForMvp, but it reads the same_player lists instead of mvp.
                if (detail != null && detail.same_player != null && 0 < detail.same_player.Count)
                {
                    bitFlags |= (MvpKindFlags)(1 << i);
                    this.Awards.ParseAwards(detail.same_player);
                }
            }

            Debug.Log(this.Awards);

            SetMvpFlags(bitFlags);
            SetupAwards();
        }
        #endregion

        #region Private methods
        private void SetMvpFlags(MvpKindFlags flags)
        {
            Debug.Log("flags: " + flags);
            m_mvpFlags = flags;

            // Inactive children are included; each item is refreshed with its own Kind and
            // highlighted only if its kind's flag was computed above.
            var items = GetComponentsInChildren<MvpKindItem>(true);
            foreach (var item in items)
            {
                item.Setup(item.Kind);
                item.IsHighlighted = m_mvpFlags.HasFlag(item.Kind.GetMvpKindFlag());
            }
        }

        private void SetupAwards()
        {
            int itemCount = 0;

            {
                for (int i = 0; i < this.Awards.Players.Count; i++)
                {
                    var playerId = this.Awards.Players.AllKeys[i];
                    var awardCount = this.Awards.Players.GetCountOf(playerId);

                    var instance = Instantiate(m_awardItemPrefab) as GameObject;
                    // itemCount runs across both loops, so names are numbered 00, 01 and so on,
                    // with players first and then items.
                    instance.name = string.Format("{0:D2} Player ({1:D})", itemCount++, playerId);
                    instance.SetParent(m_itemsGrid);

                    var item = instance.GetComponent<AwardItemIndicator>();
                    item.SetupForPlayer(playerId, awardCount);
                }
            }
            {
                for (int i = 0; i < this.Awards.Items.Count; i++)
                {
                    var itemId = this.Awards.Items.AllKeys[i];
                    var awardCount = this.Awards.Items.GetCountOf(itemId);

                    var instance = Instantiate(m_awardItemPrefab) as GameObject;
                    instance.SetParent(m_itemsGrid);
                    instance.name = string.Format("{0:D2} Item ({1:D})", itemCount++, itemId);

                    var item = instance.GetComponent<AwardItemIndicator>();
                    item.SetupForItem(itemId, awardCount);
                    // Only item rows also get an ItemWindow set up with the item id.
                    instance.GetComponent<ItemWindow>().Setup(itemId);
                }
            }
            // Repositioning after all rows are parented lays out the grid once.
            m_itemsGrid.Reposition();
        }

        private void ClearAwards()
        {
            var indicators = m_itemsGrid.GetComponentsInChildren<AwardItemIndicator>();
            foreach (var indicator in indicators)
            {
                // Destroy takes effect at the end of the frame, so detaching first removes the row
                // from the grid's children immediately.
                indicator.transform.SetParent(null);
                Destroy(indicator.gameObject);
            }
        }

        private void OnSelfOpened(Popups.BlackWindowPopup popup)
        {
            if (popup == this)
            {
                var children = m_itemsGrid.GetChildList().ToArray();
                if (children != null)
                {
                    for (int i = 0; i < children.Length; i++)
                    {
                        var item = children[i].GetComponent<AwardItemIndicator>();
                        if (item == null)
                        {
                            continue;
                        }

                        // With the defaults 0.5 and 0.25, the third child (i = 2) starts at 1.0 s;
                        // a child without an indicator still uses up its index.
                        item.PlayAnimations(m_delayForStart + i * m_delayInterval);
                    }
                }
            }
        }
        #endregion
    }
}
