/*
 * Drives the draft preparation screen, which shows the selected draft's title, poster, cost and
 * button layout, plus the player models the user can browse. StepChange either builds the screen
 * through StepPreparation or hides it. StepPreparation picks a button layout from the draft's
 * payment type and starts the poster load. Player browsing goes through a CCursolController passed
 * in by reference, moved either by the arrow buttons or by a swipe. A swipe spans two calls,
 * CheckTapDown then CheckTapUp, which share the recorded press position and hit flag; CheckTapDown
 * must run first for CheckTapUp to see a hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// シーン : ドラフト画面
/// 演出クラス : 準備中
/// 
/// 2015 / 08 / 19
/// </summary>
public class DraftPreparationGroup : MonoBehaviour
{
	[Header("---タップ判定用")]
	[SerializeField]
	public Camera MainCamera;
	
	[Header("---アクティブ制御用")]
	[SerializeField]
	private GameObject PreparationUIRootObj;
	
	[Header("---UIRootの再セットアップ")]
	[SerializeField]
	private UIRootScale PreparationUIRootScale;

	[Header("---モデル配置用の親オブジェクト")]
	[SerializeField]
	private GameObject _PreparationViewPortObj;

	[Header("---スワイプ判定用のコライダー")]
	[SerializeField]
	private Collider PlayersListCollider;

	[Header("---選手描画用カメラ(アクティブ制御)")]
	[SerializeField]
	private Camera Preparation3dCamera;

	[Header("---選手名")]
	[SerializeField]
	private UILabel PreparationPlayerNameLabel;
	
	[Header("---レアリティ")]
	[SerializeField]
	private UISprite Rarity;

	[Header("---ポジションアイコン")]
	[SerializeField]
	private UISprite PositionIcon;

	[Header("---シーズン")]
	[SerializeField]
	private UILabel SeasonLabel;

	[Header("---所属チームのロゴ(オリジナル)")]
	[SerializeField]
	private UISprite TeamLogo;

	[Header("---n回引く用のボタン(アクティブ制御)")]
	[SerializeField]
	private GameObject TeamPointButtonGroup;

	[Header("---n回引く用の表示用ラベル")]
	[SerializeField]
	private UILabel MultiButtonLabel;

	[Header("---n回引く用の消費ポイント用ラベル")]
	[SerializeField]
	private UILabel MultiButtonPointLabel;

	[Header("---所持ポイント")]
	[SerializeField]
	private UILabel StackPointLabel;

	[Header("---通常のボタン(一回だけ引く場合)")]
	[SerializeField]
	private GameObject CTPointButtonGroup;

	[Header("---通常のボタンの消費ポイント用ラベル(一回だけ引く場合)")]
	[SerializeField]
	private UILabel CTPointButtonLabel;

	[Header("---現在の所持選手 / 現在所持できる最大所持選手")]
	[SerializeField]
	private UILabel TeamMemberLabel;

	[Header("---消費対象のアイテムアイコン(ポイント系や、アイテム系)")]
	[SerializeField]
	private UISprite UseIcon;

	[Header("---消費対象の数値")]
	[SerializeField]
	private UILabel UseLabel;

	[Header("---消費ポイント説明用のラベル")]
	[SerializeField]
	private UILabel ExplanationLabel;

	[Header("---選手きりかえボタン(左)")]
	[SerializeField]
	private UIButton LeftButton;

	[Header("---選手きりかえボタン(右)")]
	[SerializeField]
	private UIButton RightButton;

	[Header("---消費アイコン(一回のみ側)")]
	[SerializeField]
	private UISprite OnePlayButtonIcon;

	[Header("---消費アイコン(複数回のみ側)")]
	[SerializeField]
	private UISprite MultyPlayButtonIcon;

	[Header("---所持アイコン")]
	[SerializeField]
	private UISprite StackPointIcon;

	[Header("---一回だけ引けるボタン")]
	[SerializeField]
	private UIButton OneDraftButton;

	[Header("---一回だけ引けるボタンのラベル")]
	[SerializeField]
	private UILabel OneDraftTitle;

	[Header("---矢印ボタン画像のアニメーションカーブ")]
	[SerializeField]
	private AnimationCurve ArrowButtonCurve;

	[Header("---詳細画面時のポスター画像(AssetBundleから読込み)")]
	[SerializeField]
	private UITexture Poster;

	[Header("---複数回だけ引けるボタン")]
	[SerializeField]
	private UIButton MultiButtonOne;

	[Header("---複数回だけ引けるボタンのラベル")]
	[SerializeField]
	private UILabel MultiButtonOneLabel;

	public GameObject PreparationViewPortObj
	{
		get { return _PreparationViewPortObj; }
	}

	/// <summary>
	/// Set only when a press lands on PlayersListCollider, and cleared on the next release, so a
	/// release without such a press is ignored.
	/// </summary>
	private bool m_isSwaipHit = false;
	/// <summary>
	/// Screen position of the press that set m_isSwaipHit; the release's x is measured against it.
	/// </summary>
	private Vector3 m_hitPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Cursor index before a move, compared afterwards so callers learn whether the displayed
	/// player changed.
	/// </summary>
	private int m_prevCursolIndex;
	/// <summary>
	/// Guards UIRootInit so PreparationUIRootScale.Setup runs once per component instance.
	/// </summary>
	private bool m_isOneRun = false;

	// Use this for initialization
	void Start ()
	{
		// Arrow states assume the cursor starts at index 0, so there is nothing to the left.
		LeftButton.isEnabled = false;
		RightButton.isEnabled = true;
	}

	public void Init()
	{
		LeftButton.isEnabled = false;
		RightButton.isEnabled = true;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Loads the draft poster from the "2DAssets/Draft" bundle, preferring the local copy when
	/// CheckFile reports one. A loader component is added per call and destroyed in the callback,
	/// which also clears the loading overlay, whether or not the bundle came back.
	/// </summary>
	public IEnumerator SetupTexture( Network.DraftData in_draftData )
	{
		AssetBundleLoader loader = gameObject.AddComponent<AssetBundleLoader>();

		string path = "2DAssets/Draft";

		// A false CheckFile result takes the remote branch, whose Load is awaited through yield;
		// LocalLoad is called without waiting, so the coroutine returns right after starting it.
		if( loader.CheckFile(path) == false )
		{
			yield return StartCoroutine(
				loader.Load( path, ( bundle ) =>
				{
					if( bundle != null )
					{
						// The asset name is the draft's poster value with ".png" appended.
						var tmpLoadObj = bundle.Load( in_draftData.poster + ".png" );
						Texture tex = tmpLoadObj as Texture;
						if( tex != null )
						{
							Poster.mainTexture = tex;
							tex = null;
						}
						// Unload(false) frees the bundle but keeps the texture already loaded from
						// it, so the Poster keeps displaying it.
						bundle.Unload( false );
					}
					DestroyObject(loader);
					loader = null;
					LoadingManager.Instance.DestroyForceObj();
				} )
			);
		}
		else
		{
			loader.LocalLoad( path, ( bundle ) =>
			{
				if( bundle != null )
				{
					var tmpLoadObj = bundle.Load( in_draftData.poster + ".png" );
					Texture tex = tmpLoadObj as Texture;
					if( tex != null )
					{
						Poster.mainTexture = tex;
						tex = null;
					}
					bundle.Unload( false );
				}
				DestroyObject(loader);
				loader = null;
				LoadingManager.Instance.DestroyForceObj();
			} );
		}
	}

	public void UIRootInit()
	{
		if( m_isOneRun == false )
		{
			m_isOneRun = true;
			PreparationUIRootScale.Setup();
		}
	}

	// 準備中画面でのﾀｯﾌﾟ処理確認 : 実行時 / ﾀｯﾌﾟ部分を格納しておく
	public void CheckTapDown()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			Vector3 res = Input.mousePosition;
			Ray ray = MainCamera.ScreenPointToRay(res);
			RaycastHit hit;	
			
			// Only the nearest collider along the ray is checked, so another collider in front of
			// the player list stops the swipe from being recorded.
			if( Physics.Raycast( ray.origin, ray.direction, out hit, float.PositiveInfinity ) )
			{
				Debug.Log(hit.collider.name);
				if(hit.collider == PlayersListCollider)
				{
					m_hitPos = res;
					m_isSwaipHit = true;
				}
			}
		}
	}

	// 準備中画面でのﾀｯﾌﾟ処理確認 : ﾀｯﾌﾟ開放後に呼び出される処理 / 格納しておいたﾀｯﾌﾟ部分から開放位置を算出、ｶｰｿﾙ移動などを行う
	public bool CheckTapUp( ref CCursolController io_cCursol, ref int io_moveDir )
	{
		// Requires the matching press from CheckTapDown; the flag is cleared at once so one press
		// yields at most one move.
		if( Input.GetMouseButtonUp(0) && m_isSwaipHit )
		{
			m_isSwaipHit = false;

			Vector3 res = Input.mousePosition;
			// Horizontal drag in pixels; a change of 30 or less either way moves nothing. For
			// example, a press at x=200 released at x=250 gives 50, which calls prevCursol and
			// sets io_moveDir to -1.
			float per = res.x - m_hitPos.x;

			m_prevCursolIndex = io_cCursol.Index;

			if( per > 30 )
			{
				// 右旋回
				Debug.Log("Dir = Right");
				io_cCursol.prevCursol();
				io_moveDir = -1;
			}
			else if( per < -30 )
			{
				// 左旋回
				Debug.Log("Dir = Left");
				io_cCursol.advanceCursol();
				io_moveDir = 1;
			}

			// io_moveDir is only written when a swipe passes the threshold. The method returns
			// true, and refreshes the arrows, only if the cursor index really changed.
			if( m_prevCursolIndex != io_cCursol.Index )
			{
				// Right arrow turns off on the last page and left on the first; with MaxPage 5,
				// index 4 disables right.
				RightButton.isEnabled = ( io_cCursol.Index == io_cCursol.MaxPage - 1 ) ? false : true;
				LeftButton.isEnabled  = ( io_cCursol.Index == 0 )					   ? false : true;
				ArrowButtonAnimationSet(io_cCursol);
				return true;
			}

			return false;
		}
		return false;
	}

	public bool LeftButtonClick( ref CCursolController io_cCursol )
	{
		// Arrow states and animations are refreshed even when the index did not change. The return
		// value reports only whether it changed.
		m_prevCursolIndex = io_cCursol.Index;
		io_cCursol.prevCursol();

		RightButton.isEnabled = ( io_cCursol.Index == io_cCursol.MaxPage - 1 ) ? false : true;
		LeftButton.isEnabled  = ( io_cCursol.Index == 0 )					   ? false : true;
		
		ArrowButtonAnimationSet(io_cCursol);

		if( m_prevCursolIndex != io_cCursol.Index )
		{
			return true;
		}

		return false;
	}

	public bool RightButtonClick( ref CCursolController io_cCursol )
	{
		// Mirrors LeftButtonClick, moving the cursor forward instead.
		m_prevCursolIndex = io_cCursol.Index;
		io_cCursol.advanceCursol();

		RightButton.isEnabled = ( io_cCursol.Index == io_cCursol.MaxPage - 1 ) ? false : true;
		LeftButton.isEnabled  = ( io_cCursol.Index == 0 )					   ? false : true;

		ArrowButtonAnimationSet(io_cCursol);

		if( m_prevCursolIndex != io_cCursol.Index )
		{
			return true;
		}

		return false;
	}

	// 矢印ﾎﾞﾀﾝ画像のｱﾆﾒｰｼｮﾝ設定
	private void ArrowButtonAnimationSet( CCursolController in_cCursol )
	{
		TweenPosition rArrowAnimation = RightButton.GetComponent<TweenPosition>();
		TweenPosition lArrowAnimation = LeftButton.GetComponent<TweenPosition>();

		// With a null cursor the right tween stays enabled and the left one disabled. Otherwise
		// each arrow's tween follows the same first/last page rule as the buttons.
		rArrowAnimation.enabled = ( in_cCursol != null ) ? ( ( in_cCursol.Index == in_cCursol.MaxPage - 1 ) ? false : true ) : true;
		lArrowAnimation.enabled = ( in_cCursol != null ) ? ( ( in_cCursol.Index == 0 ) ? false : true ) : false;

		if( rArrowAnimation.enabled )
		{
			rArrowAnimation.ResetToBeginning();

			// Begin returns the arrow's tweener targeting x=474; from is set afterwards so it
			// bounces between x 456 and 474 over 0.3 s, shaped by ArrowButtonCurve.
			rArrowAnimation = TweenPosition.Begin(rArrowAnimation.gameObject, 0.3f, new Vector3( 474f, -5f, 0 ) );
			rArrowAnimation.from = new Vector3( 456f, -5f, 0f );
			rArrowAnimation.style = UITweener.Style.PingPong;
			rArrowAnimation.animationCurve = ArrowButtonCurve;
		}
		if( lArrowAnimation.enabled )
		{
			lArrowAnimation.ResetToBeginning();

			// Same setup for the left arrow, bouncing between x 108 and 90.
			lArrowAnimation = TweenPosition.Begin(lArrowAnimation.gameObject, 0.3f, new Vector3( 90, -5, 0 ) );
			lArrowAnimation.from = new Vector3( 108f, -5, 0 );
			lArrowAnimation.style = UITweener.Style.PingPong;
			lArrowAnimation.animationCurve = ArrowButtonCurve;
		}
	}

	// 次の選手がｸﾘｯｸされた際に呼び出される / 表示している選手ﾃﾞｰﾀに合わせて画像、名前を書き換える
	public void SetPlayerData( DataBase.PlayerData in_playerData )
	{
		RarityData RarityData = DataBase.Rarities.Get( in_playerData.rarity_id );

		PreparationPlayerNameLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId( in_playerData.same_player_id );
		
		// Width grows 21 units per rarity step at a fixed height of 21; a rarity of 3 gives a
		// 63×21 sprite.
		Rarity.SetDimensions(21 * RarityData.rarity, 21);

		Rarity.color = PlayerDataUtility.GetPlayerRarityColor( in_playerData.player_id );

		PositionIcon.spriteName = PlayerDataUtility.GetPositionIconName( in_playerData.position_id_main );

		SeasonLabel.text     = in_playerData.season;
		TeamLogo.spriteName  = DataBase.OriginalTeams.Get( in_playerData.original_team_id ).team_logo_id;
	}

	public void ChangeText( List<Network.DraftData> in_draftDataList, int in_playDraftIndex )
	{
		// in_playDraftIndex is 1-based, so 1 selects the first draft in the list.
		Network.DraftData draftData = in_draftDataList[in_playDraftIndex - 1];
		string key = string.Empty;

		// Payment types 1 and 2 look up item names 1 and 2, and type 3 uses the draft's own
		// payment item. Any other type leaves the key empty.
		switch( draftData.payment_type )
		{
		case 1 : key = DataBase.ItemNames.Change( 1 );
			break;
		case 2 : key = DataBase.ItemNames.Change( 2 );
			break;
		case 3 : key = DataBase.ItemNames.Change( draftData.payment_item_id );
			break;
		}

		int price = 0;
		
		// Campaign statuses 1 to 4 show the draft's price; 0 and any unlisted status fall back to
		// normal_price.
		switch( draftData.campaign_status )
		{
		case 0 : price = draftData.normal_price;
			break;
		case 1 : price = draftData.price;
			break;
		case 2 : price = draftData.price;
			break;
		case 3 : price = draftData.price;
			break;
		case 4 : price = draftData.price;
			break;
		default: price = draftData.normal_price;
			break;
		}

		// Fills "{0} : {1}" or the DRAFT_EXPLAIN text with the item name and the chosen price.
		ExplanationLabel.text = TextRecouceCheckKey.CheckTextResourcesKey( "DRAFT_EXPLAIN", "{0} : {1}", key, price );
	}

	// 消費ﾎﾟｲﾝﾄとして表示するﾎﾟｲﾝﾄ系のｱｲｺﾝを切り替える
	private void PointIconChange(int in_pointType)
	{
		string iconName = DraftUtility.getPointIcon(in_pointType);

		// The sprite's size is read only from UseIcon's atlas and then applied to all four icons,
		// giving them the same name and native dimensions.
		UISpriteData spriteData = UseIcon.atlas.GetSprite( iconName );
		UseIcon.spriteName = iconName;
		OnePlayButtonIcon.spriteName = iconName;
		MultyPlayButtonIcon.spriteName = iconName;
		StackPointIcon.spriteName = iconName;

		UseIcon.SetDimensions( spriteData.width, spriteData.height );
		OnePlayButtonIcon.SetDimensions( spriteData.width, spriteData.height );
		MultyPlayButtonIcon.SetDimensions( spriteData.width, spriteData.height );
		StackPointIcon.SetDimensions( spriteData.width, spriteData.height );
	}

	public void StepChange( DraftScene.eDraftState in_eDraftState, int in_playDraftIndex, int in_consumptionPoint,
		                    List<Network.DraftData> in_draftDataList, List<Network.ItemData> in_itemStackList, CCursolController in_modelCursol )
	{
		// Any state other than DRAFT_Preparation hides the arrows, this object, the UI root and
		// the 3D camera together.
		if (in_eDraftState == DraftScene.eDraftState.DRAFT_Preparation) {
			StepPreparation (in_playDraftIndex, in_consumptionPoint, in_draftDataList, in_itemStackList, in_modelCursol);
		} else {
			// 選手一覧画面用のﾎﾞﾀﾝ制御
			LeftButton.isEnabled = false;
			RightButton.isEnabled = false;
			ArrowButtonAnimationSet(null);

			gameObject.SetActive(false);
			PreparationUIRootObj.SetActive(false);
			Preparation3dCamera.gameObject.SetActive(false);
		}
	}

	public void PreparationCameraOff()
	{
		Preparation3dCamera.gameObject.SetActive(false);
	}

	private void StepPreparation( int in_playDraftIndex, int in_consumptionPoint,
		                          List<Network.DraftData> in_draftDataList, List<Network.ItemData> in_itemStackList, CCursolController in_modelCursol )
	{
		Network.DraftData draftData = in_draftDataList[in_playDraftIndex - 1];

		// 左右移動用のﾎﾞﾀﾝの制御
		LeftButton.isEnabled  = ( in_modelCursol.Index != 0 )						    ? true : false;
		RightButton.isEnabled = ( in_modelCursol.Index != in_modelCursol.MaxPage - 1 ) ? true : false;
		ArrowButtonAnimationSet(in_modelCursol);

		// ﾄｯﾌﾟのﾀｲﾄﾙ
		Singleton<GrandMenuManager>.Instance.TopTitleText = DataBase.DraftNames.Change( draftData.name_key );

		// 画面表示用ｵﾌﾞｼﾞｪｸﾄをｵﾝ
		gameObject.SetActive(true);
		PreparationUIRootObj.SetActive(true);
		Preparation3dCamera.gameObject.SetActive(true);

		// 下部の消費対象によってﾎﾞﾀﾝ画像を切り替える

		TeamPointButtonGroup.SetActive(false);
		// Single-draw layout is the default; the payment-specific setup below may swap to the
		// multi-draw group.
		CTPointButtonGroup.SetActive(true);

		// 消費するﾎﾟｲﾝﾄを元にｱｲｺﾝを切り替える
		int pointType = draftData.payment_type;
		PointIconChange(pointType);

		// Poster loading runs as a coroutine and may finish after the rest of this method has
		// filled in the screen.
		StartCoroutine(SetupTexture(draftData));

		// Re-enabled on every entry because the free-draw branch of SetupDraft_TeamPoint disables
		// them.
		UseIcon.enabled = true;
		UseLabel.enabled = true;

		MultiButtonOneLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DRAFT_BUTTON_DRAW_SINGLE");

		// The title chosen here can be replaced later; the free case in SetupDraft_TeamPoint
		// rewrites it for status 2. Unlisted statuses keep the previous text.
		switch( draftData.campaign_status )
		{
		case 0 :
			OneDraftTitle.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DRAFT_BUTTON_DRAW_SINGLE");
			break;
		case 1 :
			OneDraftTitle.text = TextRecouceCheckKey.CheckTextResourcesKey( "DRAFT_BUTTON_DISCOUNT_FIRST", "初回割引 NoText" );
			break;
		case 2 :
			OneDraftTitle.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DRAFT_DAY_ONCE_FREE");
			break;
		case 3 :
			OneDraftTitle.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DRAFT_BUTTON_DRAW_SINGLE");
			break;
		case 4 :
			OneDraftTitle.text = TextRecouceCheckKey.CheckTextResourcesKey( "DRAFT_BUTTON_DISCOUNT_FIRST", "初回割引 NoText" );
			break;
		}

		switch ( draftData.payment_type )
		{
			case 1: SetupDraft_IapPoint(draftData); break;
			case 2: SetupDraft_TeamPoint(in_playDraftIndex, in_consumptionPoint, in_draftDataList, draftData); break;
			case 3: SetupDraft_Ticket(in_itemStackList, draftData); break;
		}

		// Thousands separator format; 1500 is shown as "1,500".
		CTPointButtonLabel.text = string.Format("{0:#,0}", in_consumptionPoint);

		// 選手の現在所持数とMax所持数
		TeamMemberLabel.text = string.Format("{0} / {1}", Singleton<GameStateManager>.Instance.UserPlayers.Value.Count, Singleton<GameStateManager>.Instance.User.Value.MaxPlayerCnt );
	}

	private void SetupDraft_IapPoint ( Network.DraftData draftData )
	{
		// Shows the user's IapPoint balance.
		StackPointLabel.text = string.Format("{0:#,0}", Singleton<GameStateManager>.Instance.IapPoint);
		TeamPointButtonGroup.SetActive(false);
		CTPointButtonGroup.SetActive(true);
		// Raises the title to y=18 and gives all three button states the same sprite, so the
		// button looks the same whether idle, hovered or pressed.
		OneDraftTitle.transform.localPosition = new Vector3(0, 18, 0);
		OneDraftButton.normalSprite = "Button02_select_front2";
		OneDraftButton.hoverSprite = "Button02_select_front2";
		OneDraftButton.pressedSprite = "Button02_select_front2";
		UseLabel.text = draftData.price.ToString();
	}

	private void SetupDraft_TeamPoint( int in_playDraftIndex, int in_consumptionPoint,
		                               List<Network.DraftData> in_draftDataList, Network.DraftData draftData )
	{
		StackPointLabel.text = string.Format("{0:#,0}", Singleton<GameStateManager>.Instance.User.Value.team_point);

		// 初回1回無料ﾌﾗｸﾞが立っていないでかつ
		if (draftData.campaign_status != 2)
		{
			// 引く回数を確認して表示するﾎﾞﾀﾝを変える
			int runNunmber = DraftUtility.CalcTeamPoint(in_draftDataList, in_playDraftIndex - 1);

			// A draw count of 1 or less keeps the single-draw button. For larger counts, the
			// multi-draw group shows the count capped at 10.
			if( runNunmber > 1 )
			{
				// 引く回数が1回以上はMax10回までは複数ﾎﾞﾀﾝを表示する
				if (runNunmber > 10)
				{
					runNunmber = 10;
				}

				MultiButtonLabel.text = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DRAFT_BUTTON_DRAW_MULTIPLE") , runNunmber );
				// Cost is the capped count times the per-draw cost; 14 possible draws with a
				// per-draw cost of 300 shows 10 draws for "3,000".
				MultiButtonPointLabel.text = string.Format("{0:#,0}", (runNunmber * in_consumptionPoint));
				TeamPointButtonGroup.SetActive(true);
				CTPointButtonGroup.SetActive(false);
			}
			else
			{
				// 引く回数がMinだったら通常表示を行う
				TeamPointButtonGroup.SetActive(false);
				CTPointButtonGroup.SetActive(true);
				OneDraftTitle.transform.localPosition = new Vector3(0, 18, 0);
				OneDraftButton.normalSprite = "Button02_select_front2";
				OneDraftButton.hoverSprite = "Button02_select_front2";
				OneDraftButton.pressedSprite = "Button02_select_front2";
			}
		}
		else
		{
			// 初回1回無料ﾌﾗｸﾞが立っている場合は通常表示を行う
			TeamPointButtonGroup.SetActive(false);
			CTPointButtonGroup.SetActive(true);
			UseIcon.enabled = false;
			UseLabel.enabled = false;

			// Centres the title at y=0 and uses a different button sprite than the paid layouts
			// do.
			OneDraftTitle.transform.localPosition = new Vector3(0, 0, 0);
			OneDraftButton.normalSprite = "Button02_select_front";
			OneDraftButton.hoverSprite = "Button02_select_front";
			OneDraftButton.pressedSprite = "Button02_select_front";
			OneDraftTitle.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DRAFT_DAY_ONCE_FREE");
		}

		UseLabel.text = draftData.price.ToString();
	}

	private void SetupDraft_Ticket( List<Network.ItemData> in_itemStackList, Network.DraftData draftData )
	{
		int cnt = 0;

		// Every matching entry overwrites cnt, so the last match wins; with no match the stock
		// shows 0.
		for (int i = 0; i < in_itemStackList.Count; i++)
		{
			Debug.Log("<color=lime>" + in_itemStackList[i].cnt + "</color>");
			if (draftData.payment_item_id == in_itemStackList[i].item_id)
			{
				Debug.Log("<color=lime>" + in_itemStackList[i].cnt + "</color>");
				cnt = in_itemStackList[i].cnt;
			}
		}

		StackPointLabel.text = string.Format("{0:0}", cnt);
		TeamPointButtonGroup.SetActive(false);
		CTPointButtonGroup.SetActive(true);
		OneDraftTitle.transform.localPosition = new Vector3(0, 18, 0);
		OneDraftButton.normalSprite = "Button02_select_front2";
		OneDraftButton.hoverSprite = "Button02_select_front2";
		OneDraftButton.pressedSprite = "Button02_select_front2";

		// Price followed by the COMMON_TICKETS text, or "枚 No Text" when that key is missing.
		UseLabel.text = draftData.price + TextRecouceCheckKey.CheckTextResourcesKey( "COMMON_TICKETS", "枚 No Text" );
	}
}
