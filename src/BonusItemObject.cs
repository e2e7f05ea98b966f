/*
 * Fills one bonus reward cell with an icon, a count label and an optional effect-value label.
 * SetupItem looks up the item's record by id from the Items table, shows its icon and the count
 * formatted through the COMMON_COUNT text, and shows the effect value only for items whose effect
 * is player exp-up or level-up. PlayerItem shows a fixed icon name and the count, with the effect
 * label hidden.
 */
using UnityEngine;
using DataBase;

public class BonusItemObject : MonoBehaviour
{
    [SerializeField]
    UITexture mItemSprite;

    [SerializeField]
    UILabel mItemEffectValueLabel;

    [SerializeField]
    UILabel mItemCountLabel;

    public void SetupItem(int itemId, int getCount)
    {
        // The record from this lookup supplies the icon, effect_id and effect_value used below;
        // the result is not checked for null.
        ItemData itemData = ManagerBase<Items, ItemData>.Get(itemId);
        ItemUtility.UpdateItemIcon(mItemSprite, itemData.icon);
        mItemCountLabel.text = string.Format(TextDataManagerBase<TextResources>.Change("COMMON_COUNT"), getCount);

        // Hidden first so that a cell reused for a plain item does not keep an effect value shown
        // for an earlier item.
        mItemEffectValueLabel.gameObject.SetActive(false);

        if (itemData.effect_id == (int)ItemEffectId.PlayerExpUp || itemData.effect_id == (int)ItemEffectId.PlayerLevelUp)
        {
            mItemEffectValueLabel.gameObject.SetActive(true);
            mItemEffectValueLabel.text = string.Format(TextDataManagerBase<TextResources>.Change("COMMON_COUNT_PLUS"), itemData.effect_value);
        }
    }

    public void PlayerItem(int playerId, int getCount)
    {
        ItemUtility.UpdateItemIcon(mItemSprite, "item_icon00_player_2");
        mItemEffectValueLabel.gameObject.SetActive(false);
        mItemCountLabel.text = string.Format(TextDataManagerBase<TextResources>.Change("COMMON_COUNT"), getCount);
    }
}
