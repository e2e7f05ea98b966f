/*
 * Builds the rows of the item-selection list. AddItem wraps each Network.ItemData in a ListData
 * tagged with the current ItemCount. The base global::ListAdapter turns that data into a row
 * through CreateListContent. RefreshList toggles the empty-list object and rearranges the rows.
 * The Popup property is the back-reference that rows use to report a selection, so it must be set
 * before a row is clicked.
 */
using System;
using UnityEngine;

namespace Popups.SelectItemToUse
{
    /// <summary>
    /// アイテム選択リスト用の ListAdapter
    /// </summary>
    public class ListAdapter : global::ListAdapter<ListAdapter.ListData>
    {
        /// <summary>
        /// リスト項目の内容データクラス
        /// </summary>
        [Serializable]
        public class ListData
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// 付随アイテム
            /// </summary>
            public Network.ItemData Item { get; set; }
        }

        /// <summary>
        /// SelectItem 用のアイテムリスト項目のプレハブ
        /// </summary>
        [SerializeField, Tooltip("アイテムリスト項目のプレハブ")]
        private GameObject m_listItemPrefab = null;

        /// <summary>
        /// アイテムリストに項目がひとつも無い場合に表示するオブジェクト
        /// </summary>
        [SerializeField, Tooltip("アイテムリストに項目がひとつも無い場合に表示するオブジェクト")]
        private GameObject m_noItemsObject = null;

        /// <summary>
        /// 親登録
        /// </summary>
        private Popup m_popup = null;
        public Popup Popup
        {
            get
            {
                return m_popup;
            }
            set
            {
                m_popup = value;
            }
        }

        /// <summary>
        /// リスト項目プレハブから、実際に使用するリストアイテムを生成する
        /// </summary>
        /// <param name="content"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override GameObject CreateListContent(GameObject content, ListData item)
        {
            // Each row is a new copy of m_listItemPrefab. The prefab must carry a ListAdapterItem
            // component, which is configured right after parenting.
            var listItemGameObject = Instantiate(m_listItemPrefab) as GameObject;
            if (listItemGameObject == null)
            {
                return null; // これはエラー
            }

            var t = listItemGameObject.transform;
            // Parenting under content and resetting position and scale puts the row at the
            // container origin at unit size. Row positions are set when ArrangeListItems runs.
            t.parent = content.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;

            var listAdapterItem = listItemGameObject.GetComponent<ListAdapterItem>();
            listAdapterItem.Setup(this, item);
            // Setting Index after Setup also picks the row's striped background sprite from the
            // parity of that index.
            listAdapterItem.Index = ItemCount;

            return listItemGameObject;
        }

        /// <summary>
        /// アイテムリストに項目を追加する
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(Network.ItemData item)
        {
            // Index is taken from ItemCount before the entry is added, so the first item gets 0,
            // the second 1, and so on. Popup's highlight logic compares this value with each row's
            // position.
            AddListItem(new ListData() {
                Index = ItemCount,
                Item = item
            });
        }

        /// <summary>
        /// リストを更新する
        /// </summary>
        public void RefreshList()
        {
            if (m_noItemsObject != null)
            {
                // With zero items the placeholder is shown, otherwise it is hidden. A placeholder
                // left unassigned is skipped.
                m_noItemsObject.SetActive(ItemCount <= 0);
            }

            ArrangeListItems();
        }
    }
}
