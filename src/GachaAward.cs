/*
 * Fills one row of a gacha result list from a single obtained target. A zero player_id marks a
 * non-player item, which shows only itemName; any other id shows the player's name, a rarity bar
 * and a main-position icon. A count above 1 formats the name with that count, and a count above
 * normal_cnt passes the text through the campaign colour helper.
 */
using UnityEngine;
using Network;
using DataBase;

public class GachaAward : MonoBehaviour
{
	/// <summary>
	/// Rarity bar width per rarity step, so rarity 3 gives a width of 63.
	/// </summary>
	private const int RARITY_WIDTH = 21;

	//テキスト
	[SerializeField] private UILabel itemName;
	[SerializeField] private UILabel playerName;
	[SerializeField] private UISprite rarity;			//レア度
	[SerializeField] private UISprite position;		//ポジション
	[SerializeField] private UISprite background;	//背景
	
	public void Setup (Network.GetTarget _data, bool _bgChange)
	{
		// The flag picks one of two background sprites.
		background.spriteName = _bgChange ? "Table_bg01" : "Table_bg02";
		
		var isItem   = _data.player_id == 0;						// チップ
		var isSame   = _data.cnt       > 1;							// 同名
		// The campaign case covers more copies than the normal count, e.g. cnt 3 against
		// normal_cnt 2.
		var isCampaign = _data.cnt > _data.normal_cnt;				// キャンペーン

		// Player-only widgets and the item label are toggled as opposite sets, so exactly one name
		// label is visible.
		playerName.gameObject.SetActive(!isItem);
		rarity.gameObject.SetActive(!isItem);
		position.gameObject.SetActive(!isItem);
		itemName.gameObject.SetActive (isItem);

		if( isItem )
		{
			itemName.text = isSame ? string.Format(TextResources.Change("COMMON_ITEM_NUMBER"), ItemNames.Change(_data.item_id), _data.cnt)
								   : ItemNames.Change(_data.item_id);
		}
		else
		{
			var player = Players.Get (_data.player_id);
			var rarityData = Rarities.Get (player.rarity_id);
			playerName.text = isSame ? string.Format(TextResources.Change("COMMON_ITEM_NUMBER"), PlayerNames.ChangeFromPlayerId(_data.player_id), _data.cnt)
									 : PlayerNames.ChangeFromPlayerId(_data.player_id);
			rarity.width = RARITY_WIDTH * rarityData.rarity;
			rarity.color = PlayerDataUtility.GetPlayerRarityColor(_data.player_id);
			position.spriteName = PlayerDataUtility.GetPositionIconName(player.position_id_main);
		}
		if( isCampaign )
		{
			// Both labels are wrapped, and the one shown for this row is whichever of the two is
			// active.
			itemName.text   = MatchUtility.GetCampaignColorString(itemName.text);
			playerName.text = MatchUtility.GetCampaignColorString(playerName.text);
		}
	}
}
