/*
 * Shows a picker of the player's breakthrough items, with a choice to use none. Open fills the
 * list from the given player and preselects an item by id before opening. Picking an item or
 * pressing no-use calls Decide right away, so one tap confirms the choice.
 */
namespace RENLEZA.Breakthrough
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	using static Popups.SelectItemToUse.ListAdapter;

	using Network;

	/// <summary>アイテム画面のアイテム選択ポップアップクラス。</summary>
	/// <seealso cref="Popups.SelectItemToUse.Popup"/>
	[RequireComponent(typeof(UIPlayTween))]
	public sealed class ItemPopup : Popups.SelectItemToUse.Popup
	{
		private List<ItemData> m_items;

		[Header("Item Popup")]
		[Tooltip("一覧に項目が無い時に表示するオブジェクトを指定します。")]
		[SerializeField]
		private GameObject m_noItemsGroup;

		/// <summary>
		/// False before the first Setup and when the player has no such items.
		/// </summary>
		public bool IsItemsExists { get { return m_items != null && 0 < m_items.Count; } }

		/// <summary>項目を構築する。</summary>
		/// <param name="baseUserPlayer">元にする選手。</param>
		/// <param name="initialItemId">選択する初期アイテムID。</param>
		/// <returns>正常に構築した場合はtrueを、異常がある場合はfalseを返す。</returns>
		private bool Setup(UserPlayerData baseUserPlayer, int initialItemId = -1)
		{
			if(baseUserPlayer == null) return false;

			// The popup is forced visible while the list is built, then set back to what IsOpened
			// reported, so setting up a closed popup leaves it closed.
			var isOpened = IsOpened;
			SetVisible(true);

			// アイテムを取得する。
			m_items = baseUserPlayer.GetBreakthroughItems();

			// アイテムを設定する。
			SetupItems(m_items);

			// 初期選択するアイテムがあれば選択する。
			var initialItems = m_items.Extract(n => n.item_id == initialItemId).ToArray();
			// With the default id of -1, or an id not in the list, nothing is preselected; if
			// several items match, the first one wins.
			if(0 < initialItems.Length) SelectedItem = initialItems[0];

			SetVisible(isOpened);
			return true;
		}

		/// <summary>ポップアップを開く。</summary>
		/// <param name="beforeUserPlayer">素材にする前の選手。</param>
		/// <param name="initialItemId">選択する初期アイテムID。</param>
		/// <returns>正常に開いた場合はtrueを、異常がある場合はfalseを返す。</returns>
		public bool Open(UserPlayerData beforeUserPlayer, int initialItemId = -1)
		{
			Setup(beforeUserPlayer, initialItemId);
			return base.Open();
		}

		/// <summary>アイテムを選択する。</summary>
		/// <param name="listData">選択するリスト項目。</param>
		public override void SelectItem(ListData listData)
		{
			base.SelectItem(listData);
			Decide();
		}

		/// <summary>アイテムを使用しない（未選択にする）。</summary>
		public void OnClickNoUse()
		{
			Debug.Log("<color=gray>アイテムを使わない</color>");
			DeselectItem();
			Decide();
		}
	}
}
