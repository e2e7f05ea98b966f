/*
 * Draws the overlay for one placed player slot: position icon, stamina gauge, power or
 * level/rarity text, an empty-slot image, a selection marker and a tactics-match icon. SetupData
 * reads the current player from TeamUtility._PlayerData and _UserPlayerData without setting them,
 * so the caller must select the player in TeamUtility first. For the user's side, the text shown
 * depends on the TeamScene search window's sort type; the partner side always uses the power
 * layout. SetupData ends with both icon and gauge active, so a choice made with ChangeActiveIcon
 * must be applied again afterwards.
 */
using UnityEngine;
using System.Text;

// プレーヤー描画用の拡張クラス
public class PlayerDrawData : MonoBehaviour 
{
    [SerializeField]
	[Header("メインポジションアイコン")]
    UISprite PositionIcon;			// メインポジション用

    [SerializeField]
	[Header("スタミナゲージ")]
    UISprite GaugeSprite;			// スタミナゲージ

	[Header("総合力")]
    [SerializeField]
	UILabel TotalPower;				// 通常表示状態の総合力ラベル

    [SerializeField]
	[Header("配置ポジションごとのボーナス値表示用c")]
	UILabel EffectPower;			// ポジションごとのボーナス用

	[Header("レベルもしくはレアリティ表示用")]
    [SerializeField]
	UILabel LvOrRarity;				// スタミナ順に配置の場合はレベルもしくはレアリティのラベルに変更する

	[Header("配置箇所に選手データが無いときに表示する画像")]
    [SerializeField]
	UISprite EmptySprite;			// モデルが空のときの画像(testorder用)

	[SerializeField]
	[Header("スタミナゲージのオブジェクト")]
	GameObject GaugeObj;			// スタミナゲージの選手描画を依存させないように

    [SerializeField]
    [Header("マーカー画像")]
    UISprite MakerSprite;           // マーカー用

	[Header("戦術一致用画像")]
    [SerializeField]
	UISprite TacticsIcon;			// 戦術一致アイコン

	private bool m_isDrawPositionIcon = true;   // メインポジションアイコンを表示するか

	private TeamScene m_teamScene;	// シーンを使用するため

	/// <summary>
	/// Calls GetComponent on every access, so it is null when the icon object has no TweenAlpha.
	/// </summary>
	public TweenAlpha TacticsIconAlpha
	{
		get{
			return TacticsIcon.gameObject.GetComponent<TweenAlpha>();
		}
	}

	// スタートは何もしていない
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        
	}

	void OnDestroy()
	{
		m_teamScene = null;
	}

	// アイコンの表示切替とスタミナ表示切替
    public void ChangeActiveIcon(bool in_isDrawPositionIcon)
    {
		m_isDrawPositionIcon = in_isDrawPositionIcon;
        if (m_isDrawPositionIcon == true)
        {
            PositionIcon.gameObject.SetActive(true);
			GaugeSprite.gameObject.SetActive(false);
        }
        else
        {
            PositionIcon.gameObject.SetActive(false);
			GaugeSprite.gameObject.SetActive(true);
        }
    }

	// マーカー画像の表示切替
	public void SelectMaker( bool in_isActive )
	{
	    MakerSprite.gameObject.SetActive( in_isActive );
	}

	// データセット
	public void SetupData( bool in_isNull = false, bool in_isUser = true )
	{
		// Finds TeamScene on the GameObject named "SceneState" once and caches it until OnDestroy;
		// SetupData needs that object to be present in the scene.
		if( m_teamScene == null )
		{
			m_teamScene = GameObject.Find("SceneState").GetComponent<TeamScene>();
		}

		if( in_isNull == true )
		{
			// 選手がいない場合は総合力、スタミナ、ポジションを空の状態にする。
			// 各種選手情報の初期化
			// empty画像を用意して表示/非表示を切り替える
			EmptySprite.gameObject.SetActive( in_isUser );

			// 戦術(接続時一致表示)
			TacticsIconAlpha.enabled = false;
			TacticsIcon.gameObject.SetActive( false );

			PositionIcon.spriteName = string.Empty;						// 選手設定前はnullの状態なので現在のポジションアイコン名を設定する。
			TotalPower.text = string.Empty;						// 総合力用の設定

			PositionIcon.gameObject.SetActive( false );					// 非表示テスト
			GaugeSprite.gameObject.SetActive( false );
		}
		else 
		{
			// The gauge sits at x 45 for the user and x -45 for the opponent, so the two sides
			// mirror each other.
			GaugeObj.transform.localPosition = new Vector3( ( in_isUser == true ) ? 45 : -45,62,0);
			// 選手が配置されている場合は値を設定する。

			EmptySprite.gameObject.SetActive( false );
            // アイコンの表示をさせない
			PositionIcon.gameObject.SetActive( false );
			GaugeSprite.gameObject.SetActive( false );
			SelectMaker( false );

			// ポジションのアイコンを設定する。
			PositionIcon.spriteName = 
				PlayerDataUtility.GetPositionIconName(TeamUtility._PlayerData.position_id_main);

			// 選手のスタミナに合わせて数値を表示させる。 ゲージ
			TeamUtility.SetSatminaComparatively(GaugeSprite);

			// 選手の現在の状態の総合力を表示させる。 
			StringBuilder stringBuilder = new StringBuilder(); 

            // 表示のリセット
            TotalPower.text = string.Empty;
            EffectPower.text = string.Empty;
			LvOrRarity.text = string.Empty;
			// The opponent side always takes the None branch, whatever sort the user has chosen.
			switch( ( in_isUser == true ) ? m_teamScene.SearchWindowComponent.SearchConditionIndex : SearchPopupGroup.PlayerSortType.None )
			{
			case SearchPopupGroup.PlayerSortType.None:
			case SearchPopupGroup.PlayerSortType.Stamina_Bench:
			case SearchPopupGroup.PlayerSortType.TotalPower:
			{
				Network.UserTeamData teamData = ( in_isUser == true ) ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData;
				PositionId posId = PositionId.None;
				int[] startMemberArray = TeamUtility.GetTeamMemberArray
					( teamData, UserTeamCategory.StartingMember );				// 先発メンバーの配列を取得
				// The slot index becomes the PositionId: a player in the third starting slot gets
				// (PositionId)3. A player not in the starting array keeps None and gets no bonus.
				for( int i = 0; i < startMemberArray.Length; ++i )
				{
					if( startMemberArray[i] == TeamUtility._UserPlayerData.user_player_id )
					{
						posId = ( PositionId )( i + 1 );
					}
				}
				
				int baseTotalPower = TeamUtility.TotalPower();
				int effectTotalPower = ( posId != PositionId.None ) ? TeamUtility.TotalPower( posId ) : baseTotalPower;
				// Bonus is the placed power minus the base power: base 1200 and 1300 in the slot
				// gives +100 in the effect label, and the total shows 1300.
				int effectPower = effectTotalPower - baseTotalPower;
				
				stringBuilder.Append( PlayerDataUtility.GetColorOfTotalPowerString( effectTotalPower ) );
				if( effectPower == 0 )
				{
					stringBuilder.Append( effectTotalPower.ToString() );
					stringBuilder.Append( "[-]" );
				}
				else
				{
					string templateColor = PlayerDataUtility.GetColorStringWithGameConstants( "TEXT_COLOR_RED" );
					string templateNegativeColor = PlayerDataUtility.GetColorStringWithGameConstants( "TEXT_COLOR_BLUE" );
					stringBuilder.Append( effectTotalPower + "[-]" );
					// A negative bonus uses the blue template without a plus sign, because the
					// number carries its own minus: 1200 to 1150 shows "(-50)".
					EffectPower.text = ( effectPower > 0 ) ? templateColor  + "(+" + "" : templateNegativeColor + "(";
					EffectPower.text = EffectPower.text + effectPower + ")[-]";
				}
				TotalPower.text = stringBuilder.ToString();
			}
				break;
			case SearchPopupGroup.PlayerSortType.Level:
				stringBuilder.Append( PlayerDataUtility.GetColorStringWithGameConstants( "TEXT_COLOR_YELLOW" ) );
				stringBuilder.Append( DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_LV" ) +
				                    TeamUtility._UserPlayerData.level );
				stringBuilder.Append( "[-]" );
				LvOrRarity.text = stringBuilder.ToString();
				break;
			case SearchPopupGroup.PlayerSortType.Rarity:
				stringBuilder.Append(
					PlayerDataUtility.GetPlayerRarityColorString( TeamUtility._PlayerData.player_id ) );
				// The text key is built from the rarity number, e.g. rarity 4 looks up
				// "COMMON_PLAYER_RARITY_LV4".
				stringBuilder.Append( DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_PLAYER_RARITY_LV" + DataBase.Rarities.Get( TeamUtility._PlayerData.rarity_id ).rarity ) );
				stringBuilder.Append( "[-]" );
				LvOrRarity.text = stringBuilder.ToString();
				break;
			default:
				break;
			}
			stringBuilder = null;			// 他の処理に影響しないように消す

			// ポジションアイコンとスタミナゲージの再表示
			PositionIcon.gameObject.SetActive( true );
			GaugeSprite.gameObject.SetActive( true );

			// 戦術が一致している場合は戦術一致アイコンを表示する
			if( ( TeamUtility._PlayerData.player_type_id == ( ( in_isUser == true ) ? TeamUtility._UserTeamData.tactics_id : TeamUtility._PartnerTeamData.tactics_id ) ) ||
			    ( TeamUtility._PlayerData.player_type_id == 6/*全て*/ ) )
			{
				TacticsIcon.gameObject.SetActive( true );
			}
			else
			{
				// The tween is stopped only when hiding; a shown icon keeps whatever tween state
				// it already had.
				TacticsIconAlpha.enabled = false;
				TacticsIcon.gameObject.SetActive( false );
			}
		}
	}
}
