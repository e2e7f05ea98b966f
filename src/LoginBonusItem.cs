/*
 * Builds one login-bonus panel. Setup fills the title and description, writes the first reward
 * into the template name label and icon, and clones those templates into two grids for every
 * further reward. Grid layout is chained: the name grid goes first, the icon grid follows, and the
 * caller's callback runs after both. getBonusHeight then measures the laid-out grids to give the
 * panel's height.
 */
using UnityEngine;
using System;
using DataBase;

public class LoginBonusItem : MonoBehaviour
{

    [SerializeField,HeaderAttribute("タイトル")]
    UILabel title;
    [SerializeField,HeaderAttribute("ログインボーナスの詳細")]
    UILabel description;

    [HeaderAttribute("アイテム名のベース")]
    [SerializeField]
    UILabel itemName;
    [HeaderAttribute("アイテムアイコンのベース")]
    [SerializeField]
    UITexture itemIcon;

    [SerializeField, HeaderAttribute("アイテムのアイコンを管理するグリッド")]
    UIGrid iconGrid;
    [SerializeField,HeaderAttribute("アイテムの名前を管理するグリッド")]
    UIGrid nameGrid;

    public void Setup(string _title, string _desc, LoginBonus.LoginBonusData[] _items, Action _callback)
    {
        title.text = _title;
        description.text = _desc;

        for (int i = 0; i < _items.Length; ++i)
        {
            // The first reward reuses the template objects, and each later reward gets clones of
            // them.
            if (_items[i].isPlayer) AddItem(_items[i].player, _items[i].num, i == 0);
            else AddItem(_items[i].item, _items[i].num, i == 0);
        }

        // The handlers are set before nameGrid.Reposition so the chain fires. The name grid's
        // layout triggers iconGrid.Reposition, whose completion runs _callback.
        iconGrid.onReposition = () => _callback();
        nameGrid.onReposition = iconGrid.Reposition;
        nameGrid.Reposition();
    }

    void AddItem(ItemData _item,int num,bool _baseOverWrite = false)
    {
        if(_baseOverWrite)
        {
            // NGUI colour markup tints the text orange. For example, a reward with count 3 reads
            // as its name followed by ×3.
            itemName.text = string.Format("[ff9900]{0}×{1}[-]", _item.name ,num);
            ItemUtility.UpdateItemIcon(itemIcon, _item.icon);
        }
        else
        {
            //これあっちゃこっちゃいじってるのとか見たけど、position参照してるだけってのはマジか…
            GameObject newName = Instantiate(itemName.gameObject) as GameObject;
            GameObject newIcon = Instantiate(itemIcon.gameObject) as GameObject;
            
            // Reparenting keeps the world transform, so local position, rotation and scale are
            // reset afterwards and the grid can then place each clone.
            newName.transform.parent = nameGrid.transform;
            newIcon.transform.parent = iconGrid.transform;

            newName.transform.localPosition = newIcon.transform.localPosition = Vector3.zero;
            newName.transform.localRotation = newIcon.transform.localRotation = Quaternion.identity;
            newName.transform.localScale = newIcon.transform.localScale = Vector3.one;

            newName.GetComponent<UILabel>().text = string.Format("[ff9900]{0}×{1}[-]", _item.name, num);
            ItemUtility.UpdateItemIcon(newIcon.GetComponent<UITexture>(), _item.icon);
        }
    }
    void AddItem(PlayerData _player ,int num, bool _baseOverWrite = false)
    {
        if (_baseOverWrite)
        {
            itemName.text = string.Format("[ff9900]{0}×{1}[-]", _player.name, num);
            // Player rewards show the generic player icon instead of an item icon.
            ItemUtility.UpdateItemIcon(itemIcon, "item_icon00_player");
        }
        else
        {
            //これあっちゃこっちゃいじってるのとか見たけど、position参照してるだけってのはマジか…
            GameObject newName = Instantiate(itemName.gameObject) as GameObject;
            GameObject newIcon = Instantiate(itemIcon.gameObject) as GameObject;
            
            newName.transform.parent = nameGrid.transform;
            newIcon.transform.parent = iconGrid.transform;
            
            newName.transform.localPosition = newIcon.transform.localPosition = Vector3.zero;
            newName.transform.localRotation = newIcon.transform.localRotation = Quaternion.identity;
            newName.transform.localScale = newIcon.transform.localScale = Vector3.one;
            
            newName.GetComponent<UILabel>().text = string.Format("[ff9900]{0}×{1}[-]", _player.name, num);
            ItemUtility.UpdateItemIcon(newIcon.GetComponent<UITexture>(), "item_icon00_player");
            // The clone also gets the player's face texture, fetched at 256 by 256.
            newIcon.GetComponentInChildren<UITexture>().mainTexture = TextureManager.GetFaceTexture(_player.player_id, _player.original_team_id, true, false, false, true, 256, 256, null, TextureManager.TextureType.Face);
        }
    }

	public float getBonusHeight( float _offset = 18f )
	{
		// The colliders are fitted to each grid's widgets and disabled at once, so they only
		// measure size and take no clicks.
		BoxCollider itemIconCol = NGUITools.AddWidgetCollider( iconGrid.gameObject );
		BoxCollider itemNameCol = NGUITools.AddWidgetCollider( nameGrid.gameObject );

		itemIconCol.enabled = false;
		itemNameCol.enabled = false;

		// Half the template icon height plus the name grid's height plus the offset. For example,
		// an icon of 100 and names 40 high give 50 + 40 + 18 = 108.
		return itemIcon.height * 0.5f + itemNameCol.size.y + _offset;
	}
}
