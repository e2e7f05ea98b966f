/*
 * Renders one pooled row of the result list as either a player or an item, and plays the tween
 * that reveals it during the list animation. setUpListData receives each entry from the list
 * creator and chooses gacha target data or user player data by type. SetupPlayer and SetupItem
 * fill the labels and icons, and SetObjectActive shows only the widgets for that kind of row. Both
 * name the detail button Button_ plus the pool number, which DraftResultList.OnListClick parses
 * back into an index, and both alternate the background by even or odd data index. PlayTween moves
 * the row to a given height and reports its data index and pool number once the tween stops.
 */
using System;
using System.Collections;
using System.Collections.Generic ;
using UnityEngine;
using System.Linq ;


public class DraftResultListItem : CListBaseObj
{
	[HeaderAttribute("アイテムラベル")]
	[HeaderAttribute("選手名はbaseLabelに")]
	[SerializeField]
	private UILabel itemName ;

	[HeaderAttribute("アイテムアイコン")]
	[SerializeField]
	private UITexture itemIcon ;

	[SerializeField]
	[HeaderAttribute("メインポジションアイコン")]
	private UISprite PositionIcon ;

	[SerializeField]
	[HeaderAttribute("選手のレアリティ")]
	private UISprite Rarity ;

	[HeaderAttribute("レベル")]
	[SerializeField]
	private UILabel Level ;

	[HeaderAttribute("総合力")]
	[SerializeField]
	private UILabel TotalPower ;

	[HeaderAttribute("リスト背景")]
	[SerializeField]
	private UISprite Background ;

	[HeaderAttribute("選手詳細ボタン")]
	[SerializeField]
	private GameObject PlayerDetailButton ;

	//選手 or アイテムにに関わらず共通で使うオブジェクト
	[SerializeField]
	[HeaderAttribute("リストアイテムアニメーション用")]
	private TweenPosition TwPos ;

	public string ButtonName
	{
		set{ PlayerDetailButton.name = value; }
	}

	protected override void init()
	{ 
		base.init();
	}

	void Start ()
	{
		init();
    }
	
	void OnDestroy()
	{
		kill();
	}

	/// <summary>
	/// Destroys the whole row object after the base cleanup; OnDestroy also calls this.
	/// </summary>
	protected override void kill()
	{
		base.kill() ;

		Destroy(this.gameObject);
	}

	void Update ()
	{
		// Visibility is rechecked only on frames where the base class reports that the row moved.
		if(moveCheck())
		{
			checkVisibilty();
		}
	}

	protected override void checkVisibilty()
	{
		base.checkVisibilty();
	}

	protected override bool moveCheck()
	{
		return base.moveCheck();
	}
	
	public override bool verifyVisibility()
	{
		return base.verifyVisibility();
	}

	public void OnPushButton()
	{ 
		m_listCreator.itemIsPushButton(); 
	}

	public override void setUpListData(System.Object in_listOneData)
	{
		// Gacha target data is tried first; an entry of neither type leaves the row as it was.
		Network.UserGetTargetData tmpUserGetTargetData = in_listOneData as Network.UserGetTargetData ;

		if(tmpUserGetTargetData != null)
		{
			SetupGachaListItem(tmpUserGetTargetData);
			
			return ;
		}

		Network.UserPlayerData tmpUserPlayerData = in_listOneData as Network.UserPlayerData ;
		
		if(tmpUserPlayerData != null)
		{
			SetupPlayer( tmpUserPlayerData );
		}
	}

	/// <summary>
	/// A resolvable player_id takes precedence over item_id, and if neither resolves, the row is
	/// left unchanged. For counts above 1, the name and the count are formatted through
	/// COMMON_ITEM_NUMBER; for example, a count of 3 passes the name and "3".
	/// </summary>
	public void SetupGachaListItem(Network.UserGetTargetData _target)
	{
		DataBase.PlayerData playerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(_target.player_id);
		DataBase.ItemData itemData = DataBase.ManagerBase<DataBase.Items, DataBase.ItemData>.Get(_target.item_id);
		
		bool isGetPlayer = playerData != null;
		bool isGetItemCount = _target.cnt > 1;

		if(isGetPlayer)
		{
            SetupPlayer(CopyUserPlayerData(playerData));

            if(isGetItemCount)
            {
                m_baseLabel.text = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_ITEM_NUMBER"),
                                                          m_baseLabel.text,
                                                          _target.cnt.ToString());
            }

            // Replaces the level text that SetupPlayer wrote for level 1 with the target's own
            // level, shown over the rarity's maximum level.
            Level.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_LV") + _target.level + "/ " + DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(playerData.rarity_id).max_level.ToString();
        }
		else if(itemData != null)
		{
			SetupItem(itemData);
            if (isGetItemCount)
            {
                itemName.text = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_ITEM_NUMBER"),
                                                          itemName.text,
                                                          _target.cnt.ToString());
            }
		}
	}

	private void SetupItem (DataBase.ItemData _item)
	{
		itemName.text = DataBase.TextDataManagerBase<DataBase.ItemNames>.Change( _item.item_id );
		ItemUtility.UpdateItemIcon( itemIcon, _item.icon );
		
		ButtonName = "Button_" + ItemNumber;
		
		// Even data indices get Table_bg01 and odd ones get Table_bg02, so neighbouring rows
		// alternate.
		if(itemDataIndex %2 == 0)
		{
			Background.spriteName = "Table_bg01";
		}else{
			Background.spriteName = "Table_bg02";
		}
		
		SetObjectActive(false) ;
	}
	
	private void SetupPlayer( Network.UserPlayerData userPlayerData)
	{
		DataBase.PlayerData playerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayerData.player_id);

		PositionIcon.spriteName	= PlayerDataUtility.GetPositionIconName(playerData.position_id_main) ;
		
		// The sprite is 21 wide per rarity step at a fixed height of 21; for example, rarity 4
		// gives 84 by 21.
		Rarity.SetDimensions(21 * DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(playerData.rarity_id).rarity, 21);
		Rarity.color = PlayerDataUtility.GetPlayerRarityColor(playerData.player_id);
		
		// 選手名(変更する)
		m_baseLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id);
		
		Level.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_LV") + userPlayerData.level + "/ " + DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(playerData.rarity_id).max_level.ToString();
		TotalPower.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_TOTAL_POWER") + TeamUtility.TotalPower(userPlayerData);
		
		ButtonName = "Button_" + ItemNumber;
		
		if(itemDataIndex %2 == 0)
		{
			Background.spriteName = "Table_bg01";
		}else{
			Background.spriteName = "Table_bg02";
		}

		SetObjectActive(true) ;
	}

	private void SetObjectActive(bool isPlayer)
	{
		m_baseLabel.gameObject.SetActive(isPlayer);
		PositionIcon.gameObject.SetActive(isPlayer);
		Rarity.gameObject.SetActive(isPlayer);
		Level.gameObject.SetActive(isPlayer);
		TotalPower.gameObject.SetActive(isPlayer);
		PlayerDetailButton.gameObject.SetActive(isPlayer);
		
		itemName.gameObject.SetActive(!isPlayer);
		itemIcon.gameObject.SetActive(!isPlayer);
	}

	/// <summary>
	/// Both tween ends get in_posY while keeping their own x and z, so the row slides only along x
	/// at that height. The object is switched on before StartCoroutine because a coroutine cannot
	/// start on an inactive object.
	/// </summary>
	public void PlayTween(float in_posY,Action<int,int> in_callback)
	{
		TwPos.ResetToBeginning();
		TwPos.from = 
			new Vector3(TwPos.from.x,in_posY,TwPos.from.z);
		TwPos.to = 
			new Vector3(TwPos.to.x,in_posY,TwPos.to.z);
		TwPos.PlayForward();
		gameObject.SetActive(true);
		
		StartCoroutine(WaitTweenComplete(TwPos,in_callback));
	}

	private IEnumerator WaitTweenComplete(UITweener _tween, Action<int,int> _callback)
	{
		// A UITweener disables itself when a forward play ends, and this loop waits for that.
		while(_tween.enabled)
		{
			yield return 0;
		}

		if(_callback != null)
		{
			_callback(ItemDataIndex,ItemNumber);
		}
	}

	/// <summary>
	/// Gacha rows show players at level 1 with exp zeroed, and exp_total is filled only when the
	/// level table has a row. SetupGachaListItem then overwrites the level text with the target's
	/// actual level.
	/// </summary>
	private Network.UserPlayerData CopyUserPlayerData(DataBase.PlayerData in_playerData)
	{
		Network.UserPlayerData tmpPlayerData = new Network.UserPlayerData();
		
		tmpPlayerData.player_id = in_playerData.player_id;
		tmpPlayerData.level = 1;
		tmpPlayerData.exp = 0;
		tmpPlayerData.rarity_id = in_playerData.rarity_id;
		
		DataBase.PlayerLevelData tmpPlayerLevelData = DataBase.PlayerLevels.Get(tmpPlayerData.level, tmpPlayerData.rarity_id);
		
		if(tmpPlayerLevelData != null)
		{
			tmpPlayerData.exp_total = tmpPlayerLevelData.exp;
		}
		
		return tmpPlayerData;
	}
}
