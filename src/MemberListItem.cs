/*
 * Fills one row of a scrollable player list from a UserPlayerData and passes taps, button pushes
 * and drags on that row to the list's m_listCreator. setUpListData first selects the player into
 * TeamUtility's shared state through SetUserPlayerData and GetPlayerData. It then reads
 * TeamUtility._PlayerData for the icon, rarity, name, level and power, so those two calls must
 * come first. The row also picks its starter or bench badge from the current team's member ids,
 * alternates its background by item index, and in raid matches recolours rows whose player
 * IsKillerPlayer reports. Most lifecycle overrides only forward to CListBaseObj, and
 * setStatusChangeFlg and changeBackLightActive let the list change the row after setup.
 */
using UnityEngine;
using Network;


// キャラクターの選手一覧用アイテムクラス
public class MemberListItem : CListBaseObj
{
	[SerializeField]
	private UISprite SB_IconSprite;	// SBアイコン用

	[SerializeField]
    private UISprite PositionIconSprite;	// ポジションアイコン用

	[SerializeField]
    UISprite RaritySprite;					// レアリティ

	[SerializeField]
    UILabel LevelLabel;						// 選手レベル

	[SerializeField]
    UISprite GaugeSprite;					// スタミナゲージ

	[SerializeField]
    UISprite BackgroundSprite;				// 背景(グレー)

	[SerializeField]
    UILabel PowerLabel;						// 合計パワー(stamina + BaseValue)

    [SerializeField]
    UISprite SelectBackLight;				// 選択されているときのハイライト

	[SerializeField]
	UIButton PushButton;					// ドラッグ時にスクロールできるようにボタンを置く

    [SerializeField]
	UIToggle[] BreakthroughToggle;			// 突破した数

	[SerializeField]
	UISprite KillerSprite;					// 特定キャラに対して特殊効果を持たせる

	/// <summary>
	/// Set by setUpListData and exposed as UserPlayerID; it stays 0 until the row has been given
	/// data.
	/// </summary>
	private int m_userPlayerId;					// userPlayerId
	public int UserPlayerID
	{
		get{
			return m_userPlayerId;
		}
	}

	/// <summary>
	/// Written only by setUpListData's neighbour setStatusChangeFlg; setUpListData does not read it
	/// and turns both the icon and the gauge on regardless.
	/// </summary>
	private bool m_isStatusPosition = true;	// ポジションもしくはスタミナどちらを表示するか

    protected override void init()
    {
        base.init();
    }

    private void OnEnable()
    {
    }

    protected override void kill()
    {
        base.kill();
    }

    /// <summary>
    /// Runs kill so the base class's teardown also happens when Unity destroys the row.
    /// </summary>
    void OnDestroy()
    {
        kill();
    }

    protected override bool moveCheck()
    {
        return base.moveCheck();
    }

    protected override void checkVisibilty()
    {
        base.checkVisibilty();
    }

    public override bool verifyVisibility()
    {
        return base.verifyVisibility();
    }

    void Start()
    {
        init();
    }

    // 選手のリストタップ時処理
    void OnClick()
    {
		// Taps are ignored until the tutorial is finished; after that the row's data index goes to
		// the list creator.
		if( Singleton<GameStateManager>.Instance.IsFinishTutorial == true )
		{
        	m_listCreator.itemClicked(ItemDataIndex);
		}
    }

	void OnDrag( Vector2 in_delta )
	{ 
	}

    void Update()
    {
        if( moveCheck() == true )
        {
            checkVisibilty();
        }
		
	}

	private void OnDragStart()
	{
		// 縦移動が多い場合は何もしない
		Vector2 dragDelta = UICamera.currentTouch.totalDelta;
		// Drags that are mostly vertical return early so the scroll view keeps scrolling. A total
		// delta of (30, 10) disables the scroll view and reports the item, (10, 30) does not, and
		// equal magnitudes count as horizontal.
		if( Mathf.Abs(dragDelta.x) < Mathf.Abs(dragDelta.y) )
		{
			return;
		}
		m_listCreator.ScrollView.enabled = false;
		m_listCreator.itemIsDrag( this.ItemDataIndex, dragDelta);
		
	}

	private void OnDragEnd()
	{
		if( Singleton<GameStateManager>.Instance.IsFinishTutorial == true )
		{
			m_listCreator.ScrollView.enabled = true;
			// Index -1 with a zero delta tells the creator that no item is being dragged any more;
			// this and the scroll re-enable happen only after the tutorial.
			m_listCreator.itemIsDrag( -1, Vector3.zero);
		}
	}

    public void changeBackLightActive( bool in_isActive )
    {
        SelectBackLight.gameObject.SetActive( in_isActive );
    }

	/// <summary>
	/// Shows either the position icon or the stamina gauge, never both. setUpListData turns both on
	/// again, so call this after every data setup to restore the choice.
	/// </summary>
	public void setStatusChangeFlg( bool in_isPositionDraw )
	{
		m_isStatusPosition = in_isPositionDraw;
        if( m_isStatusPosition == true )
        {
			PositionIconSprite.gameObject.SetActive( true );
			GaugeSprite.gameObject.SetActive( false );
        }
        else
        {
			PositionIconSprite.gameObject.SetActive( false );
			GaugeSprite.gameObject.SetActive( true );
        }
	}

    // ボタンタップ時処理
    public void OnPush()
    {
		if( Singleton<GameStateManager>.Instance.IsFinishTutorial == true )
		{
        	m_listCreator.itemIsPushButton();
		}
    }

	// スタミナの各色変化
	public void StaminaUpdate()
	{
		TeamUtility.SetSatminaComparatively(GaugeSprite);
	}

	// リスト更新用
	public override void setUpListData( object in_listOneData )
	{
		// With null data the row logs an error and keeps whatever it showed before.
		if( in_listOneData == null )
		{
			Debug.LogError("Null Data memberListItem + " + itemDataIndex );
			return;
		}

		UserPlayerData userPlayerData = in_listOneData as UserPlayerData;
		// Gives the row's button a per-player name, e.g. user_player_id 57 gives "button_57".
		PushButton.gameObject.name = "button_" + userPlayerData.user_player_id;
		m_userPlayerId = userPlayerData.user_player_id;

        // SB用のアイコンを表示
        if (SB_IconSprite.gameObject.activeSelf)
        {
            setUpSBIcon(userPlayerData);
        }

		// 選手のデータが格納された変数を選択する。
		int playerId = userPlayerData.player_id;
		// The result is not used here; the lines below read the player through
		// TeamUtility._PlayerData, so these selection calls have to run before them.
		TeamUtility.GetPlayerData( playerId );

        // データにUserPlayerのIDを設定する。
		TeamUtility.SetUserPlayerData( userPlayerData );
        
        // ポジションのアイコンを設定する。
        PositionIconSprite.spriteName = PlayerDataUtility.GetPositionIconName(TeamUtility._PlayerData.position_id_main);

        // レアリティを設定する。
		DataBase.RarityData rarityData = DataBase.Rarities.Get( userPlayerData.rarity_id );
		// Falls back to the master player's rarity when the owned player's rarity_id has no table
		// entry.
		if( rarityData == null )
		{
			rarityData = DataBase.Rarities.Get( TeamUtility._PlayerData.rarity_id );
		}
		// Each rarity step adds 21 pixels of width: rarity 3 gives a 63 x 21 sprite.
		RaritySprite.SetDimensions( 21 * rarityData.rarity, 21 );
        RaritySprite.color = PlayerDataUtility.GetPlayerRarityColor(TeamUtility._PlayerData.player_id);

        // 選手名を設定する。
		m_baseLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId( TeamUtility._PlayerData.same_player_id );

        // 現在のレベルを取得する。
		int rarityId = userPlayerData.rarity_id;
		int level = TeamUtility.GetNowPlayerLevel();
		// Max level comes from the owned player's rarity, or from the master player's rarity when
		// rarity_id is 0.
		int maxLevel =( userPlayerData != null ) ? 
			DataBase.Rarities.Get
			( ( rarityId == 0 ) ? TeamUtility._PlayerData.rarity_id : rarityId ).max_level : DataBase.Rarities.Get( TeamUtility._PlayerData.rarity_id ).max_level;		// 最大レベル

		// The user's team and the default branch both take the breakthrough count from the rarity
		// table; only NPC opponents derive it from their level.
		if( TeamUtility.IsUserTeam == true )
		{
			int breakthroughStepCnt = rarityData.breakthrough_step;
			for( int i = 0; i < BreakthroughToggle.Length; ++i )
			{
				BreakthroughToggle[i].value = ( i < breakthroughStepCnt );
			}
		}
		else if( TeamUtility.IsOpponentNPC() )
		{
			// Each 5 levels above the rarity cap count as one breakthrough: level 60 with cap 50
			// gives 2, level 52 gives 0 by integer division, and levels under the cap are clamped
			// to 0.
			int breakthroughStepCnt = ( level - maxLevel ) / 5;
			if( breakthroughStepCnt <= 0 )
			{
				breakthroughStepCnt = 0;
			}

			for( int i = 0; i < BreakthroughToggle.Length; ++i )
			{
				BreakthroughToggle[i].value = ( i < breakthroughStepCnt );
			}

			// The displayed cap grows with the derived breakthroughs, so the example above shows
			// "60 / 60".
			maxLevel = maxLevel + 5 * breakthroughStepCnt;
		}
        else
        {
            int breakthroughStepCnt = rarityData.breakthrough_step;
            for (int i = 0; i < BreakthroughToggle.Length; ++i)
            {
                BreakthroughToggle[i].value = (i < breakthroughStepCnt);
            }
        }

        // 現在レベルを設定する。
		LevelLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_LV" ) + level.ToString() + " / " + maxLevel.ToString();
        
        // フラグによる表示準備
        PositionIconSprite.gameObject.SetActive(true);
        // Both icon and gauge are made visible here, overriding any earlier setStatusChangeFlg
        // choice.
        GaugeSprite.gameObject.SetActive(true);
        BackgroundSprite.gameObject.SetActive(true);
		SelectBackLight.gameObject.SetActive(false);

        // スタミナ状態を設定する
        TeamUtility.SetSatminaComparatively(GaugeSprite);

        // 合計パワーを取得する
        int totalPower = TeamUtility.TotalPower();

        // 合計パワーを文字列に入れる
        PowerLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_TOTAL_POWER") + PlayerDataUtility.GetColorOfTotalPowerString(totalPower) + totalPower + "[-]";

		// 背景色設定
		BackgroundSprite.color = Color.white;
		BackgroundSprite.alpha = 1.0f;
		// Even indices get Table_bg01 and odd ones Table_bg02, giving striped rows.
		if( itemDataIndex % 2 == 0 )
		{
			BackgroundSprite.spriteName = "Table_bg01";
		}
		else
		{
			BackgroundSprite.spriteName = "Table_bg02";
		}

		if( KillerSprite != null )
		{
			// The killer mark is cleared first so a row set up earlier for a killer player does
			// not keep it.
			KillerSprite.gameObject.SetActive( false );
		}
		// レイドバトルの場合はヘイトが高い選手はキラーを作成する
		if( TeamUtility.IsRaidMatch == true )
		{
			// In raid matches a killer player's row replaces the striped background with a tinted
			// white_bg and shows the killer sprite.
			if( PlayerDataUtility.IsKillerPlayer( userPlayerData.user_player_id ) == true )
			{
				BackgroundSprite.spriteName = "white_bg";
				BackgroundSprite.color = new Color(103.0f/255.0f,0/255.0f,0);
				BackgroundSprite.alpha = 164.0f/255.0f;
				
				if( KillerSprite != null )
				{
					KillerSprite.gameObject.SetActive( true );
					KillerSprite.color = new Color(247.0f/255.0f,40.0f/255.0f,64.0f/255.0f); 
				}
			}
		}
    }

    /// <summary>
    /// Marks the row as a starter, a bench player or neither, using the user's team when IsUserTeam
    /// is true and the partner's team otherwise.
    /// </summary>
    private void setUpSBIcon(UserPlayerData in_userPlayerData)
    {
        int[] startMember =
        {
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id1 : TeamUtility._PartnerTeamData.user_player_id1,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id2 : TeamUtility._PartnerTeamData.user_player_id2,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id3 : TeamUtility._PartnerTeamData.user_player_id3,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id4 : TeamUtility._PartnerTeamData.user_player_id4,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id5 : TeamUtility._PartnerTeamData.user_player_id5
        };
        
        int[] benchMember =
        {
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id_bench1 : TeamUtility._PartnerTeamData.user_player_id_bench1,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id_bench2 : TeamUtility._PartnerTeamData.user_player_id_bench2,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id_bench3 : TeamUtility._PartnerTeamData.user_player_id_bench3,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id_bench4 : TeamUtility._PartnerTeamData.user_player_id_bench4,
            (TeamUtility.IsUserTeam) ? TeamUtility._UserTeamData.user_player_id_bench5 : TeamUtility._PartnerTeamData.user_player_id_bench5
        };

        bool isStartMember = false;
        int startIdx = 0;
        // There is no break, so if an id appears in more than one starter slot the last one wins;
        // startIdx runs 1 to 5, e.g. the third slot gives 3.
        for (int i = 0; i < startMember.Length; i++)
        {
            if (in_userPlayerData.user_player_id == startMember[i])
            {
                isStartMember = true;
                startIdx = i + 1;
            }
        }

        bool isBenchMember = false;
        for (int i = 0; i < benchMember.Length; i++)
        {
            if (in_userPlayerData.user_player_id == benchMember[i])
            {
                isBenchMember = true;
            }
        }

        // Starter status wins over bench status; starters get a slot-specific icon, bench players
        // a shared bench icon, and others hide the sprite.
        if (isStartMember == true)
        {
            SB_IconSprite.enabled = true;
            SB_IconSprite.spriteName = PlayerDataUtility.GetPositionIconName2(startIdx, false);
        }
        else if (isBenchMember == true)
        {
            SB_IconSprite.enabled = true;
            SB_IconSprite.spriteName = PlayerDataUtility.GetPositionIconName2(0, true);
        }
        else // 対象外は透過する
        {
            SB_IconSprite.enabled = false;
        }
    }


}
