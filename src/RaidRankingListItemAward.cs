/*
 * Builds one row of the rank-reward list for a rank range. The first player award and up to eight
 * items go into the row itself, and further awards spill into cloned RaidRankingListAwardAddItem
 * rows stacked below it. Initialize orders the awards with players before items and writes the
 * rank-range label. CreateList then walks the ordered list, tracking used item slots and whether
 * an extra row is in use. Each extra row is placed lower than the last and enlarges the
 * BoxCollider, so drag scrolling still covers the whole row.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using Network;
using ItemData = DataBase.ItemData;

// ドラッグ処理検知のために存在しているレコードが反応しなくなってしまうので、断じて消さずに残しておくこと。
[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class RaidRankingListItemAward : MonoBehaviour
{
	[SerializeField]
	private UILabel m_rankingRange;

	[SerializeField]
	private GameObject m_player_Object;
	[SerializeField]
	private UILabel m_player_exposition;
	[SerializeField]
	private UITexture player;
	[SerializeField]
	private UISprite m_position;
	[SerializeField]
	private UISprite m_rarity;
	[SerializeField]
	private UITexture m_PlayerTex;

	[SerializeField]
	private GameObject m_item_Object;
	[SerializeField]
	private UITexture[] m_item_Sprite;
	[SerializeField]
	private UILabel[] m_cnt_Label;
	[SerializeField]
	private UILabel[] m_item_Effect_Label;

	[Header("--- 可変対応用 ---")]
	[SerializeField]
	private GameObject m_listObject;
	[SerializeField]
	private GameObject m_add_listObject;

	/// <summary>
	/// Collider height and center for the next resize; each call to colliderReSize grows these for
	/// the following row.
	/// </summary>
	private float box_collider_size_y = 204f;
	private float box_collider_center_y = 50f;


	private static readonly int ITEM_COUNT = 8;
	private static readonly int PLAYER_COUNT = 1;

	/// <summary>
	/// Vertical step between stacked extra rows: the first is placed at -96.5, the second at -193,
	/// and so on.
	/// </summary>
	private static readonly float ADD_LIST_POSITION_Y = -96.5f;
	private static readonly float BOXCOLLIDER_SIZE_X = 750f;
	private static readonly float BOXCOLLIDER_CENTER_X = 20f;
	private static readonly float BOXCOLLIDER_SIZEUP_NUM = 140f;

	/// <summary>
	/// Filled by ListSort or NotSortedList and read by CreateList; nothing here empties it, so each
	/// fill appends to what is already there.
	/// </summary>
	private List<RaidRanking.AwardData> sortedlist = new List<RaidRanking.AwardData>();

	public void Initialize(RaidRanking.RankAwardData data)
	{
		m_item_Object.SetActive(false);
		m_player_Object.SetActive(false);

		ListSort(data);
		RankRangeTextChange(data);

		if (sortedlist != null)
		{
			CreateList(sortedlist);
		}

	}

	/// <summary>
	/// Works in two passes: first every award with a player_id, then every award with an item_id,
	/// each in input order. An award with both ids set is added twice, and one with neither is
	/// dropped.
	/// </summary>
	public void ListSort(RaidRanking.RankAwardData data)
	{
		for (int i = 0; i < data.awards.Count; ++i)
		{
			if (data.awards[i].player_id != 0)
			{
				sortedlist.Add(data.awards[i]);
			}
		}
		for (int i = 0; i < data.awards.Count; ++i)
		{
			if (data.awards[i].item_id != 0)
			{
				sortedlist.Add(data.awards[i]);
			}
		}
	}

	/// <summary>
	/// Appends every award in input order, with no reordering.
	/// </summary>
	public void NotSortedList(RaidRanking.RankAwardData data)
	{
		for (int i = 0; i < data.awards.Count; ++i)
		{
			sortedlist.Add(data.awards[i]);
		}
	}

	/// <summary>
	/// Examples: start 2 and end 10 use the normal range format; start 5 and end 5 give "5" plus
	/// the place suffix; start 101 and end 0 use the open-ended final format. When start is above a
	/// nonzero end, the label is left unchanged.
	/// </summary>
	private void RankRangeTextChange(RaidRanking.RankAwardData data)
	{
		var place = TextDataManager.Change("COMMON_PLACE");
		
		if (data.rank_start < data.rank_end)
		{
			m_rankingRange.text = string.Format(TextDataManager.Change("COMMON_RANK_RANGE_DISPLAY_NORMAL"), data.rank_start.ToString(), data.rank_end.ToString());

		}
		else if (data.rank_start == data.rank_end)
		{
			m_rankingRange.text = data.rank_start.ToString() + place;
		}
		else if (data.rank_end == 0)
		{
			m_rankingRange.text = string.Format(TextDataManager.Change("COMMON_RANK_RANGE_DISPLAY_FINAL"), data.rank_start.ToString());
		}
	}

	private void SetPlayer(int player_id, int cnt)
	{
		m_player_Object.SetActive(true);

		ItemUtility.UpdateItemIcon(player, "item_icon00_player_2");

		PlayerData playerData = Players.Get(player_id);
		RarityData rarityData = Rarities.Get(playerData.rarity_id);

		m_rarity.color = PlayerDataUtility.GetPlayerRarityColor(playerData.player_id);
		m_rarity.SetDimensions((21 * rarityData.rarity), 21);
		m_position.spriteName = PlayerDataUtility.GetPositionIconName(playerData.position_id_main);
		m_player_exposition.text = playerData.name;
		m_player_exposition.text += string.Format(TextDataManager.Change("COMMON_PLAYERS_SEASON"), playerData.season);


		if (cnt > 1)
		{
			m_player_exposition.text += string.Format(TextDataManager.Change ("COMMON_ITEM_NUMBER"), "", cnt.ToString ());//"×" + cnt.ToString();
		}
	}

	//ここで特定の項目追加したときに、そのcolliderをリサイズするようにします。
	private void colliderReSize()
	{
		// The first call sets height 204 centered at 50, the next 344 at 0, then 484 at -50. Each
		// extra row adds 140 to the height and moves the center down by 50.
		BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();

		boxCollider.size = new Vector3(BOXCOLLIDER_SIZE_X, box_collider_size_y, 0);
		boxCollider.center = new Vector3(BOXCOLLIDER_CENTER_X, box_collider_center_y, 0);
		box_collider_size_y += BOXCOLLIDER_SIZEUP_NUM;
		box_collider_center_y -= 50f;
	}
	private void CreateList(List<RaidRanking.AwardData> list)
	{
		// The starting counters pick the mode. If the first entry is an item, the list holds no
		// players, so items fill this row's own slots from 0. If the first entry is a player,
		// itemCount starts full at 8 with createFlag set, so the first item opens a new extra row
		// instead of using this row's slots.
		int itemCount = 0;
		int playerCount = 0;
		bool createFlag = false;
		float m_add_list_count = ADD_LIST_POSITION_Y;

		if (list[0].item_id != 0)
			playerCount = PLAYER_COUNT;
		else if (list[0].player_id != 0)
		{
			itemCount = ITEM_COUNT;
			createFlag = true;
		}

		for (int i = 0; i < list.Count; ++i)
		{
			// Reached only after the first player has been placed in this row, so every further
			// player gets its own extra row.
			if (list[i].player_id != 0 && playerCount == PLAYER_COUNT)//Player Create;
			{
				// The field is overwritten with the clone. The next Instantiate therefore copies
				// the latest row, and later items in the createFlag branch go into that latest
				// row.
				m_add_listObject = Instantiate(m_add_listObject) as GameObject;
				m_add_listObject.SetActive(true);

				RaidRankingListAwardAddItem raidRankingListAwardAddItem = m_add_listObject.GetComponent<RaidRankingListAwardAddItem>();

				raidRankingListAwardAddItem.InitializePlayer(list[i].player_id, list[i].count);

				m_add_listObject.transform.parent = this.gameObject.transform;
				m_add_listObject.transform.localPosition = new Vector3(0f, m_add_list_count, 0f);
				m_add_listObject.transform.localScale = Vector3.one;
				m_add_list_count += ADD_LIST_POSITION_Y;
				colliderReSize();
			}
			else if (list[i].item_id != 0 && itemCount == ITEM_COUNT)//LastItemCount;
			{
				// All eight slots of the current row are used, so a new item row is cloned, its
				// slots are cleared, and the item goes into slot 0; itemCount then becomes 1.
				m_add_listObject = Instantiate(m_add_listObject) as GameObject;
				m_add_listObject.SetActive(true);
				createFlag = true;
				itemCount = 0;

				RaidRankingListAwardAddItem raidRankingListAwardAddItem = m_add_listObject.GetComponent<RaidRankingListAwardAddItem>();

				raidRankingListAwardAddItem.NotActiveItems();
				raidRankingListAwardAddItem.InitializeItem(list[i].item_id, list[i].count, itemCount);

				m_add_listObject.transform.parent = this.gameObject.transform;
				m_add_listObject.transform.localPosition = new Vector3(0f, m_add_list_count, 0f);
				m_add_listObject.transform.localScale = Vector3.one;
				m_add_list_count += ADD_LIST_POSITION_Y;
				colliderReSize();

				++itemCount;
			}
			else if (list[i].item_id != 0 && itemCount != ITEM_COUNT)
			{
				// createFlag means an extra item row exists, so the item goes into that row's next
				// slot; otherwise it goes into this row's own slots.
				if (createFlag)
				{
					RaidRankingListAwardAddItem raidRankingListAwardAddItem = m_add_listObject.GetComponent<RaidRankingListAwardAddItem>();
					raidRankingListAwardAddItem.InitializeItem(list[i].item_id, list[i].count, itemCount);
				}
				else
				{
					m_item_Object.SetActive(true);

					m_item_Sprite[itemCount].enabled = true;
					m_cnt_Label[itemCount].enabled = true;

					ItemData itemData = Items.Get(list[i].item_id);
					ItemUtility.UpdateItemIcon(m_item_Sprite[itemCount], ItemUtility.GetItemSpriteName(itemData.item_id, true));

					m_cnt_Label[itemCount].text = string.Format(TextDataManager.Change ("COMMON_ITEM_NUMBER"), "", list[i].count.ToString ());//"×" + list[i].count.ToString();

					m_item_Effect_Label[itemCount].enabled = false;
					if(itemData.effect_id == (int)ItemEffectId.PlayerExpUp || itemData.effect_id == (int)ItemEffectId.PlayerLevelUp)//Add effect
					{
						m_item_Effect_Label[itemCount].enabled = true;
						m_item_Effect_Label[itemCount].text = string.Format(TextDataManager.Change("COMMON_COUNT_PLUS"), itemData.effect_value);//"+" + itemData.effect_value;
					}
				}



				++itemCount;
			}
			else if (list[i].player_id != 0 && playerCount == 0)//set player
			{
				// The first player award in the list is shown in this row's own player panel, and
				// playerCount then marks that panel as used.
				playerCount = PLAYER_COUNT;
				SetPlayer(list[0].player_id, list[0].count);
			}
		}
	}
}
