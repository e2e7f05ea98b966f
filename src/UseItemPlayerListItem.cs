/*
 * List row used when choosing which player receives an item. setUpListData fills the row from a
 * UserPlayerData record plus master data looked up by player id and rarity id. OnClick forwards
 * the row's ItemDataIndex to the pool creator unless the player is already at maximum level. A
 * max-level player gets the cannot-select overlay and no back light. Any other player shows the
 * back light when the id given to SetSelectUserPlayerId matches, so that call has to come before
 * setUpListData to count. Scroll visibility comes from CListBaseObj, and the overrides here only
 * call the base.
 */
using UnityEngine;
using Network;
using DataBase;

/// <summary>
/// ゲージアップアイテム選択時のプレイヤーリストアイテム
/// </summary>
public class UseItemPlayerListItem : CListBaseObj
{
	//****************************************************************
	// プロパティ
	//****************************************************************
	[SerializeField]	protected UISprite SB_IconSprite;
	[SerializeField]	protected UISprite PositionIconSprite;
	[SerializeField]	protected UISprite RaritySprite;
	[SerializeField]	protected UILabel LevelLabel;
	[SerializeField]	protected UISprite BackgroundSprite;
	[SerializeField]	protected UILabel PowerLabel;
	[SerializeField]	protected UISprite SelectBackLight;
	[SerializeField]	protected UIButton PushButton;
	[SerializeField]	protected UIToggle[] BreakthroughToggle;
	/// <summary>
	/// Its active state is the only gate in OnClick. setUpListData turns it on exactly when the
	/// level equals the rarity's max level.
	/// </summary>
	[SerializeField]	GameObject mCannotSelectColliderObject;
	[SerializeField]	UILabel mCannotSelectLabel;

	int m_userPlayerId;
	/// <summary>
	/// Compared with m_userPlayerId in setUpListData to decide the back light; it stays 0 until
	/// SetSelectUserPlayerId is called.
	/// </summary>
	int m_selectPlayerId;
	UserPlayerData m_userPlayerData;
	/// <summary>
	/// Written only by setStatusChangeFlg. setUpListData shows the position icon whatever this
	/// holds.
	/// </summary>
	bool m_isStatusPosition = true;

	/// <summary>
	/// プロパティ
	/// </summary>
	public int UserPlayerID {
		get {return m_userPlayerId;}
	}

	public UserPlayerData UserPlayerData {
		get {return m_userPlayerData;}
	}

	//****************************************************************
	// 関数
	//****************************************************************
	protected override void init() 
	{
		base.init();
	}

	protected override void kill() 
	{
		base.kill();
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

	// MonoBehaviour
	void Start()
	{
		// Runs the overridable init, which here is only the base collider and height setup.
		init();
	}

	void OnDestroy()
	{
		kill();
	}

	void Update()
	{
		if (moveCheck()) {		
			checkVisibilty();
		}
	}

    /// <summary>
    /// 選択クリック
    /// </summary>
    void OnClick()
    {
		// A max-level player's click is dropped here, so itemClicked never sees it.
		if(mCannotSelectColliderObject.activeSelf)
		{
			return;
		}

        // Sends the data index, whereas the base visibility callback sends itemNumber.
        m_listCreator.itemClicked(ItemDataIndex);
    }

	// ボタンが押されたアイテム
	public void OnPush()
	{	
		// Unlike OnClick, this passes no index and is not blocked by the cannot-select overlay.
		m_listCreator.itemIsPushButton();
	}

	/// <summary>
	/// 選択バックライトの表示変更
	/// </summary>
	/// <param name="in_isActive">If set to <c>true</c> in_is active.</param>
	public void changeBackLightActive( bool in_isActive )
	{
		if( in_isActive )
		{
			SelectBackLight.gameObject.SetActive( true );
		}
		else
		{
			SelectBackLight.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// プレイヤーIDを事前に登録する
	/// </summary>
	/// <param name="userPlayerId">User player identifier.</param>
	public void SetSelectUserPlayerId( int userPlayerId )
	{
		m_selectPlayerId = userPlayerId;
	}

	/// <summary>
	/// 状態変化描画フラグ設定
	/// </summary>
	/// <param name="in_isPositionDraw">If set to <c>true</c> in_is position draw.</param>
	public void setStatusChangeFlg( bool in_isPositionDraw )
	{
		m_isStatusPosition = in_isPositionDraw;

		// ポジション描画フラグでポジションスプライトの表示制御
		if( m_isStatusPosition ) {
			PositionIconSprite.gameObject.SetActive( true );
		} else {
			PositionIconSprite.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// データセットアップ
	/// </summary>
	/// <param name="in_listOneData">In list one data.</param>
	public override void setUpListData( object in_listOneData )
	{
        // An argument that is not a UserPlayerData becomes null through as. The method then logs
        // with the data index and returns, leaving every widget as it was.
        m_userPlayerData = in_listOneData as UserPlayerData;

		if( null == m_userPlayerData ) {
			Debug.LogError("Null Data memberListItem + " + itemDataIndex);
			return;
		}

		// Gives each row's button an id-based object name; for example, user_player_id 42 yields
		// button_42.
		PushButton.gameObject.name = "button_" + m_userPlayerData.user_player_id;	// ピッカー用ダミーゲームオブジェクト名を設定

        // user_player_idを取得
        m_userPlayerId = m_userPlayerData.user_player_id;

		// The SB icon is refreshed only when its object is already active. An inactive icon keeps
		// whatever sprite it had.
		if( SB_IconSprite.gameObject.activeSelf ) {
			setUpSBIcon( m_userPlayerData );
		}
		
		// Both lookups are used below without null checks, so these ids have to exist in the
		// master tables.
		PlayerData playerData = ManagerBase<Players, PlayerData>.Get(m_userPlayerData.player_id);
		RarityData rarityData = ManagerBase<Rarities, RarityData>.Get(m_userPlayerData.rarity_id);

		// ポジションアイコン
		PositionIconSprite.spriteName = PlayerDataUtility.GetPositionIconName( playerData.position_id_main );
		// レアリティアイコン
		RaritySprite.SetDimensions( 21 * rarityData.rarity, 21 );
		RaritySprite.color = PlayerDataUtility.GetPlayerRarityColor( playerData.player_id );
		// 名前
		m_baseLabel.text = PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id);
		// レベルラベル
		LevelLabel.text = TextResources.Change("COMMON_LV") + " " + m_userPlayerData.level.ToString() + " / " + rarityData.max_level;
		// 最大レベルに達しているプレイヤーは選択不可能にする
		mCannotSelectColliderObject.SetActive(m_userPlayerData.level == rarityData.max_level);
		// 限界突破アイコン
		int breakthroughStep = rarityData.breakthrough_step;
		// The first breakthrough_step toggles are switched on and the rest off. For example, step
		// 2 with five toggles gives on, on, off, off, off, and steps past the array length are
		// dropped.
		for( int i = 0 ; i < BreakthroughToggle.Length ; i++ ) {
			BreakthroughToggle[i].value = i < breakthroughStep;
		}
		// Forces the position icon on, overriding an earlier setStatusChangeFlg(false).
		PositionIconSprite.gameObject.SetActive( true );
		BackgroundSprite.gameObject.SetActive( true );
		// 選択時バックライト
		SelectBackLight.gameObject.SetActive( m_selectPlayerId == m_userPlayerId );
		// Max level overrides the id match, so a selected player at max level shows no back light.
		if(m_userPlayerData.level == rarityData.max_level)
		{
			// 最大レベルまで上げ切っている場合はバックライトを出さない
			SelectBackLight.gameObject.SetActive( false );
		}

		// 総合力集計
		int totalPower = PlayerDataUtility.GetPlayerTotalPower( m_userPlayerData );
		// The colour prefix from GetColorOfTotalPowerString is closed by the [-] tag after the
		// number.
		PowerLabel.text = TextResources.Change("COMMON_TOTAL_POWER") + PlayerDataUtility.GetColorOfTotalPowerString(totalPower) + totalPower + "[-]";

       
        // Alternating by data index stripes the list: indices 0, 2 and 4 use Table_bg01, while 1,
        // 3 and 5 use Table_bg02.
        if (itemDataIndex % 2 == 0)
        {
            // 偶数
            BackgroundSprite.spriteName = "Table_bg01";
        }
        else
        {
            // 奇数
            BackgroundSprite.spriteName = "Table_bg02";
        }
	}

	/// <summary>
	/// SBアイコンを設定する
	/// </summary>
	/// <param name="in_userPlayerData">In user player data.</param>
	void setUpSBIcon( UserPlayerData in_userPlayerData )
	{
		// メインチームから設定ポジションを判定
		UserTeamData teamData = GameStateManager.Instance.UserTeams.Value[0];
		// Only the first entry of UserTeams is examined, and its five starter and five bench id
		// fields are copied into arrays.
		int[] UserPlayerIdList = new int[]{ teamData.user_player_id1, teamData.user_player_id2, 
											teamData.user_player_id3, teamData.user_player_id4, teamData.user_player_id5};
		
		// ベンチメンバの判定
		int[] UserPlayerIdBenchList = new int[]{ teamData.user_player_id_bench1, teamData.user_player_id_bench2, 
											teamData.user_player_id_bench3, teamData.user_player_id_bench4, teamData.user_player_id_bench5};

		// メンバーにいるか
		bool is_team_member = false;
		// 1-based slot of the starter match; it stays 0 when the player is not a starter.
		int team_position = 0;

		// The loop does not break, so if an id sat in several slots the last one would win.
		for( int i=0 ; i<UserPlayerIdList.Length ; ++i ) {
			if( in_userPlayerData.user_player_id == UserPlayerIdList[i] ) {
				is_team_member = true;
				team_position = i+1;
			}
		}

		// ベンチメンバーにいるか
		bool is_team_member_bench = false;

		for( int i=0 ; i<UserPlayerIdBenchList.Length ; ++i ) {
			if( in_userPlayerData.user_player_id == UserPlayerIdBenchList[i] ) {
				is_team_member_bench = true;
			}
		}

		// メンバーにいる場合
		if( is_team_member == true ) {
			// Starters take precedence over the bench. Starter slot 3 gives
			// GetPositionIconName2(3, false), and any bench slot gives GetPositionIconName2(0,
			// true).
			SB_IconSprite.enabled = true;
			SB_IconSprite.spriteName = PlayerDataUtility.GetPositionIconName2(team_position, false);
		}
		// ベンチメンバーにいる場合
		else if( is_team_member_bench == true ) {
			SB_IconSprite.enabled = true;
			SB_IconSprite.spriteName = PlayerDataUtility.GetPositionIconName2(0, true);
		} else {
			// Players on neither list get the sprite component disabled, not the object
			// deactivated, so the activeSelf check in setUpListData still passes next time.
			SB_IconSprite.enabled = false;
		}
	}
}
