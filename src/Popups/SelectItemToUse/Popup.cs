/*
 * Runs the item-selection popup. Callers pass the candidate items to SetupItems; Open then shows
 * the window, scales it to the screen, and starts a coroutine that waits for the list adapter and
 * adds one row per frame. A row click reaches SelectItem, which stores the chosen ItemData and its
 * index; Refresh then updates row highlights and enables the decide button only while something is
 * selected. Decide and Cancel record a positive or negative answer and play the closing tween.
 * When the close completes, InternalClosed hides the popup and destroys the rows. Input is ignored
 * while the tween is uninitialized or running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using Network;
using ItemData = Network.ItemData;
using UnityEngine;

namespace Popups.SelectItemToUse
{
    /// <summary>
    /// アイテム選択ポップアップ
    /// </summary>
    [RequireComponent(typeof(UIPlayTween))]
    public class Popup : PopupBase
    {
        /// <summary>
        /// 親
        /// </summary>
        [SerializeField, Header("Select Item to Use Popup"), Tooltip("")]
        private ListAdapter m_listAdapter = null;
        protected ListAdapter ListAdapter { get { return m_listAdapter; } }

        /// <summary>
        /// 確認メッセージ文
        /// </summary>
        [SerializeField, Tooltip("")]
        private UILabel m_messageLabel = null;

        /// <summary>
        /// メッセージテキスト
        /// </summary>
        public string MessageText
        {
            get
            {
                // Returns null when no label is assigned, and in that case the setter does
                // nothing.
                return m_messageLabel != null ? m_messageLabel.text : null;
            }
            set
            {
                if (m_messageLabel != null)
                {
                    m_messageLabel.text = value;
                }
            }
        }

        /// <summary>
        /// 決定ボタン
        /// </summary>
        [SerializeField, Tooltip("")]
        private UIButton m_decideButton = null;
        private UILabel DecideLabel
        {
            get
            {
                // The label is looked up among the button's children on every access rather than
                // cached. DecideText relies on this.
                return m_decideButton != null ? m_decideButton.GetComponentInChildren<UILabel>() : null;
            }
        }

        /// <summary>
        /// 決定ボタンのテキスト
        /// </summary>
        public string DecideText
        {
            get
            {
                UILabel decideLabel = DecideLabel;
                return decideLabel != null ? decideLabel.text : null;
            }
            set
            {
                UILabel decideLabel = DecideLabel;
                if (decideLabel != null)
                {
                    decideLabel.text = value;
                }
            }
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        [SerializeField, Tooltip("")]
        private UIButton m_cancelButton = null;
        private UILabel CancelLabel
        {
            get
            {
                // Same child lookup as for the decide button, repeated on each access to
                // CancelText.
                return m_cancelButton != null ? m_cancelButton.GetComponentInChildren<UILabel>() : null;
            }
        }

        /// <summary>
        /// キャンセルボタンのテキスト
        /// </summary>
        public string CancelText
        {
            get
            {
                UILabel cancelLabel = CancelLabel;
                return cancelLabel != null ? cancelLabel.text : null;
            }
            set
            {
                UILabel cancelLabel = CancelLabel;
                if (cancelLabel != null)
                {
                    cancelLabel.text = value;
                }
            }
        }

        // ここから SerializeField以外

        /// <summary>
        /// 現在選択しているアイテムのデータ
        /// ※ 未選択の場合、NoSelectedItemData
        /// </summary>
        public ItemData SelectedItem { get; protected set; }

        /// <summary>
        /// アイテムが未選択でないかどうか
        /// </summary>
        public bool IsItemSelected { get { return SelectedItem != NoSelectedItemData; } }

        /// <summary>
        /// 未選択時に SelectedItem が持つ値
        /// </summary>
        public static readonly ItemData NoSelectedItemData = null;

        /// <summary>
        /// 表示するアイテムの一覧
        /// </summary>
        private ItemData[] m_items = null;

        /// <summary>
        /// 選択中の項目のインデックス
        /// </summary>
        private int m_selectedIndex = -1;

        //
        // なんかライフサイクルがおかしいので一応定義しておく
        //

        protected override void Awake()
        {
            // Hooking InternalClosed here pairs with the removal in OnDestroy. The tween is
            // prepared here because Open, Close, Decide and Cancel all depend on
            // IsTweenInitialized.
            base.Awake();

            OnClose += InternalClosed;
            InitializeTween();
        }

        protected virtual void OnDestroy()
        {
            ReleaseTween();
            OnClose -= InternalClosed;
        }

        /// <summary>
        /// Treated as a click outside the window. It cancels, but only once the tween has been set
        /// up.
        /// </summary>
        protected virtual void OnClick()
        {
            if (!IsTweenInitialized)
            {
                Debug.Log("<color=red>not initialized</color>");
                return;
            }

            Debug.Log("<color=gray>ウィンドウ外をクリック</color>");

            Cancel();
        }

        //
        // override
        //

        public override bool IsOpened
        {
            get
            {
                // While the tween is not initialized, the popup reports itself closed even if the
                // base class reports it open.
                return base.IsOpened && IsTweenInitialized;
            }
        }

        public override bool Open()
        {
            // Opening an already open popup is refused and returns false without rebuilding the
            // list.
            if (IsOpened)
            {
                return false;
            }

            SetVisible(true);

            // 大きさ調整
            FitToScreenSize();

            // The answer flag starts negative on every open. Decide sets it true and Cancel sets
            // it false before closing.
            m_isPositiveAnswer = false;

            // The coroutine reads m_items, so SetupItems must have been called before Open. Rows
            // appear over the following frames, not before Open returns.
            StartCoroutine(SetupForItemList());

            // This Refresh runs before any rows exist, so it mainly sets the decide button from
            // the current selection. The coroutine refreshes again once all rows are added.
            Refresh();

            PlayTween(false);

            return true;
        }

        public override bool Close()
        {
            if (!IsTweenInitialized)
            {
                return false;
            }
            if (!IsOpened)
            {
                return false;
            }

            // Close only starts the reverse tween and returns true. The popup is hidden and its
            // rows destroyed later in InternalClosed, when OnClose fires.
            PlayTween(true);

            return true;
        }

        protected override bool Decide()
        {
            if (!IsTweenInitialized)
            {
                return false;
            }
            // A press during a running tween is ignored, so the answer flag cannot change
            // mid-animation.
            if (IsTweenRunning)
            {
                return false;
            }

            m_isPositiveAnswer = true;

            return Close();
        }

        protected override bool Cancel()
        {
            if (!IsTweenInitialized)
            {
                return false;
            }
            if (IsTweenRunning)
            {
                return false;
            }

            // The negative answer is recorded before Close so the close reports a cancel.
            m_isPositiveAnswer = false;

            return Close();
        }

        //
        // internal methods
        //

        /// <summary>
        /// アイテム一覧をセットアップする
        /// </summary>
        /// <param name="items"></param>
        public void SetupItems(IEnumerable<ItemData> items)
        {
            // The items are copied to an array, so later changes to the caller's sequence do not
            // affect the list. The previous selection is cleared and the old rows are destroyed.
            m_items = items.ToArray();
            SelectedItem = NoSelectedItemData;

            m_listAdapter.DestroyList();
            // Clicked rows reach this popup through the adapter's Popup property, so it must point
            // here before any row can report a selection.
            m_listAdapter.Popup = this;
        }

        /// <summary>
        /// リスト用処理
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        private IEnumerator SetupForItemList(Action callback = null)
        {
            // Polls every 0.2 seconds until the adapter reports itself initialized.
            while (!m_listAdapter.IsInitialized)
            {
                yield return new WaitForSeconds(0.2f);
            }

            // リスト項目を追加しつつリストも更新しつつしてゆく
            foreach (var anItem in m_items)
            {
                // Adding and arranging one item, then yielding a frame, spreads row creation over
                // frames. With 10 items, the list fills over 10 frames.
                m_listAdapter.AddItem(anItem);
                m_listAdapter.ArrangeListItems();
                yield return null;
            }

            // After the last row, highlights and buttons are refreshed. The adapter shows its
            // empty placeholder if m_items was empty.
            Refresh();
            m_listAdapter.RefreshList();

            if (callback != null)
            {
                callback();
            }

            yield return true;
        }

        /// <summary>
        /// アイテムを選択する
        /// </summary>
        /// <param name="listData"></param>
        public virtual void SelectItem(ListAdapter.ListData listData)
        {
            // A null listData clears both the selection and the stored index, which disables the
            // decide button.
            if (listData == null)
            {
                // 選択解除
                DeselectItem();

                m_selectedIndex = -1;
                return;
            }

            // 選択
            Debug.Log("アイテムを選択: '" + listData.Item.name + "'\n" + listData.Item);
            // The stored index is the ListData.Index assigned when the row was added.
            // RefreshHighlight compares it with each row's position.
            SelectedItem = listData.Item;
            m_selectedIndex = listData.Index;

            Refresh();
        }

        /// <summary>
        /// アイテムを未選択状態にする
        /// </summary>
        protected void DeselectItem()
        {
            Debug.Log("アイテム選択解除");
            SelectedItem = NoSelectedItemData;

            Refresh();
        }

        //
        // event handlers
        //

        /// <summary>
        /// 内部で完全に閉じきった時
        /// </summary>
        /// <param name="isPositive"></param>
        private void InternalClosed(bool isPositive)
        {
            Debug.Log("Internal Closed");
            // Runs once the close completes. Destroying the rows here means the next Open rebuilds
            // them from m_items.
            SetVisible(false);

            m_listAdapter.DestroyList();
        }

        /// <summary>
        /// 決定ボタン押下
        /// </summary>
        public void OnClickDecide()
        {
            Debug.Log("決定押下");
            Decide();
        }

        /// <summary>
        /// キャンセルボタン押下
        /// </summary>
        public void OnClickCancel()
        {
            Debug.Log("キャンセル押下");

            // If any shown item has an expiry that has already passed, the user's item stacks are
            // fetched from the server before cancelling. Cancel runs in the callback whatever the
            // success value.
            bool needUpdateItemStacks = false;
            for (int i = 0; i < m_items.Length; i++)
            {
                // An expires_at of 0 is skipped and never compared with the clock.
                if (m_items[i].expires_at != 0 && System.DateTime.Now > Utility.ToDateTime(m_items[i].expires_at))
                {
                    needUpdateItemStacks = true;
                    break;
                }
            }
            if (needUpdateItemStacks)
            {
                GameStateManager.Instance.UserItemStacks.GetServer((success) =>
                {
                    Cancel();
                }, true);
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// 表示を更新する
        /// </summary>
        protected void Refresh()
        {
            RefreshHighlight();
            RefreshDecideButton();
            RefreshCancelButton();
        }

        /// <summary>
        /// 決定ボタンの状態を更新する
        /// </summary>
        private void RefreshDecideButton()
        {
            if (m_decideButton != null)
            {
                // The decide button is usable only while an item is selected.
                m_decideButton.isEnabled = IsItemSelected;
            }
        }

        /// <summary>
        /// キャンセルボタンの状態を更新する
        /// </summary>
        private void RefreshCancelButton()
        {
            if (m_cancelButton != null)
            {
                m_cancelButton.isEnabled = true;
            }
        }

        private void RefreshHighlight()
        {
            // A row's ListAdapterItem is highlighted only when a selection exists and the row
            // position i equals m_selectedIndex; selecting the row with Index 2 highlights only i
            // = 2. Rows without the component are logged and skipped.
            for (int i = 0; i < m_listAdapter.ItemCount; i++)
            {
                var listItem = m_listAdapter.GetListContent(i);
                var listAdapterItem = listItem.GetComponentInChildren<ListAdapterItem>();
                if (listAdapterItem == null)
                {
                    Debug.Log("<color=yellow>ListAdapterItem が見つからない（" + listItem + "）</color>");
                    continue;
                }
                listAdapterItem.IsHighlighted = IsItemSelected && (m_selectedIndex == i);
            }
        }
    }
}
