/*
 * Fills one row of the history list from a single gacha or draft history entry handed in by the
 * list pool. setUpListData tries the gacha type first and passes it to GachaSetup; otherwise it
 * fills the row from a draft entry. Both paths look up player, rarity and name data in the
 * DataBase tables and split a localized date string into day and time labels. Rows alternate two
 * background sprites by their data index. Update rechecks visibility only on frames when the base
 * class reports movement.
 */
using UnityEngine;

public class DraftHistoryItem : CListBaseObj 
{
	#region 
	//! 背景スプライト
	[SerializeField,Header("---背景")]
	private UISprite			m_backGroundSprite	= null;

	//! メインポジション
	[SerializeField, Header("---メインポジション")]
	private UISprite			m_positionSprite		= null;

	//! アイテムアイコン
	[SerializeField, Header("---メインポジション")]
	private UITexture			m_ItemSprite		= null;

	//! レアリティ
	[SerializeField, Header("---レアリティ")]
	private UISprite			m_rarity		= null;

	// ドラフト名
	[SerializeField, Header("---ドラフトの種類")]
	private UILabel				m_draftType			= null;
	
	//! 消費アイコン
	[SerializeField, Header("---ドラフトの種類(主に消費した画像タイプ)")]
	private UISprite			m_usePointSprite		= null;

    //! 消費タイプ
    [SerializeField, Header("---消費タイプ")]
    private UILabel             m_usePointLabel;

    /// <summary>
    /// Shown only for gacha rows whose price_type is 2; draft rows always hide it.
    /// </summary>
    [SerializeField]
    private UISprite            m_specialSprite = null;

	//! 年月日
	[SerializeField, Header("---日付")]
	private UILabel				m_dayLabel		= null;

	//! 時間
	[SerializeField, Header("---時間")]
	private UILabel				m_timeLabel			= null;

	//! レベル
	[SerializeField, Header("---時間")]
	private UILabel				m_levelLabel		= null;
	#endregion

	#region メソッド

	//! 初期化
	protected override void init()
	{
		base.init();
	}

	/// Use this for initialization
	void Start () 
	{
		init();
	}

	void OnDestroy()
	{
		kill();
	}

	protected override void kill()
	{
		base.kill();
		// Removes the row's game object after the base-class cleanup.
		Destroy(gameObject);
	}

	void Update () 
	{
		// Visibility is rechecked only on frames when moveCheck reports movement.
		if ( moveCheck() )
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

	#region リストのもの

	//! データセットアップ
	public override void setUpListData( object in_listOneData )
	{
		// A null entry leaves the row as it was.
		if ( in_listOneData == null ) return;
		
		Network.MessageGachaGetHistories.GachaHistoryData gachaHistoryData = in_listOneData as Network.MessageGachaGetHistories.GachaHistoryData;
		if (gachaHistoryData != null)
		{
            GachaSetup(gachaHistoryData);
			return;
		}

		// An entry of neither history type is logged with its index and skipped.
		Network.MessageDraftGetHistories.DraftHistoryData historyData = in_listOneData as Network.MessageDraftGetHistories.DraftHistoryData;

		if ( historyData == null ) 
		{ 
			Debug.LogError( "Null Data drafthistory + " + itemDataIndex ); 
			return; 
		}

        // Even indices use one background and odd indices the other, e.g. rows 0, 2 and 4 share
        // Table_bg01, giving striped rows.
        if ( itemDataIndex % 2 == 0 ) 
		{
			m_backGroundSprite.spriteName = "Table_bg01";
		}
		else
		{ 
			m_backGroundSprite.spriteName = "Table_bg02";
		}

		// プレイヤーIDをとる
		int playerID = historyData.player_id;
		DataBase.PlayerData playerData = DataBase.Players.Get( playerID );

		// Shows the player name followed by the season in brackets, e.g. season 3 appends " [3]".
		m_baseLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId( playerData.same_player_id ) + " [" + playerData.season + "]";

		DataBase.RarityData rarityData = DataBase.Rarities.Get( playerData.rarity_id );
        m_levelLabel.gameObject.SetActive(true);
		// Shows the level over the rarity's maximum level, prefixed with the localized level text.
		m_levelLabel.text = DataBase.TextResources.Change ("COMMON_LV") + historyData.level.ToString () + " / "+rarityData.max_level.ToString();

		// レアリティ
		int rarityIdx = 1;
		rarityIdx = DataBase.Rarities.Get( playerData.rarity_id ).rarity;
		// The width is 21 pixels per rarity step, e.g. rarity 3 gives a 63 by 21 sprite.
		m_rarity.SetDimensions( 21 * rarityIdx, 21 );
		m_rarity.color = PlayerDataUtility.GetPlayerRarityColor( playerData.player_id );


		// Draft rows always show a player, so the item icon is hidden and the position icon shown.
		m_ItemSprite.gameObject.SetActive(false);
		m_positionSprite.gameObject.SetActive(true);
		// ポジションのアイコンをとる
		m_positionSprite.spriteName			= PlayerDataUtility.GetPositionIconName( playerData.position_id_main );

		// 購入タイプのアイコンとって
		m_usePointSprite.spriteName = DraftUtility.getPointIcon( historyData.payment_type );
        m_specialSprite.gameObject.SetActive(false);
		// オートサイズおねがいしまーす
		UISpriteData sprite = m_usePointSprite.atlas.GetSprite( DraftUtility.getPointIcon( historyData.payment_type ) );
		m_usePointSprite.SetDimensions( sprite.width, sprite.height );
		// Name
		m_draftType.text = DataBase.DraftNames.Change( historyData.name_key );
		m_usePointLabel.text = historyData.price.ToString();

		// 日時
		System.DateTime time = historyData.played_at_time.ToLocalTime();
		// The localized format output is split at spaces; the first part fills the day label and
		// the second fills the time label.
		string[] pastTime = time.ToString( DataBase.TextResources.Change( "COMMON_DATE_INDICATION" ) ).Split(' ');
		m_dayLabel.text = pastTime[0];
		m_timeLabel.text = pastTime[1];

	}
	#endregion

    public void GachaSetup(Network.MessageGachaGetHistories.GachaHistoryData _data)
    {
        if (itemDataIndex % 2 == 0)
        {
            m_backGroundSprite.spriteName = "Table_bg01";
        }
        else
        {
            m_backGroundSprite.spriteName = "Table_bg02";
        }

        // A positive player_id marks a player reward; otherwise the row shows the item named by
        // item_id.
        bool isCharacter = _data.player_id > 0;
        // A count above 1 appends the count to the name through the COMMON_ITEM_NUMBER format.
        bool isMultiCharacter = _data.cnt > 1;

        m_rarity.gameObject.SetActive(isCharacter);
        m_positionSprite.gameObject.SetActive(isCharacter);
        if(isCharacter)
        {
            m_levelLabel.gameObject.SetActive(true);
            m_positionSprite.gameObject.SetActive(true);
            m_ItemSprite.gameObject.SetActive(false);

            // プレイヤーIDをとる
            DataBase.PlayerData playerData = DataBase.Players.Get(_data.player_id);

            m_baseLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id) + " [" + playerData.season + "]";

            DataBase.RarityData rarityData = DataBase.Rarities.Get(playerData.rarity_id);

            int rarityIdx = DataBase.Rarities.Get(playerData.rarity_id).rarity;
            m_rarity.SetDimensions(21 * rarityIdx, 21);
            m_rarity.color = PlayerDataUtility.GetPlayerRarityColor(playerData.player_id);

            m_levelLabel.text = DataBase.TextResources.Change("COMMON_LV") + _data.level.ToString() + " / " + rarityData.max_level.ToString();
            m_positionSprite.spriteName = PlayerDataUtility.GetPositionIconName(playerData.position_id_main);
        }
        else
        {
            // Item rows hide the level and position and show the item icon instead.
            m_levelLabel.gameObject.SetActive(false);
            m_positionSprite.gameObject.SetActive(false);
            m_ItemSprite.gameObject.SetActive(true);

            m_baseLabel.text = DataBase.ItemNames.Change(_data.item_id);
            ItemUtility.UpdateItemIcon(m_ItemSprite, DataBase.Items.Get(_data.item_id).icon);
        }

        // Player rows raise the name to y 15; item rows, which hide the level label, keep it at 0.
        m_baseLabel.transform.localPosition = new Vector3(m_baseLabel.transform.localPosition.x, isCharacter ? 15 : 0, m_baseLabel.transform.localPosition.z);
        if (isMultiCharacter)
        {
            // Passes the current name and the count as the two format arguments.
            m_baseLabel.text = string.Format(DataBase.TextResources.Change("COMMON_ITEM_NUMBER"), m_baseLabel.text, _data.cnt);
        }

        // Gacha rows always use the ticket icon, whatever the price type.
        m_usePointSprite.spriteName = "Icon_tickt_gacha";

        UISpriteData sprite = m_usePointSprite.atlas.GetSprite("Icon_tickt_gacha");
        m_usePointSprite.SetDimensions(sprite.width, sprite.height);

        m_draftType.text = DataBase.GachaNames.Change(_data.name_key);
        m_usePointLabel.text = _data.price.ToString();
        m_specialSprite.gameObject.SetActive(_data.price_type == 2);
        System.DateTime time = _data.played_at_time.ToLocalTime();
        string[] pastTime = time.ToString(DataBase.TextResources.Change("COMMON_DATE_INDICATION")).Split(' ');
        m_dayLabel.text = pastTime[0];
        m_timeLabel.text = pastTime[1];
    }


    #endregion
}
