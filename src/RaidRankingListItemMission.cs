/*
 * Fills one row of the point-reward list: the required points, up to two award icons with a
 * combined text, and a gray received look once the player's points reach the requirement. listNo
 * only alternates the background between two sprites.
 */
using UnityEngine;
using DataBase;
using Network;
using ItemData = DataBase.ItemData;

// ドラッグ処理検知のために存在しているレコードが反応しなくなってしまうので、断じて消さずに残しておくこと。
[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class RaidRankingListItemMission : MonoBehaviour 
{
	/// <summary>
	/// 褒賞アイテム名。
	/// </summary>
	[Tooltip("【必須】褒賞アイテム名を表示します。")]
	[SerializeField]
	private UILabel m_name;	// 褒賞アイテム名

	/// <summary>
	/// 必要数やカウント。
	/// </summary>
	[Tooltip("【必須】必要ポイント数を表示します。")]
	[SerializeField]
	private UILabel m_descLabel;

	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField]
	private UISprite m_bg;

	/// <summary>
	/// クリアアイコン
	/// </summary>
	[SerializeField]
	private UISprite m_iconClear;

	/// <summary>
	/// 座布団
	/// </summary>
	[SerializeField]
	private UISprite m_pillow;

	/// <summary>
	/// アイコン
	/// </summary>
	[SerializeField]
	private UITexture[] m_icon = new UITexture[2];

	/// <summary>
	/// 報酬アイテムID or プレイヤーID
	/// </summary>
	[SerializeField]
	private int[] m_playerOrItem_Id = new int[2];

	/// <summary>
	/// 報酬アイテムの個数
	/// </summary>
	[SerializeField]
	private int[] m_playerOrItem_count = new int[2];

	public void Intiialize(RaidRanking.PointAwardData data, long myRaidPoint, int listNo)
	{
		foreach (var icon in m_icon)
		{
			icon.gameObject.SetActive(false);
		}

		m_name.text = string.Format(TextDataManager.Change("RAID_POINT_GETITEM_MESSAGE"), data.raid_point);
		m_descLabel.text = string.Empty;

		// The index advances only when the current slot already holds an id. With fresh slots, the
		// first award goes to slot 0 and the second to slot 1. A third award reaches index 2, past
		// both slots, so it logs an error, blanks the row and stops the loop.
		int index = 0;
		foreach (var award in data.awards)
		{
			if (m_playerOrItem_Id[index] > 0)
			{
				index++;
			}

			if (index >= m_playerOrItem_Id.Length)
			{
				Debug.LogError("too match 'point award presents' ! : points=" + data.raid_point + ", Award num=" + data.awards.Count);
				foreach (var icon in m_icon)
				{
					icon.gameObject.SetActive(false);
				}
				m_name.text = "---------------------------";
				m_descLabel.text = "---------------------------";
				break;
			}

			if (award.player_id > 0)
			{
				m_playerOrItem_Id[index] = award.player_id;
				ItemUtility.UpdateItemIcon(m_icon[index], "item_icon00_player_2");
				m_icon[index].gameObject.SetActive(true);

				m_playerOrItem_count[index] = award.count;

			}
			else if (award.item_id > 0)
			{
				m_playerOrItem_Id[index] = award.item_id;
				ItemUtility.UpdateItemIcon(m_icon[index], Items.Get(m_playerOrItem_Id[index]).icon);
				m_icon[index].gameObject.SetActive(true);
				
				m_playerOrItem_count[index] = award.count;
			}

			// アイテムの個数をチェック
			if (m_playerOrItem_count[index] > 0)
			{
				// For a player, the text is the name, then the season, then the star count wrapped
				// in the rarity color and closed with NGUI's "[-]" tag.
				string name = null;
				string name2 = null;
				if (award.player_id > 0)
				{
					PlayerData playerData = Players.Get(award.player_id);
					RarityData rarityData = Rarities.Get(playerData.rarity_id);
					var rarityColorString = PlayerDataUtility.GetPlayerRarityColorString(playerData.player_id);
					name = playerData.name;
					name += string.Format(TextDataManager.Change("COMMON_PLAYERS_SEASON"), playerData.season);
					name2 += string.Format(TextDataManager.Change("COMMON_STAR_NUMBER"), rarityData.rarity);
					name = name + rarityColorString + name2 + "[-]";
				}
				else if (award.item_id > 0)
				{
					name = ItemNames.Change(m_playerOrItem_Id[index]);
				}

				if (!string.IsNullOrEmpty(name))
				{
					// The first named award replaces the label text, and later ones are appended
					// after " / ".
					if (index == 0)
					{
						m_descLabel.text = name;
					}
					else
					{
						m_descLabel.text += string.Format(" / {0}", name);
					}
				}
			}

			// 1人分であること強制
			if (m_playerOrItem_count[index] == 1 && award.player_id > 0)
			{

			}
			else
			{
				// The count suffix is skipped only for a single player. Items always get it; for
				// example, an item with count 3 is followed by the count text for 3.
				m_descLabel.text += string.Format(TextDataManager.Change("COMMON_ITEM_NUMBER"), "", m_playerOrItem_count[index]);// "×" + m_playerOrItem_count[index];
			}

		}
		// 背景設定
		if (m_bg != null)
		{
			// Even listNo values use Table_bg01 and odd ones use Table_bg02, giving alternating
			// stripes.
			if (listNo % 2 == 0)
			{
				m_bg.spriteName = "Table_bg01";
			}
			else
			{
				m_bg.spriteName = "Table_bg02";
			}
		}

		// 受け取り済み？
		if (myRaidPoint < data.raid_point)
		{
			// The row counts as received once myRaidPoint equals or exceeds the requirement; below
			// that, the clear icon is hidden.
			m_iconClear.gameObject.SetActive(false);
		}
		else
		{
			this.SetReceivedStatus();
		}
	}

	/// <summary>
	/// このRowが受け取り済みかどうかをセットします。
	/// </summary>
	private void SetReceivedStatus()
	{
		// 文字色
		m_name.color      = Color.gray;
		// Grays the text, icons, background, clear icon and pillow together; the clear icon keeps
		// whatever active state it already had.
		m_descLabel.color = Color.gray;

		foreach (var icon in m_icon)
		{
			icon.color = Color.gray;
		}

		m_bg.color   = Color.gray;

		m_iconClear.color  = Color.gray;
		m_pillow.color = Color.gray;
	}
}
