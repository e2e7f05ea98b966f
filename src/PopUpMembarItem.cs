/*
 * Shows one player in the swap popup, borrowing that player's 3D model from the scene. SetupData
 * records the model's parent and local position, moves it under TsPlayerPosParent on the
 * FrontModel layer, looks the id up in GameStateManager's UserPlayers, selects it into TeamUtility
 * and fills the labels and sprites. Reset undoes the move: it puts the model back on the Model
 * layer at the saved parent and position and then hides it. m_isNullData, set by SetUpNullData,
 * makes Reset skip restoration.
 */
using UnityEngine;

// ポップアップ窓に表示される選手の拡張クラス
public class PopUpMembarItem : MonoBehaviour 
{
	[SerializeField]
	[Header("選手名")]
	UILabel PlayerName;					// 選手名

	[Header("選手レベル")]
	[SerializeField]
	UILabel PlayerLevel;				// 選手レベル

	[Header("選手の総合力")]
	[SerializeField]
	UILabel PlayerTotalPower;			// 選手の合計パワー

	[SerializeField]
	[Header("ポジションアイコン")]
    UISprite PositionIcon;      		// ポジション

	[SerializeField]
	[Header("選手モデルの位置設定用")]
    Transform TsPlayerPosParent;		// 選手の描画位置には森加筆し親

    [SerializeField]
    [Header("レアリティ設定用")]
	UISprite Rarity;					// レアリティ

	[Header("スタミナゲージ画像用")]
    [SerializeField]
    UISprite StaminaGaugeSprite;		// スタミナゲージ

	[SerializeField]
	[Header("総合力")]
	UILabel TotalPowerLabel;			// 総合力

    [SerializeField]
	[Header("サブポジション配置用親オブジェクト")]
    GameObject PositionSubIconPrefab;	// サブポジションアイコン

    [Header("データが空の時の表示用")]
    [SerializeField]
    UILabel BlankLabel;				    // 空のデータの場合表示する

	/// <summary>
	/// These three fields hold where the borrowed model came from so that Reset can return it.
	/// </summary>
	Transform m_tsBackUpParent;			// 選手表示前のモデルの親
	GameObject m_BackupPlayerObj;		// 選手モデル
	Vector3 m_backUpPos;				// 選手モデルの位置

	private Network.UserPlayerData m_selectPlayerData;
	public Network.UserPlayerData SelectUserPlayerData
	{
		get {
			return m_selectPlayerData;
		}
	}

	private bool m_isNullData;			// 配置がされていない

	// スタート時は何もしていない
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        
	}

	// 非表示の選手オブジェクトの再位置付け等リセット
	public void Reset()
	{
		// Nothing is restored when the panel was last set up empty.
		if( m_isNullData == false )
		{
			if(m_BackupPlayerObj != null )
			{
				m_BackupPlayerObj.transform.parent = m_tsBackUpParent;
				TeamUtility.ChangeLayersChildlen( m_BackupPlayerObj, "Model" );
				m_BackupPlayerObj.transform.localPosition = m_backUpPos;
				// The scale is reset to a fixed 70, not to a saved value, so the 50 applied for
				// the before panel is undone this way.
				m_BackupPlayerObj.transform.localScale = new Vector3(70f,70f,70f);				// キャラクターデータを元に戻せなかったので仕方なく
				m_BackupPlayerObj.SetActive( false );
			}
			
			if( m_selectPlayerData != null )
			{
				m_selectPlayerData = null;
			}
		}
	}

	/// <summary>
	/// Clears every display field. The blank label is shown only when in_isNull is true;
	/// PopUpGroupAccess passes true for an empty before panel and false for the after panel.
	/// </summary>
	private void SetUpNullData( bool in_isNull )
	{
		PlayerName.text = string.Empty;
		PlayerLevel.text = string.Empty;
		PlayerTotalPower.text = string.Empty;
		PositionIcon.gameObject.SetActive( false );
		Rarity.gameObject.SetActive( false );
		StaminaGaugeSprite.gameObject.SetActive( false );
		TotalPowerLabel.text = string.Empty;
		if( BlankLabel != null )
		{
			BlankLabel.gameObject.SetActive( in_isNull );
		}
		m_isNullData = true;
	}
	// 表示用データの格納
	public void SetupData( int in_userPlayerId ,GameObject io_PlayerObject, bool in_isBefore, bool in_isNull )
    {
		// A null model shows the blank layout before any model is moved.
		if( io_PlayerObject == null )
		{
			SetUpNullData( in_isNull );
			return;
		}

		m_isNullData = false;
		m_BackupPlayerObj = io_PlayerObject;
		m_backUpPos = m_BackupPlayerObj.transform.localPosition;
		m_tsBackUpParent = m_BackupPlayerObj.transform.parent;
		m_BackupPlayerObj.transform.parent = TsPlayerPosParent;
		m_BackupPlayerObj.transform.localPosition = new Vector3(0, 0, 0);
		if( in_isBefore == true )
		{
			// Only the before panel shrinks the model to 50; the after panel keeps the model's
			// current scale.
			m_BackupPlayerObj.transform.localScale = new Vector3(50f,50f,50f);
		}
		TeamUtility.ChangeLayersChildlen( m_BackupPlayerObj, "FrontModel" );

		// Int型データをItemデータに渡す
        Network.UserPlayerData[] userPlayerArray = Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray();

		// Takes the first owned player whose id matches.
		for( int i = 0; i < userPlayerArray.Length; ++i )
		{
			if( userPlayerArray[i].user_player_id == in_userPlayerId )
			{
				m_selectPlayerData = userPlayerArray[i];
				break;
			}
		}

		// At this point the model has already been moved under TsPlayerPosParent, and Reset will
		// still return it because m_isNullData was set to false above.
		if( m_selectPlayerData == null )
		{
			SetUpNullData( in_isNull );
			return;
		}

		// The labels below read TeamUtility._PlayerData, so the player must be selected here
		// first.
		TeamUtility.SetUserPlayerData( m_selectPlayerData );
		TeamUtility.GetPlayerData( m_selectPlayerData.player_id );


        // ポジションのアイコンを設定する。
		PositionIcon.gameObject.SetActive( true );
		PositionIcon.spriteName = PlayerDataUtility.GetPositionIconName(TeamUtility._PlayerData.position_id_main);

		// 選手の名前を表示
		PlayerName.text = DataBase.PlayerNames.ChangeFromSamePlayerId( TeamUtility._PlayerData.same_player_id );

		// 選手のレベルを表示
		PlayerLevel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_LV" ) + 
			TeamUtility.GetNowPlayerLevel().ToString();

		// 選手の総合力を表示
        int totalPower = TeamUtility.TotalPower();
		PlayerTotalPower.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_TOTAL_POWER" ) + PlayerDataUtility.GetColorOfTotalPowerString( totalPower ) + totalPower + "[-]";

		// Same power as above but without the COMMON_TOTAL_POWER prefix, for the separate
		// total-power label.
		TotalPowerLabel.text = PlayerDataUtility.GetColorOfTotalPowerString( TeamUtility.TotalPower() ) + TeamUtility.TotalPower() + "[-]";

		Rarity.gameObject.SetActive( true );
		// 21 pixels of width per rarity step, as in the player list rows.
		Rarity.SetDimensions(DataBase.Rarities.Get(m_selectPlayerData.rarity_id).rarity * 21, 21);
		Rarity.color = PlayerDataUtility.GetPlayerRarityColor( m_selectPlayerData.player_id );

		// 選手のスタミナ状態を表示
		StaminaGaugeSprite.gameObject.SetActive( true );
		TeamUtility.SetSatminaComparatively( StaminaGaugeSprite );

		if( BlankLabel != null )
		{
			BlankLabel.gameObject.SetActive( false );
		}
    }
}
