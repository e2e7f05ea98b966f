/*
 * Fills one extra reward row that shows either a single player award or a row of item icons,
 * switching between the two child panels. CreateList in RaidRankingListItemAward clones this row,
 * then calls InitializePlayer for a player row, or NotActiveItems followed by one InitializeItem
 * per slot for an item row.
 */
using UnityEngine;
using DataBase;
using Network;
using ItemData = DataBase.ItemData;

/// <summary>
/// ランキング報酬の追加行（プレイヤー／アイテム）
/// </summary>
public class RaidRankingListAwardAddItem : MonoBehaviour
{
	[SerializeField]
	private GameObject playerObject;
	[SerializeField]
	private UILabel m_player_exposition;
	[SerializeField]
	private UITexture player;
	[SerializeField]
	private UITexture m_PlayerTex;
	[SerializeField]
	private UISprite m_position;
	[SerializeField]
	private UISprite m_rarity;

	[SerializeField]
	private GameObject m_item_Object;
	[SerializeField]
	private UITexture[] m_item_Sprite;
	[SerializeField]
	private UILabel[] m_cnt_Label;
	[SerializeField]
	private UILabel[] m_item_Effect_Label;

	private static readonly int ITEM_COUNT = 8;

	/// <summary>
	/// Turning on the player panel also hides the item panel, so a row shows only one kind. The
	/// count suffix is added only when cnt is above 1.
	/// </summary>
	public void InitializePlayer(int player_id, int cnt)
	{
		playerObject.SetActive(true);
		m_item_Object.SetActive(false);

		ItemUtility.UpdateItemIcon(player, "item_icon00_player_2");

		PlayerData playerData = Players.Get(player_id);
		RarityData rarityData = Rarities.Get(playerData.rarity_id);

		m_rarity.color = PlayerDataUtility.GetPlayerRarityColor(playerData.player_id);
		// The rarity sprite is 21 units wide per rarity level; for example, rarity 3 gives 63 by
		// 21.
		m_rarity.SetDimensions((21 * rarityData.rarity), 21);
		m_position.spriteName = PlayerDataUtility.GetPositionIconName(playerData.position_id_main);
		m_player_exposition.text = playerData.name;
		m_player_exposition.text += string.Format(TextDataManager.Change("COMMON_PLAYERS_SEASON"), playerData.season);

		if (cnt > 1)
		{
			m_player_exposition.text += string.Format(TextDataManager.Change("COMMON_ITEM_NUMBER"), "", cnt.ToString());
		}
	}

	/// <summary>
	/// Hides every slot so that a freshly cloned row shows only the slots InitializeItem fills
	/// later.
	/// </summary>
	public void NotActiveItems()
	{
		for (int i = 0; i < m_item_Sprite.Length; ++i)
		{
			m_item_Sprite[i].enabled = false;
			m_cnt_Label[i].enabled = false;
			m_item_Effect_Label[i].enabled = false;
		}
	}

	/// <summary>
	/// itemCount is the slot index into all three parallel arrays, and each call enables only its
	/// own slot.
	/// </summary>
	public void InitializeItem(int item_id, int cnt, int itemCount)
	{
		m_item_Object.SetActive(true);
		playerObject.SetActive(false);

		m_item_Sprite[itemCount].enabled = true;
		m_cnt_Label[itemCount].enabled = true;

		ItemData itemData = Items.Get(item_id);
		ItemUtility.UpdateItemIcon(m_item_Sprite[itemCount], ItemUtility.GetItemSpriteName(item_id, true));

		m_cnt_Label[itemCount].text = string.Format(TextDataManager.Change("COMMON_ITEM_NUMBER"), "", cnt.ToString());

		// Hidden first so that a reused slot drops an old bonus; only player EXP-up and level-up
		// items show their effect_value.
		m_item_Effect_Label[itemCount].enabled = false;
		if (itemData.effect_id == (int)ItemEffectId.PlayerExpUp || itemData.effect_id == (int)ItemEffectId.PlayerLevelUp)//Add effect
		{
			m_item_Effect_Label[itemCount].enabled = true;
			m_item_Effect_Label[itemCount].text = string.Format(TextDataManager.Change("COMMON_COUNT_PLUS"), itemData.effect_value);
		}
	}
}
