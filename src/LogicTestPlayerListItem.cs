/*
 * A CListBaseObj list entry for one master PlayerData record. setUpListData fills the id, name,
 * position icon and rarity labels, and OnListButton returns the stored record to the callback. The
 * lifecycle overrides only call the base versions.
 */
using UnityEngine;
using DataBase;

public class LogicTestPlayerListItem : CListBaseObj 
{
	//================================================
	// プロパティ
	//================================================
    
	public UILabel m_Id;
	public UISprite m_PositionSprite;
	public UISprite m_BgSprite;
	public UILabel m_StarNum;

	public delegate void ButtonCallBack (PlayerData data);
	public ButtonCallBack callBack;

    private PlayerData m_PlayerData;

	//================================================
	// メソッド
	//================================================

	override protected void init()
	{
		base.init();
	}

	void Start () 
	{
		init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Visibility is checked again only on frames where moveCheck reports a change.
		if( moveCheck() )
		{
			checkVisibilty();
		}
	}

	// 表示チェック
	override protected void checkVisibilty()
	{
		base.checkVisibilty();
	}

	override protected void kill()
	{
		base.kill();
	}
	void OnDestroy()
	{
		kill();
	}

	//================================================
	override public bool verifyVisibility()
	{
		return base.verifyVisibility();
	}

	override protected bool moveCheck()
	{
		return base.moveCheck();
	}

	//================================================
	override public void setUpListData( object in_listOneData )
	{
		if( in_listOneData == null )
		{
			// A null entry returns early, leaving the labels and stored data as they were.
			return;
		}

        // The entry is cast with as, so anything other than a PlayerData leaves m_PlayerData null.
        m_PlayerData = in_listOneData as DataBase.PlayerData;
        m_Id.text = m_PlayerData.player_id.ToString();
        m_baseLabel.text = m_PlayerData.name;
        m_PositionSprite.spriteName = PlayerDataUtility.GetPositionIconName(m_PlayerData.position_id_main);
        m_StarNum.text = ManagerBase<Rarities, RarityData>.Get(m_PlayerData.rarity_id).rarity.ToString();
	}

    public void OnListButton()
    {
    	if(callBack != null)
    	{
    		callBack(m_PlayerData);
    	}
    }
}
