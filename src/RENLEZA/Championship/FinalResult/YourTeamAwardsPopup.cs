/*
 * Lists the rewards the user's team earned: at most one awarded player, shown through the player
 * window and face, plus one instantiated item row per known item. Setup clears rows from an
 * earlier call, splits the award list, fills both parts and re-lays out the grids; a null list
 * skips the window. When the window finishes opening, the Opened handler starts each item row's
 * animation with a staggered delay, using the row array that Setup stored.
 */
namespace RENLEZA.Championship.FinalResult
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Network;
	using DataBase;
	using Popups;

	/// <summary>
	/// <para>自分のチームが出場した大会結果で獲得したアワードの褒賞内容一覧を表示するウィンドウの管理を行います。</para>
	/// <para>
	/// 主な表示項目: "選手", アイテム
	/// * 所有数に応じて、いずれかの項目が表示されます。
	/// </para>
	/// </summary>
	public sealed class YourTeamAwardsPopup :
		AbstractPopup
	{
		[Header("--- 選手情報表示 ---")]
		[Header("UI")]
		[SerializeField] private PlayerWindow m_awardPlayerIndicator;
		private PlayerFace m_awardPlayerFace;

		[Header("--- アイテム欄UIのプレハブ ---")]
		[SerializeField] private GameObject m_awardItemPrefab;

		[Header("--- 褒賞欄を整列するグリッド ---")]
		[SerializeField] private UIGrid m_awardsVerticalGrid;
		[SerializeField, Header("--- アイテム欄を整列するグリッド ---")]
		private UIGrid m_awardItemsHorizontalGrid;
		/// <summary>
		/// Rows created by the last Setup, kept so ClearDisplayItems can destroy them and
		/// OnSelfOpened can animate them.
		/// </summary>
		private GameObject[] m_awardItemObjects;

		[Header("--- ウィンドウが開いてからアイテム欄アニメーション開始までの時間（秒単位） ---")]
		[SerializeField] private float m_delayForStart = 0.5f;
		[SerializeField, Header("--- アイテム欄アニメーション同士の開始間隔（秒単位） ---")]
		private float m_delayInterval = 0.25f;


		/// <summary>
		/// ウィンドウの種類を返します。
		/// 継承先のウィンドウに合わせて種類を登録して対応させてください。
		/// </summary>
		public override AbstractPopup.Kind PopupKind
		{
			get { return Kind.YourTeamAwards; }
		}

		/// <summary>
		/// ウィンドウに登場するプレイヤーを描写するオブジェクトの参照を返します。
		/// </summary>
		public PlayerFace AwardPlayerFace
		{
			get
			{
				if (m_awardPlayerFace == null) {
					m_awardPlayerFace = this.GetComponentInChildren<PlayerFace>(true);
				}
				return m_awardPlayerFace;
			}
		}


		private void Awake()
		{
			this.Opened += this.OnSelfOpened;
		}

		private void OnDestroy()
		{
			this.Opened -= this.OnSelfOpened;
		}

		/// <summary>
		/// ウィンドウの各表示オブジェクトの表示を行います。
		/// </summary>
		/// <param name="awards">褒賞リスト。NULLの場合は、ウィンドウをスキップします。</param>
		public void Setup(IEnumerable<AwardData> awards)
		{
			if (awards == null) {
				this.Skip();
				return;
			}

			// Removes rows from an earlier Setup so repeated calls do not stack items in the grid.
			this.ClearDisplayItems();

			var awardPlayerId = 0;
			var playerCount = 0;
			var items = new List<AwardItem>();
			foreach (var award in awards) {
				// Only the first award with a player id is used; later player awards are skipped,
				// and awards with neither id are ignored.
				if (award.player_id != 0) {
					if (1 <= playerCount) { continue; }
					awardPlayerId = award.player_id;
					playerCount++;
				}
				else if (award.item_id != 0) {
					items.Add(new AwardItem {
						itemId = award.item_id,
						number = award.cnt
					});
				}
			}

			// With no player award the id stays 0, and SetDisplayPlayer hides the indicator if the
			// database has no player for it.
			var player = new AwardPlayer {
				playerId = awardPlayerId
			};

			this.SetDisplayPlayer(player);
			this.SetDisplayItems(items);
			// Outer grid is repositioned last, after the player window and the item grid have had
			// their visibility set.
			m_awardsVerticalGrid.Reposition();
		}

		/// <summary>
		/// 選手情報の表示の初期化を行います。
		/// </summary>
		private void SetDisplayPlayer(AwardPlayer awardPlayer)
		{
			var player = Players.Get(awardPlayer.playerId);
			var valid = player != null;
			// Called even when the lookup failed; the window is then hidden below.
			m_awardPlayerIndicator.Setup(player);
			if (valid) {
				this.AwardPlayerFace.Setup(player.player_id, player.original_team_id);
			}
			m_awardPlayerIndicator.gameObject.SetActive(valid);
		}

		/// <summary>
		/// アイテム情報の表示の初期化を行います。
		/// </summary>
		private void SetDisplayItems(IEnumerable<AwardItem> awardItems)
		{
			var index = 0;
			var items = new List<GameObject>();
			foreach (var awardItem in awardItems) {
				var itemData = Items.Get(awardItem.itemId);
				// Unknown item ids are logged and skipped without creating a row or advancing the
				// index.
				if (itemData == null) {
					Debug.LogWarning("<color=yellow>ItemData not found.</color> (" +
						"itemId: " + awardItem.itemId +
						", number: " + awardItem.number);
					continue;
				}

				Debug.Log("<color=gray>" + itemData + "</color>");

				var item =
					GameObject.Instantiate(m_awardItemPrefab) as GameObject;
				item.SetParent(m_awardItemsHorizontalGrid);
				// For example, index 0 with item 1234 is named "Item 0 (1234)".
				item.name = string.Format("Item {0:D} ({1:D})", index, awardItem.itemId);

				var itemWindow = item.GetComponent<ItemWindow>();
				if (itemWindow != null) {
					itemWindow.Setup(itemData);
				}
				var awardItemIndicator = item.GetComponent<AwardItemIndicator>();
				if (awardItemIndicator != null) {
					awardItemIndicator.Setup(
						AwardItemIndicator.Kind.Item,
						awardItem
					);
				}

				items.Add(item);

				index++;
			}
			m_awardItemObjects = items.ToArray();

			// index counts created rows, so the item grid is hidden when none of the listed items
			// was found.
			var visible = 0 < index;
			m_awardItemsHorizontalGrid.gameObject.SetActive(visible);
			m_awardItemsHorizontalGrid.Reposition();
		}

		/// <summary>
		/// 生成された表示オブジェクトの一掃を行います。
		/// </summary>
		private void ClearDisplayItems()
		{
			if (m_awardItemObjects != null) {
				foreach (var itemObject in m_awardItemObjects) {
					GameObject.Destroy(itemObject);
				}
				m_awardItemObjects = null;
			}
		}

		/// <summary>
		/// ウィンドウが開ききったときの処理です。
		/// </summary>
		private void OnSelfOpened(BlackWindowPopup popup)
		{
			// The handler acts only when the event's popup is this window.
			if (popup == this) {
				for (var i = 0; i < m_awardItemObjects.Length; i++) {
					var indicator = m_awardItemObjects[i].GetComponent<AwardItemIndicator>();
					if (indicator == null) { continue; }
					// Delays grow by m_delayInterval per row, so with the defaults rows start at
					// 0.5, 0.75, 1.0 seconds and so on; this needs m_awardItemObjects set by Setup
					// before the window opens.
					indicator.PlayAnimations(m_delayForStart + i * m_delayInterval);
				}
			}
		}
	}
}
