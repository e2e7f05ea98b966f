/*
 * Runs the draft screen as a step machine over main menu, preparation, production, result,
 * multi-result and history. Start waits for the scene to load and then requests the draft list,
 * unless the tutorial is unfinished, in which case it goes straight to production with the user's
 * owned players. The draft-list callback clones banners, sorts drafts by position_id and builds
 * the menu. Picking a draft sets m_playDraftIndex, which is 1-based with 0 meaning none, and opens
 * preparation, where player models slide left and right. Playing sends MessageDraftPlay, whose
 * callback refreshes all data and enters production and then the result. StepChange pushes each
 * step to every group, and the flags m_isMoveFinish, m_isArrowButtonPush and m_isAimationEnd block
 * input while a slide runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DraftScene : MonoBehaviour 
{
	/// <summary>
	/// One count slot on a banner: a lit sprite plus a label showing how many team-point plays are
	/// available for the draft at that slot.
	/// </summary>
	[System.Serializable]
	public class DraftCountAccess
	{
		[SerializeField]
		private UISprite m_countSprite;//点灯スプライト
		[SerializeField]
		private UILabel m_countLabel;//数値
		
		/// <summary>
		/// アクティブ状態
		/// </summary>
		public bool Active
		{
			// Active reads and writes only the sprite's GameObject state; the label is not toggled
			// here.
			get {return m_countSprite.gameObject.activeSelf;}
			set {m_countSprite.gameObject.SetActive( value );}
		}

		/// <summary>
		/// プレイカウント
		/// </summary>
		public int PlayCount
		{
			// Write-only. Values above 10 show "10+", values 1 to 10 show the number, and zero or
			// negative values leave the label text as it was. Example: 14 gives "10+", 7 gives
			// "7".
			set 
			{
				if( 10 < value )
				{
					m_countLabel.text="10+";
				}
				else if( 0 < value && value <= 10 )
				{
					m_countLabel.text=value.ToString();
				}
			} 
		}
	}
	/// <summary>
	/// Built in CallbackMessageDraftGet by joining the Counts of the scene banner and then of each
	/// clone, so slot i belongs to the draft whose position_id is i + 1.
	/// </summary>
	private DraftCountAccess[]	DraftCountAcessArray;

	/// <summary>
	/// Current step of the screen. DRAFT_Multy_Result is entered only from inside StepChange, when
	/// a result holds more than one player.
	/// </summary>
	public enum eDraftState
	{
		DRAFT_MainMenu,
		DRAFT_Preparation,
		DRAFT_Production,
		DRAFT_Result,
		DRAFT_Multy_Result,
		DRAFT_History,
	}

	/// <summary>
	/// Set by casting msg.DraftResult from the play response. FOR_DELIVERYBOX makes the result step
	/// show the delivery-box dialog once, after which it is reset to NOT_STATE.
	/// </summary>
	public enum eDraftResultState
	{
		NOT_STATE  = -1,	//未選択状態
		INSIDE,				//ガチャ情報画面内表示
		FOR_DELIVERYBOX,	//デリバリーボックス付与通知表示
	}

	[SerializeField][Header("---ドラフトトップ表示用")]		DraftMainMenuGroup	m_draftMainMenuGroup;
	[SerializeField][Header("---ドラフト履歴表示用")]		DraftHistoryGroup	HistoryGroupObj;
	[SerializeField][Header("---ガチャ詳細画面表示用")]		DraftPreparationGroup m_draftPreparationGroup;
	[SerializeField][Header("---演出表示用")]				DraftProductionGroup m_draftProductionGroup;//演出用グループ
	[SerializeField][Header("---結果表示用")]				DraftResultGroup	m_draftResultGroup;//結果表示用グループ
	[SerializeField][Header("---選手詳細プレハブ")]			GameObject	PlayerDetailsPrefab;//選手詳細プレハブ
	/// <summary>
	/// Created on the first result that shows a player detail and reused afterwards; it is hidden
	/// rather than destroyed when leaving a result.
	/// </summary>
	private			GameObject	PlayerDetailsObj;//選手詳細インスタンス
	/// <summary>
	/// Slide-in tween added to PlayerDetailsObj once; later results reuse it.
	/// </summary>
	private			TweenPosition TwPlayerDetailPos;
	[SerializeField][Header("---選手詳細表示時の横幅取得用")] UIPanel		ResultPanel;//選手詳細表示時の座標取得用
	[SerializeField][Header("ガチャ結果(複数)表示用のクラス")] DraftResultList m_draftResultList;

	[SerializeField]		CameraAspect		mUICameraAspect;

	[SerializeField][Header("バナーグループ")]		DraftBanners		banners;
	/// <summary>
	/// The scene banner comes first, followed by each clone in creation order; the whole list is
	/// handed to the main menu group.
	/// </summary>
	List<DraftBanners> bannersList = new List<DraftBanners>();

	private eDraftState							m_eDraftState;
	/// <summary>
	/// The two model slots used for sliding. CreatePlayer fills the empty one, and
	/// ModelCreateAndMove slides both and destroys the one that leaves the view.
	/// </summary>
	private GameObject							m_playerModel;
	private GameObject							m_nextPlayerModel;
	private bool								m_isLoadEnd = false;
	
	/// <summary>
	/// Replaced and sorted ascending by position_id after every get or play response.
	/// </summary>
	private List<Network.DraftData>		m_draftDataList = new List<Network.DraftData>();
	private List<Network.ItemData>		m_draftUseItemList = new List<Network.ItemData>();
	private List<int>					m_draftViewPlayersList = new List<int>();
	/// <summary>
	/// 1-based index into m_draftDataList, so every lookup reads [m_playDraftIndex-1]; 0 means no
	/// draft is selected.
	/// </summary>
	private int							m_playDraftIndex = 0;
	/// <summary>
	/// Cursor over m_draftViewPlayersList that picks which player model is shown in preparation.
	/// </summary>
	private CCursolController			m_modelCursolIndex = new CCursolController();
	/// <summary>
	/// Set when an arrow press starts a slide; cleared when the slide ends or the press is refused.
	/// </summary>
	private bool						m_isArrowButtonPush = false;
	/// <summary>
	/// False while a slide is running; arrows, taps, play and back all check it.
	/// </summary>
	private bool						m_isMoveFinish = true;
	/// <summary>
	/// Counts started slides and is reset to 0 when a slide ends; BackDraftStep destroys models
	/// only when it is 0.
	/// </summary>
	private int							m_isAimationEnd = 0;
	private eDraftResultState			m_getPlayerPattern = eDraftResultState.NOT_STATE;


	private List<Network.LeveledPlayerData>			m_getPlayerIndexList = new List<Network.LeveledPlayerData>();
	private List<bool>					m_getNewPlayerFlagList = new List<bool>();
	
	/// <summary>
	/// True only when back arrives through the GrandMenuManager back callback; in production it
	/// makes the step wait for the production group before showing results.
	/// </summary>
	bool m_isAndroidBackKey = false;
	/// <summary>
	/// Set once the main menu buttons are built; menu and history clicks are ignored until then.
	/// </summary>
	bool m_isReadEnd = false;
	/// <summary>
	/// Marks that the tutorial result path ran, so DraftPlay with no draft selected can replay it.
	/// </summary>
	bool m_isTutorialCheck = false;
	[SerializeField][Header("---webViewを表示するためのボタン")] UIButton WebViewButton;
	string draft_news_url;

	[SerializeField][Header("---アイテムドロップポップアップウィンドウ")]	ItemBonusDialog		mDraftBonusDialog;
	/// <summary>
	/// Name of the clicked play button. DraftPlay reads the integer after the first underscore as
	/// the play type; for example "Play_1" gives type 1.
	/// </summary>
	private string								m_draftButtonName = string.Empty;
	/// <summary>
	/// True when the last play returned bonus items; result taps then open the bonus dialog instead
	/// of leaving the result.
	/// </summary>
	public	bool								isItemDropWindow { get; set; }

	/// <summary>
	/// Bonus items from the last play, turned into BonusItemData for the bonus dialog.
	/// </summary>
	private	List<Network.DraftAddBonus>			m_getItemIndexList	= new List<Network.DraftAddBonus>();

	IEnumerator Start ()
	{
		// Fades to black at once so nothing shows while the scene is waiting for its load to
		// finish.
		FadeManager.Instance.FadeOut( 0.0f, null , false, true);

		// Polls once per frame until GameStateManager reports that the scene load is done.
		while(!GameStateManager.Instance.IsFinishSceneLoad)
		{
			yield return true;
		}

		LoadingManager.Instance.SceneChangeLoadingDraw();

		GameStateManager.Instance.StartGame( () =>
		{
			// Lets Update run. A finished tutorial fetches the draft list; otherwise the tutorial
			// result is shown straight away without any network request.
			m_isLoadEnd = true;
			LoadingManager.mIgnoreDestroy = true;
			if( GameStateManager.Instance.IsFinishTutorial )
			{
				SoundManager.instance.PlayBgm( 1,true );
				Network.MessageDraftGet msg = new Network.MessageDraftGet( CallbackMessageDraftGet, null );
				msg.Send ();
			}
			else
			{
				if( !m_isTutorialCheck )
				{
					OnTutorialCheck();// チュートリアルを飛ばし結果POPUPが表示されているのでチュートリアルから来たかどうかを判断できない為別で呼ぶ。
				}
			}
		} );

		Debug.Log( "<color=lime>DraftScene Start</color>" );
		// Starts with the bonus dialog hidden; OnResultTap turns it on only when there are bonus
		// items.
		mDraftBonusDialog.gameObject.SetActive( false );
		// preparationのUIRootは使う機会が1度なので、生成時に切る
		m_draftPreparationGroup.UIRootInit();
		// productionもpreparation と同様。
		m_draftProductionGroup.UIRootInit();
		m_draftResultGroup.UIRootInit();
	}

	private void DestroyObject(GameObject in_destroyTarget)
	{
		if( in_destroyTarget != null )
		{
			Destroy( in_destroyTarget );
			in_destroyTarget = null;
		}
	}

	private void OnDestroy()
	{
		DestroyObject( m_playerModel );
		DestroyObject( m_nextPlayerModel );
		DestroyObject( PlayerDetailsObj );
	}

	/// <summary>
	/// アクセスチームポイント取得
	/// </summary>
	/// <returns>プレイカウント数値</returns>
	/// <param name="in_playDraftGroup">プレイしたガチャID| 0でガチャ切り替え用</param>
	private int CalcTeamPoint( int in_playDraftGroup =0 )
	{
		// Walks every count slot i and finds the draft with position_id i + 1. A slot is hidden
		// when there is no such draft or the draft is not team-point (payment_type 2). Otherwise
		// DraftUtility.CalcTeamPoint gives the available plays, and the slot is shown and labelled
		// when that count is above 0. Returns min(count, 10) for the requested group, or 0 when
		// called with the default 0. Example: group 5 with 14 available shows "10+" and returns
		// 10.
		int draftCount = m_draftDataList.Count;//ガチャ本数取得
		int useCount = 0;//ガチャ最大客数値(ガチャグループ用)
		
		// Stays 1 when the requested group matches no team-point slot, so the caller then gets a
		// play count of one.
		int endCount = 1;//終了時の参照用
		int DataIndex = 0;
		for( int i=0; i<DraftCountAcessArray.Length; i++ )
		{
			Network.DraftData checkDate=null;
			for( int j=0; j<draftCount; j++ )
			{
				//グループ番号が同じか
				if( i + 1 == m_draftDataList[j].position_id )
				{
					checkDate = m_draftDataList[j];
					DataIndex = j;
					break;
				}
			}
			
			//存在しなかったら
			if( checkDate == null )
			{
				DraftCountAcessArray[i].Active = false;
				continue;
			}
			
			//ガチャ種別がチームポイントガチャ以外なら
			if( checkDate.payment_type != 2 )
			{
				DraftCountAcessArray[i].Active = false;
				continue;
			}
			
			//ガチャ最大回数を計算
			useCount = DraftUtility.CalcTeamPoint( m_draftDataList,DataIndex );
			//カウントに使用可能枠が存在か
			DraftCountAcessArray[i].Active = 0<useCount;
			//点灯カウントを参照用スライダーの枚数に反映
			if(0<useCount)
			{
				DraftCountAcessArray[i].PlayCount = useCount;
			}
			
			// Compared only for team-point drafts that have a slot, because the cases above skip
			// everything else.
			if( m_draftDataList[DataIndex].draft_group_id == in_playDraftGroup )
			{
				//終了値計算
				endCount = useCount>10 ? 10 : useCount;
			}
		}
		
		// With the default argument the call only refreshes the banner labels.
		return 0<in_playDraftGroup ? endCount : 0;
	}

	void Update()
	{
		// Input is ignored until StartGame's callback has run; tap hit-checks happen only during
		// preparation.
		if(!m_isLoadEnd) return;
		if( m_eDraftState == eDraftState.DRAFT_Preparation )
		{
			HitCheck();
		}
	}

	public void OnTutorialCheck()
	{
		m_isTutorialCheck = true;

		if( m_getPlayerIndexList == null )
		{
			m_getPlayerIndexList = new List<Network.LeveledPlayerData>();
		}
		m_getPlayerIndexList.Clear ();

		// This branch runs when DraftPlay calls back in with no draft selected after the tutorial
		// path. It adds the same data object six times, each with player_id 1 and level 1.
		if( GameStateManager.Instance.IsFinishTutorial )
		{
			Network.LeveledPlayerData data = new Network.LeveledPlayerData ();

			data.player_id = 1; // チュートリアル後の
			data.level = 1;
			m_getPlayerIndexList.Add( data );
			m_getPlayerIndexList.Add( data );
			m_getPlayerIndexList.Add( data );
			m_getPlayerIndexList.Add( data );
			m_getPlayerIndexList.Add( data );
			m_getPlayerIndexList.Add( data );

		}
		else
		{
			List<Network.UserPlayerData> userPlayerData = GameStateManager.Instance.UserPlayers.Value;
			// Sorts GameStateManager's own user player list in place, highest rarity first (b
			// minus a), so the production shows the rarest players first.
			userPlayerData.Sort(
				( a, b ) =>
				{
					return DataBase.Rarities.Get( b.rarity_id ).rarity - DataBase.Rarities.Get( a.rarity_id ).rarity;
				} );

			foreach( Network.UserPlayerData userPlayer in userPlayerData )
			{
				Network.LeveledPlayerData leveledPlayerData = new Network.LeveledPlayerData ();

				leveledPlayerData.player_id = userPlayer.player_id;
				leveledPlayerData.level = userPlayer.level;
				m_getPlayerIndexList.Add( leveledPlayerData );
			}
		}
		
		// Production needs the full screen, so the grand menu is hidden after the step starts.
		StepChange( eDraftState.DRAFT_Production, true );
		GrandMenuManager.Instance.SetAllActive (false);
	}

	/// <summary>
	/// ヒットチェック
	/// </summary>
	private void HitCheck()
	{
		// The outer test fails only when a slide is running and an arrow press is pending.
		// CheckTapDown runs on every other frame, but the inner guard stops swipe handling while
		// either flag is busy.
		if( m_isMoveFinish == true || m_isArrowButtonPush == false ){
			m_draftPreparationGroup.CheckTapDown();
			if( m_isMoveFinish == false || m_isArrowButtonPush == true ){
				return;
			}

			int moveDir = 0;
			// CheckTapUp moves the cursor through the ref argument and reports the swipe
			// direction; a true result starts the slide toward it.
			if( m_draftPreparationGroup.CheckTapUp( ref m_modelCursolIndex , ref moveDir ) ){
				StartCoroutine(ModelCreateAndMove( moveDir ));
			}
		}
	}

	/// <summary>
	/// Lefts the arrow button click.
	/// </summary>
	public void OnClickLeftArrowButton()
	{
		// Refused while a slide runs or a press is pending. The flag is set before the group moves
		// the cursor by ref, and it is cleared again if the group refuses the move, for example at
		// the end of the list.
		if( m_isMoveFinish == false || m_isArrowButtonPush == true ) return;
		m_isArrowButtonPush = true;
		bool isArrowPush = m_draftPreparationGroup.LeftButtonClick( ref m_modelCursolIndex );
		if( isArrowPush  ){
			StartCoroutine(ModelCreateAndMove(-1));
		}
		else
		{
			m_isArrowButtonPush = false;
		}
	}

	/// <summary>
	/// Rights the arrow button click.
	/// </summary>
	public void OnClickRightArrowButton()
	{
		// Mirror of the left arrow with direction +1.
		if( m_isMoveFinish == false || m_isArrowButtonPush == true ) return;
		m_isArrowButtonPush = true;
		bool isArrowPush = m_draftPreparationGroup.RightButtonClick( ref m_modelCursolIndex );
		if( isArrowPush ){
			StartCoroutine(ModelCreateAndMove(1));
		}
		else
		{
			m_isArrowButtonPush = false;
		}
	}

	/// <summary>
	/// モデル生成と移動
	/// </summary>
	/// <returns>The create and move.</returns>
	/// <param name="in_moveDir">In move dir.</param>
	private IEnumerator ModelCreateAndMove( int in_moveDir )
	{
		// Drops the request while a counted slide has not finished.
		if( m_isAimationEnd!=0 && !m_isMoveFinish ) yield break;
		//演出中止めるフラグ
		m_isMoveFinish = false;

		//スライド中フラグ
		m_isAimationEnd ++;

		// Picks the empty slot for the new model. When both slots are empty, 2 wins but the next
		// check exits; when both are full, the value stays 0 and the warning branch ends the
		// request.
		int drawTypes = 0;
		if( m_playerModel == null )		drawTypes = 1;//今の位置
		if( m_nextPlayerModel == null )	drawTypes = 2;//移動先の位置

		//データがなかったら処理スキップ
		if( m_playerModel == null && m_nextPlayerModel == null ) {
			m_isMoveFinish = true;
			m_isArrowButtonPush = false;
			m_isAimationEnd = 0;
			yield break;
		}

		// Player for the new cursor position; the left and right handlers move the cursor before
		// calling this.
		DataBase.PlayerData player = DataBase.Players.Get( m_draftViewPlayersList[m_modelCursolIndex.Index] );
		if( drawTypes != 0 )
		{
			// drawTypes - 1 maps to CreatePlayer's model type, 0 for m_playerModel and 1 for
			// m_nextPlayerModel, and the coroutine waits until that slot is filled.
			yield return StartCoroutine(CreatePlayer(m_draftViewPlayersList[m_modelCursolIndex.Index],player.uniform_number, player.original_team_id, drawTypes-1, in_moveDir));
		}
		else
		{
			m_isMoveFinish = true;
			m_isArrowButtonPush = false;
			Debug.LogWarning("Not Data Miss!!");
			yield break;
		}
		m_draftPreparationGroup.SetPlayerData(player);

		// Local x values: off-screen left start or exit, off-screen right start or exit, and the
		// centre where the shown model rests.
		float moveLeft		= 1240.0f;
		float moveRight		= -1355.0f;
		float moveCenter    = -300.0f;

		if( m_playerModel != null && m_nextPlayerModel != null )
		{
			TweenPosition twPosPlayerModel	= m_playerModel.GetComponent<TweenPosition>();
			TweenPosition twPosNextPlayerModel= m_nextPlayerModel.GetComponent<TweenPosition>();
			if( twPosPlayerModel == null ) twPosPlayerModel = m_playerModel.AddComponent<TweenPosition>();
			if( twPosNextPlayerModel == null ) twPosNextPlayerModel = m_nextPlayerModel.AddComponent<TweenPosition>();

			twPosPlayerModel.duration = twPosNextPlayerModel.duration  = 0.5f;

			twPosPlayerModel.worldSpace = twPosNextPlayerModel.worldSpace = false;

			Vector3 from 		= new Vector3( 0.0f,0.0f,0.0f );
			Vector3 to 			= new Vector3( 0.0f,0.0f,0.0f );
			Vector3 nextFrom 	= new Vector3( 0.0f,0.0f,0.0f );
			Vector3 nextTo 		= new Vector3( 0.0f,0.0f,0.0f ); 

			// The new model is in m_playerModel. It slides from the side to the centre while the
			// old next model leaves to the other side. Example: direction +1 enters from x 1240
			// and the old one exits to -1355. Finishing the outgoing tween calls ModelMoveEnd,
			// which destroys that model and unlocks input.
			if( drawTypes == 1 )
			{
				from = m_playerModel.transform.localPosition;
				from.x = in_moveDir < 0? moveRight : moveLeft;
				to = m_playerModel.transform.localPosition;
				to.x = moveCenter;
				nextFrom = m_nextPlayerModel.transform.localPosition;
				nextTo = m_nextPlayerModel.transform.localPosition;
				nextTo.x = in_moveDir > 0? moveRight : moveLeft;

				// The true argument registers the callback as one-shot, so it is removed after it
				// fires once.
				EventDelegate.Add(twPosPlayerModel.onFinished, () => {
					Destroy(twPosPlayerModel);
				}, true); 
				
				EventDelegate.Add(twPosNextPlayerModel.onFinished, () => {
					ModelMoveEnd(m_nextPlayerModel);
				}, true); 
			}
			else if( drawTypes == 2 )
			{
				from = m_playerModel.transform.localPosition;
				to = m_playerModel.transform.localPosition;
				to.x = in_moveDir > 0? moveRight : moveLeft;
				nextFrom = m_nextPlayerModel.transform.localPosition;
				nextFrom.x = in_moveDir < 0? moveRight : moveLeft;
				nextTo = m_nextPlayerModel.transform.localPosition;
				nextTo.x = moveCenter;

				EventDelegate.Add(twPosPlayerModel.onFinished, () => {
					ModelMoveEnd(m_playerModel);
				}, true); 
				
				EventDelegate.Add(twPosNextPlayerModel.onFinished, () => {
					Destroy(twPosNextPlayerModel);
				}, true); 
			}
			
			twPosPlayerModel.from = from;
			twPosPlayerModel.to = to;
			twPosNextPlayerModel.from = nextFrom;
			twPosNextPlayerModel.to = nextTo;
			
			twPosPlayerModel.PlayForward();
			twPosNextPlayerModel.PlayForward();
		}
	}

	/// <summary>
	/// モデル移動終了時の処理
	/// </summary>
	/// <param name="in_destroyObject">In destroy object.</param>
	void ModelMoveEnd( GameObject in_destroyObject )
	{
		// Clears all three gate flags so arrows, taps, play and back are accepted again, then
		// removes the model that slid away.
		m_isMoveFinish = true;
		m_isArrowButtonPush = false;
		m_isAimationEnd = 0;
		DestroyObject( in_destroyObject );
	}

	
	/// <summary>
	/// 第1と前回で取得するデータが異るので共通はここまで
	/// </summary>
	/// <returns>常に<c>true</c>.</returns>
	/// <param name="in_msg">In message.</param>
	public bool CallbackMessageDraftGet( Network.Message in_msg )
	{
		// Adds as many banner copies as the highest position_id needs: (max position_id - 1) /
		// banners.Length, rounded down. Example: banners.Length 4 and max position_id 10 give 2
		// clones and 12 slots. The count slots are then joined in banner order, the drafts are
		// sorted and the labels refreshed. Points, user data, fade-in and the back handler are
		// applied even when Drafts is null.
		if( in_msg != null )
		{
			var msg = in_msg as Network.MessageDraftGet;
			if( in_msg != null )
			{
				if( msg.Drafts != null )
				{
					int bannerCount = (msg.Drafts.Select( data => data.position_id ).Max( ) - 1) / banners.Length;
					// The scene banner is entry 0 and provides the first block of count slots.
					bannersList.Add(banners);
					DraftCountAcessArray = banners.Counts;
					for ( int i = 0 ; i < bannerCount ; i++ ) 
					{
						// Clones sit under the same parent with a reset transform; each clone's
						// Counts are appended, so slot order follows banner order.
						var banner = Instantiate( banners.gameObject ) as GameObject;
						banner.transform.parent = banners.transform.parent;
						banner.transform.localPosition = Vector3.zero;
						banner.transform.localScale = Vector3.one;
						banner.transform.localRotation = Quaternion.identity;
						bannersList.Add( banner.GetComponent<DraftBanners>() );
						DraftCountAcessArray = DraftCountAcessArray.Concat( banner.GetComponent<DraftBanners>().Counts ).ToArray();
					}
					
					m_draftDataList.Clear( );
					m_draftDataList.AddRange( msg.Drafts.ToArray( ) );
					m_draftDataList.Sort( ( in_a , in_b ) =>
					{
						return in_a.position_id - in_b.position_id;
					} );
					
					if( msg.UserItemStacks != null )
					{
						// Appended, not cleared; this handler is the first place the item list is
						// filled.
						m_draftUseItemList.AddRange( msg.UserItemStacks.ToArray( ) );
					}
					
					Debug.Log( "<color=lime>Read End : CallbackMessageDraftGet</color>" );
					// Default argument, so this only updates the banner count labels.
					CalcTeamPoint();
				}

				GrandMenuManager.Instance.UpdateCtPoint( msg.IapPoint );
				GameStateManager.Instance.User.UpdateData( msg.User);
				GrandMenuManager.Instance.SetCostPointInfo();
				GrandMenuManager.Instance.TopTitleText = DataBase.TextResources.Change("DRAFT_TITLE_TOP");
				StartCoroutine( SetupMainMenu() );
			}

		}
		FadeManager.Instance.FadeIn(0.5f,null,false,true);
		// Back from the grand menu is tagged as the hardware-back path before it runs the shared
		// back logic.
		GrandMenuManager.Instance.BackCallback = ()=>
		{
			m_isAndroidBackKey = true;
			BackDraftStep();
		};

		return true;
	}

	IEnumerator SetupMainMenu()
	{
		// Waits for the menu buttons before accepting menu clicks through m_isReadEnd.
		yield return StartCoroutine(m_draftMainMenuGroup.SetupMainMenuButton(m_draftDataList, bannersList));

		m_isReadEnd = true;

		// A preset initDraftId opens that draft's preparation directly. The id is reset to 0 so it
		// applies once; the stored index is position + 1 to keep the 1-based rule.
		if(GameStateManager.Instance.initDraftId > 0)
		{
			var target = m_draftDataList.Select ((data,index) => new { index, data }).FirstOrDefault(n => n.data.draft_group_id == GameStateManager.Instance.initDraftId);
			GameStateManager.Instance.initDraftId = 0;
			if( target != null && target.data.players != null )
			{
				m_playDraftIndex = target.index + 1;
				m_draftViewPlayersList.AddRange(m_draftDataList [m_playDraftIndex - 1].players);

				m_draftPreparationGroup.Init( );
				m_modelCursolIndex.SetCursol( 0, 0, m_draftViewPlayersList.Count, false );
				SetupDraftNewsButton();
				
				StepChange( eDraftState.DRAFT_Preparation, true );
			}
		}
	}
	
	/// <summary>
	/// 第2以降で取得するデータの処理
	/// </summary>
	/// <returns><c>true</c>, if message draft play was callbacked, <c>false</c> otherwise.</returns>
	/// <param name="in_msg">In message.</param>
	public bool CallbackMessageDraftPlay( Network.Message in_msg )
	{
		if( in_msg != null )
		{
			Network.MessageDraftPlay msg = in_msg as Network.MessageDraftPlay;
			if( msg != null )
			{
				// Rebuilds the results and their "new" flags from the play response.
				m_getPlayerIndexList.Clear();
				m_getNewPlayerFlagList.Clear();

				for( int s=0; s<msg.LeveledPlayers.Count; s++){
					m_getPlayerIndexList.Add( msg.LeveledPlayers[s] );

					DataBase.PlayerData targetData = DataBase.Players.Get (m_getPlayerIndexList[s].player_id);
					bool isNewPlayer = true;
					foreach(Network.UserPlayerData data in GameStateManager.Instance.UserPlayers.Value ){
						//いたら
						DataBase.PlayerData checkPlayer = DataBase.Players.Get (data.player_id);
						if(targetData.same_player_id == checkPlayer.same_player_id &&
						    targetData.rarity_id == checkPlayer.rarity_id)
						{
							isNewPlayer = false;
							break;
						}
					}

					m_getNewPlayerFlagList.Add( isNewPlayer );
				}
				// Replaces the owned player list in place with the server's list after the play.
				GameStateManager.Instance.UserPlayers.Value.Clear();
				GameStateManager.Instance.UserPlayers.Value.AddRange( msg.UserPlayers.ToArray() );
				//購入種別がチャージポイントならポイント情報を更新
				if( m_draftDataList[m_playDraftIndex-1].payment_type == 1 )
				{
					GrandMenuManager.Instance.UpdateCtPoint( msg.IapPoint );
				}
				GameStateManager.Instance.User.UpdateData( msg.User );
				GrandMenuManager.Instance.SetCostPointInfo();
				
				// The refreshed drafts are sorted again, and m_playDraftIndex is kept, so it
				// points at whatever draft now sits at that sorted position.
				m_draftDataList.Clear();
				m_draftDataList.AddRange( msg.Drafts.ToArray() );
				m_draftDataList.Sort( ( in_a , in_b ) =>
				{
					return in_a.position_id - in_b.position_id;
				} );
				
				m_draftViewPlayersList.Clear();
				m_draftViewPlayersList.AddRange( m_draftDataList[m_playDraftIndex-1].players );
				
				m_draftUseItemList.Clear();
				if( msg.UserItemStacks != null )
				{
					m_draftUseItemList.AddRange( msg.UserItemStacks.ToArray() );
				}

				//ドロップアイテム(エントリーチケット)
				m_getItemIndexList.Clear();
				// Any bonus sets isItemDropWindow, which makes the result step open the bonus
				// dialog first.
				if( msg.Add_bonuses != null && 0 < msg.Add_bonuses.Count )
				{
					for( int s=0; s<msg.Add_bonuses.Count; s++){
						m_getItemIndexList.Add( msg.Add_bonuses[s] );
					}
					isItemDropWindow = true;
				}

				Debug.Log("<color=lime>CTPoint = "+ msg.IapPoint+ "</color>");
				m_getPlayerPattern = (eDraftResultState)msg.DraftResult;
				CalcTeamPoint();
				

				// Rebuilds the menu buttons without waiting for them, then starts the production.
				StartCoroutine(m_draftMainMenuGroup.SetupMainMenuButton(m_draftDataList, bannersList));
				
				StepChange( eDraftState.DRAFT_Production, true );
			}
		}
		
		return true;
	}

	public bool CallbackMessageDraftPlayError( Network.Message in_msg , Network.ErrorType in_errorType , Network.StatusCode in_statusCode )
	{
		// Returns true for the two codes it handles with its own dialog, a price change and points
		// that are too low, and false for every other status.
		switch(in_statusCode)
		{
		case Network.StatusCode.INVALID_DRAFT_GROUP:
			break;
		case Network.StatusCode.INVALID_REQUEST_PRICE:
			DialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE , DialogParam.WINDOW_ANIM.ALL , 
			                             DataBase.TextResources.Change("DRAFT_ERROR_PRICECHANGE_SUBJECT"), 
			                             DataBase.TextResources.Change("DRAFT_ERROR_PRICECHANGE_MESSAGE"), () =>
			                             {
				DialogManager.Instance.Exit();
			} );
			return true;
		case Network.StatusCode.UNKOWN_PAYMENT_TYPE:
			break;
		case Network.StatusCode.NOT_ENOUGH_POINT:
		{
			NotEnoughPoint();
			return true;
		}
		case Network.StatusCode.INVALID_REQUEST_PLAY_CNT:
			break;
		}
		
		return false;
	}

	private void NotEnoughPoint()
	{
		// One dialog per payment type: 1 offers the shop (switching scene) or cancel, 2 and 3 show
		// a single OK. Other types show nothing. This needs a selected draft, meaning
		// m_playDraftIndex above 0.
		switch(m_draftDataList[m_playDraftIndex-1].payment_type)
		{
		case 1:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.TWO ,
					DataBase.TextResources.Change("DRAFT_ERROR_MESSAGE_NONE_CT_POINT") ,
					()=> 
					{
						//ショップに移動
						SimpleDialogManager.Instance.Exit();
						GameStateManager.Instance.GotoScene( GameScene.Shop , false );
					},
					()=>
					{
						SimpleDialogManager.Instance.Exit();
					} 
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT , 	DataBase.TextResources.Change("COMMON_BUTTON_BUY") );
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.LEFT , 		DataBase.TextResources.Change("COMMON_BUTTON_CANCEL") );
			break;
		case 2:
			SimpleDialogManager.Instance.PopUp
				(
					DialogParam.BUTTON_NUM.ONE ,
					DataBase.TextResources.Change("DRAFT_ERROR_MESSAGE_NONE_TEAM_POINT") ,
					()=>SimpleDialogManager.Instance.Exit() , null
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT , DataBase.TextResources.Change("COMMON_BUTTON_OK") );
			break;
		case 3:
			SimpleDialogManager.Instance.PopUp
				(
						DialogParam.BUTTON_NUM.ONE ,
						DataBase.TextResources.Change("DRAFT_ERROR_MESSAGE_NONE_TICKET") ,
						()=>SimpleDialogManager.Instance.Exit() , null
				);
			SimpleDialogManager.Instance.ChangeButtonText( DialogParam.BUTTON_TYPE.RIGHT , DataBase.TextResources.Change("COMMON_BUTTON_OK") );
			break;
		}
	}

	/// <summary>
	/// Raises the click main menu group button.
	/// </summary>
	public void OnClickMainMenuGroupButton()
	{
		if(!m_isReadEnd)	return;
		
		m_draftViewPlayersList.Clear();
		// The group fills the view list and sets the 1-based index by ref; 0 means no draft was
		// chosen, and the screen stays on the menu.
		m_draftMainMenuGroup.ClickMainMenuGroupButton(m_draftDataList, ref m_playDraftIndex, m_draftViewPlayersList);

		if( m_playDraftIndex == 0 ) {
			return;
		}

		m_draftPreparationGroup.Init();
		// The cursor restarts at the first player and covers the whole view list.
		m_modelCursolIndex.SetCursol(0,0, m_draftViewPlayersList.Count, false );
		SetupDraftNewsButton();
		
		StepChange( eDraftState.DRAFT_Preparation, true );
	}

	private void SetupDraftNewsButton()
	{
		draft_news_url = "xxx";
		
		// Looks up a game constant named after the draft's name_key plus "_URL". The news button
		// shows only when that constant exists and its value is not "0"; otherwise the initial
		// value stays but the button is hidden.
		DataBase.GameConstantData constant = DataBase.GameConstants.Get(m_draftDataList[m_playDraftIndex-1].name_key+"_URL");
		if(constant != null)
		{
			draft_news_url = constant.stringValue;
		}
		
		WebViewButton.gameObject.SetActive(constant != null && draft_news_url != "0");
		Debug.Log("draft_news_url:"+draft_news_url);
	}

	private int GetUseDraftPoint( int in_useItemId )
	{
		// ガチャチケットがもらえるので使用する場合には、アイテムIDが指定されて入る
		switch( m_draftDataList[m_playDraftIndex-1].payment_type )
		{
		case 1:
			return GameStateManager.Instance.IapPoint;
		case 2:
			return GameStateManager.Instance.User.Value.team_point;
		case 3:
			if( in_useItemId != 0 )
			{
				for( int i=0; i<m_draftUseItemList.Count; i++ )
				{
					Debug.Log( "<color=lime>"+m_draftUseItemList[i].cnt+"</color>" );
					if( in_useItemId == m_draftUseItemList[i].item_id )
					{
						Debug.Log( "<color=lime>"+m_draftUseItemList[i].cnt+"</color>" );
						return m_draftUseItemList[i].cnt;
					}
				}
			}
			break;
		}
		return 0;
	}

	private void DraftPlay()
	{
		m_isAndroidBackKey = false;
		// The button name must contain an underscore followed by an integer, or the index or the
		// parse throws. Types 0, 1 and 99 allow a play; any other type passes the balance check
		// and then sends nothing.
		string name = m_draftButtonName;
		var names = name.Split('_');
		int type = int.Parse(names[1]);
		bool isPlay = false;

		if( type == 0 ){
			isPlay = true;
		} else if(type == 1){
			isPlay = true;
		}
		
		if( type == 99 ){
			isPlay = true;
		}
		
		// With no draft selected, the only action is replaying the tutorial result if that path
		// has run.
		if( m_playDraftIndex <= 0 )
		{
			if(m_isTutorialCheck)
			{
				OnTutorialCheck();
			}
			return;
		}
		m_isTutorialCheck = false;

		//ポイント確認
		int useDraftPoint = GetUseDraftPoint
			( m_draftDataList[m_playDraftIndex-1].payment_type == 3? m_draftDataList[m_playDraftIndex-1].payment_item_id : 0 );
		int checkPrice = m_draftDataList[m_playDraftIndex-1].price;
		// The balance check is skipped when campaign_status is 2. Example: price 300 with a
		// balance of 250 shows the not-enough dialog and sends nothing.
		if(useDraftPoint < checkPrice && m_draftDataList[m_playDraftIndex-1].campaign_status != 2 )
		{
			NotEnoughPoint();
			isPlay = false;
			return;
		}
		
		if(isPlay){//ガチャ

			// A detail panel left open from an earlier result is reset and hidden before the new
			// play.
			if( PlayerDetailsObj != null && PlayerDetailsObj.activeSelf )
			{
				PlayerDetailsObj.GetComponent<PlayerDetail>().Reset();
				PlayerDetailsObj.SetActive( false );
			}
			
			// デバッグ確実にカウント行うため
			SaveDataManager.Data.draftCount++;
			SaveDataManager.Instance.Save();
			
			m_getPlayerIndexList.Clear();
			Network.MessageDraftPlay msg = new Network.MessageDraftPlay
				( CallbackMessageDraftPlay , CallbackMessageDraftPlayError );
			msg.DraftGroupId = m_draftDataList[m_playDraftIndex-1].draft_group_id;
			msg.PaymentType = m_draftDataList[m_playDraftIndex-1].payment_type;
			if( m_draftDataList[m_playDraftIndex-1].payment_type == 3 ){
				msg.UseItemId = m_draftDataList[m_playDraftIndex-1].payment_item_id;
			}
			else
			{
				msg.UseItemId = 0;
			}
			
			// Type 1 on a team-point draft plays as many times as the points allow, up to 10.
			// Example: price 100 with 14 available sends PlayCnt 10 and Price 1000; the call also
			// refreshes the banner labels.
			if( m_draftDataList[m_playDraftIndex-1].payment_type == 2 && type == 1 )//1回目のプレイがテームポイントガチャの時
			{
				int teamPoint = CalcTeamPoint(m_draftDataList[m_playDraftIndex-1].draft_group_id);
				teamPoint = teamPoint <= 10 ? teamPoint : 10;
				
				msg.PlayCnt = teamPoint;
				msg.Price = m_draftDataList[m_playDraftIndex-1].price * teamPoint;
			}
			else
			{
				msg.PlayCnt = 1;
				msg.Price = m_draftDataList[m_playDraftIndex-1].price;
			}
			
			msg.Send();
		}
	}

	/// <summary>
	/// Raises the click draft play event.
	/// </summary>
	public void OnClickDraftPlay()
	{
		// Plays are blocked during a model slide. UIButton.current is the button raising this
		// click, and its name carries the play type for DraftPlay.
		if( m_isMoveFinish == false || m_isArrowButtonPush == true ) return;
		m_draftButtonName = UIButton.current.name;
		if(m_draftResultList != null)
		{
			m_draftResultList.Reset( false );
			m_draftResultList.Active = false;
		}
		
		DraftPlay();
	}

	public void OnClickFund()
	{
		CTWebView.Instance.LoadUrl( Network.NetworkDefine.UrlFms );
		CTWebView.Instance.Show();
	}

	/// <summary>
	/// Raises the click history event.
	/// </summary>
	public void OnClickHistory()
	{
		if(!m_isReadEnd) return;

		StepChange( eDraftState.DRAFT_History );
	}

	public void OnResultTap()
	{
		// Acts only on a result step. In multi-result it acts only while the list is shown,
		// because the list is hidden while a player detail is open.
		if(!( m_eDraftState == eDraftState.DRAFT_Result ||
		     m_eDraftState == eDraftState.DRAFT_Multy_Result )) return;//前回だけに対応
		if(( m_eDraftState == eDraftState.DRAFT_Multy_Result &&
		     !m_draftResultList.Active )) return;
		
		Debug.Log( "<color=cyan>OnResultTap!!!</color>" );

		// Bonus items are shown first. The dialog's OK clears isItemDropWindow, so the next tap
		// leaves the result.
		if(isItemDropWindow)
		{
			List<BonusItemData> list = new List<BonusItemData>();
			for( int s=0; s<m_getItemIndexList.Count; s++)
			{
				BonusItemData data = new BonusItemData(m_getItemIndexList[s].item_id, m_getItemIndexList[s].player_id, m_getItemIndexList[s].cnt);
				list.Add(data);
			}
			mDraftBonusDialog.gameObject.SetActive(true);
			mDraftBonusDialog.Initial( list, 
			                          DataBase.TextResources.Change("DRAFT_BONUS_TITLE"), 
			                          DataBase.TextResources.Change("DRAFT_BONUS_MESSAGE"),
			                          ()=>OnClickItemDropWindow());
			mDraftBonusDialog.PlayForwardScale();

			return;
		}
		
		// Leaves the result behind a fade, with the cursor reset to the first player, and returns
		// to the same draft's preparation.
		FadeManager.Instance.FadeOut(0.35f, ()=>{
			m_modelCursolIndex.Index = 0;
			StepChange( eDraftState.DRAFT_Preparation, true );
			FadeManager.Instance.FadeIn(0.35f,null,false,true);
		},false,true);
	}

	/// <summary>
	/// Steps the change.
	/// </summary>
	/// <param name="in_eDraftStep">In e draft step.</param>
	/// <param name="in_isInit">If set to <c>true</c> in_is init.</param>
	private void StepChange( eDraftState in_eDraftStep , bool in_isInit = true )
	{
		// The step and title are always set. Passing false stops here, so the groups and models
		// are not updated.
		m_eDraftState = in_eDraftStep;
		GrandMenuManager.Instance.TopTitleText = DataBase.TextResources.Change("DRAFT_TITLE_TOP");
		if(!in_isInit) return;
		
		DestroyObject( m_playerModel );
		DestroyObject( m_nextPlayerModel );
		
		m_draftMainMenuGroup.StepChange( in_eDraftStep , m_draftDataList );
		// Price 0 is passed when no draft is selected, which avoids indexing with -1.
		m_draftPreparationGroup.StepChange( 
		                                   in_eDraftStep , m_playDraftIndex, 
		                                   m_playDraftIndex != 0? m_draftDataList[m_playDraftIndex-1].price : 0,
		                                   m_draftDataList, m_draftUseItemList
		                                   , m_modelCursolIndex );
		m_draftProductionGroup.StepChange( in_eDraftStep );
		m_draftResultGroup.StepChange( in_eDraftStep );
		
		DataBase.PlayerData player = null;
		switch( in_eDraftStep )
		{
		case eDraftState.DRAFT_MainMenu:
			HistoryGroupObj.gameObject.SetActive( false );
			break;
		case eDraftState.DRAFT_Preparation:
			// CreatePlayer clears the loading indicator once the model is placed. Model type 0 and
			// direction 0 keep the model at its default preparation spot.
			LoadingManager.Instance.ShortLoadingDraw( true );
			player = DataBase.Players.Get( m_draftViewPlayersList[m_modelCursolIndex.Index] );
			StartCoroutine(CreatePlayer(m_draftViewPlayersList[m_modelCursolIndex.Index], player.uniform_number, player.original_team_id, 0, 0));
			m_draftPreparationGroup.ChangeText( m_draftDataList, m_playDraftIndex );
			HistoryGroupObj.gameObject.SetActive( false );
			m_draftPreparationGroup.SetPlayerData(player);
			break;
		case eDraftState.DRAFT_Production:
			// Resets the slide gates, which could still be set from preparation, and builds the
			// player data array the production group animates.
			m_isMoveFinish = true;
			m_isArrowButtonPush = false;
			m_isAimationEnd = 0;
			HistoryGroupObj.gameObject.SetActive( false );
			DataBase.PlayerData[] playerDataArray = new DataBase.PlayerData[m_getPlayerIndexList.Count];
			for( int s=0; s<m_getPlayerIndexList.Count; s++ )
			{
				playerDataArray[s] = DataBase.Players.Get( m_getPlayerIndexList[s].player_id );
			}
			
			// 演出用
			m_draftPreparationGroup.PreparationCameraOff();
			StartCoroutine(m_draftProductionGroup.Initial( this, playerDataArray, IsChargePointDraftType() ));
			break;
		case eDraftState.DRAFT_Result:
			SoundManager.instance.PlayBgm( 1,true );
			// A single player shows the detail panel directly; one-shot OnResultTap is bound to
			// the result group's click.
			if( m_getPlayerIndexList.Count == 1 )
			{
				EventDelegate.Add( m_draftResultGroup.EventOnClick, OnResultTap , true );
				player = DataBase.Players.Get( m_getPlayerIndexList[0].player_id );
				HistoryGroupObj.gameObject.SetActive( false );
				PlayerDetail detail = null;
				if( PlayerDetailsObj == null )
				{
					PlayerDetailsObj = Instantiate( PlayerDetailsPrefab ) as GameObject;
					PlayerDetailsObj.transform.parent = m_draftResultGroup.gameObject.transform;
					PlayerDetailsObj.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f);
					detail = PlayerDetailsObj.GetComponent<PlayerDetail>();
				}
				if( PlayerDetailsObj != null )
				{
					PlayerDetailsObj.SetActive( true );
					if(detail == null )	detail = PlayerDetailsObj.GetComponent<PlayerDetail>();
					detail.NewIconActive = m_getNewPlayerFlagList[0];
					
					//スライドアニメ入れる
					if( TwPlayerDetailPos == null )
					{
						// Built once: the panel slides in from the panel's view width on x to this
						// object's local y, once, over 0.3 seconds.
						TwPlayerDetailPos = PlayerDetailsObj.AddComponent<TweenPosition>();
						
						TwPlayerDetailPos.from = new Vector3( 0.0f , 190.0f , 0.0f );
						TwPlayerDetailPos.enabled = false;
						TwPlayerDetailPos.from = new Vector3( ResultPanel.GetViewSize().x , 0.0f , 0.0f );
						TwPlayerDetailPos.to = new Vector3( 0.0f , this.transform.localPosition.y , 0.0f );
						TwPlayerDetailPos.duration = 0.3f;
						TwPlayerDetailPos.style = UITweener.Style.Once;
					}
					// When the slide ends, the detail is filled from a copy of the master data
					// with the received level and exp 0.
					EventDelegate.Add( TwPlayerDetailPos.onFinished , ()=> {
						Network.UserPlayerData userPlayerData = new Network.UserPlayerData();
						userPlayerData.CopyFrom( player );
						userPlayerData.level = m_getPlayerIndexList[0].level;
						userPlayerData.exp = 0;
						StartCoroutine( detail.Init( 
						                            (int)ResultPanel.GetViewSize().x,
						                            null, userPlayerData, true, true, 0
						                            ));
					} , true );
					TwPlayerDetailPos.PlayForward();
				}
			}
			else
			{
				m_draftResultList.Active = true;
				// Switched directly, so the groups were last told DRAFT_Result while this screen
				// tracks the multi-result.
				m_eDraftState = eDraftState.DRAFT_Multy_Result;
				
				m_draftResultList.Open(m_draftDataList[m_playDraftIndex-1].name_key, false);
				
				if( m_getPlayerPattern == eDraftResultState.FOR_DELIVERYBOX )
				{
					m_draftResultList.IsDrawPopup = true;
				}

				// With bonuses pending, the dialog opens at once and the list setup and SNS check
				// are skipped.
				if(isItemDropWindow)
				{
					OnResultTap();
					return;
				}


				m_draftResultList.Reset( false );
				// Each list entry opens the detail for its index. The tween is rewound when it
				// already exists so it replays, and the list is hidden while the detail shows.
				m_draftResultList.SetupData( m_getPlayerIndexList.ToArray() , (int index)=>{
					
					player = DataBase.Players.Get( m_getPlayerIndexList[index].player_id );
					HistoryGroupObj.gameObject.SetActive( false );
					PlayerDetail detail = null;
					if( PlayerDetailsObj == null )
					{
						PlayerDetailsObj = Instantiate( PlayerDetailsPrefab ) as GameObject;
						PlayerDetailsObj.transform.parent = m_draftResultGroup.gameObject.transform;
						PlayerDetailsObj.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f);
						detail = PlayerDetailsObj.GetComponent<PlayerDetail>();
					}
					if( PlayerDetailsObj != null )
					{
						PlayerDetailsObj.SetActive( true );
						if(detail == null )	detail = PlayerDetailsObj.GetComponent<PlayerDetail>();
						detail.NewIconActive = m_getNewPlayerFlagList[index];
						
						//スライドアニメ入れる
						if( TwPlayerDetailPos == null )
						{
							TwPlayerDetailPos = PlayerDetailsObj.AddComponent<TweenPosition>();
							
							TwPlayerDetailPos.from = new Vector3( 0.0f , 190.0f , 0.0f );
							TwPlayerDetailPos.enabled = false;
							TwPlayerDetailPos.from = new Vector3( ResultPanel.GetViewSize().x , 0.0f , 0.0f );
							TwPlayerDetailPos.to = new Vector3( 0.0f , this.transform.localPosition.y , 0.0f );
							TwPlayerDetailPos.duration = 0.35f;
							TwPlayerDetailPos.style = UITweener.Style.Once;
						}
						else
						{
							TwPlayerDetailPos.ResetToBeginning();
						}
						TwPlayerDetailPos.PlayForward();
						EventDelegate.Add( TwPlayerDetailPos.onFinished , ()=> {
							m_draftResultGroup._AccentSprite.gameObject.SetActive(false);
							Network.UserPlayerData userPlayerData = new Network.UserPlayerData();
							userPlayerData.CopyFrom( player );
							userPlayerData.level = m_getPlayerIndexList[index].level;
							userPlayerData.exp = 0;
							StartCoroutine( detail.Init( 
							                            (int)ResultPanel.GetViewSize().x,
							                            null, userPlayerData, true, true, 0
							                            ));
						} , true );
					}
					m_draftResultList.Active = false;
				} , OnResultTap );
				for( int s=0; s<m_getNewPlayerFlagList.Count; s++ ){
					Debug.Log("<color=lime> new = "+m_getNewPlayerFlagList[s]+"</color>");
				}
			}

			// The single-player path also opens pending bonuses first and skips the SNS check.
			if(isItemDropWindow)
			{
				OnResultTap();
				return;
			}

			// After the SNS check, a delivery-box result shows its dialog once, passing the list's
			// no-animation handler when there are several players, then clears the pattern.
			m_draftResultGroup.CheckSNS( m_getPlayerIndexList, () => 
			                            {
				//ポップ表示
				if( m_getPlayerPattern == eDraftResultState.FOR_DELIVERYBOX )
				{
					if( 1 < m_getPlayerIndexList.Count )
					{
						Debug.Log("m_draftResultGroup.CallDraftDialog");
						m_draftResultGroup.CallDraftDialog( m_draftResultList.ListNotAnimation );
					}
					else
					{
						m_draftResultGroup.CallDraftDialog( null );
					}
					m_getPlayerPattern = eDraftResultState.NOT_STATE;
				}
			} );
			break;
		case eDraftState.DRAFT_History:
			HistoryGroupObj.gameObject.gameObject.SetActive( true );
			HistoryGroupObj.SetupHistory();
			break;
		}
	}

	public void OnBackStep()
	{
		BackDraftStep();
	}

	/// <summary>
	/// Backs the current step.
	/// </summary>
	public void BackDraftStep()
	{
		// Models are destroyed only when no slide is running, so a running tween never loses its
		// target.
		if( m_isMoveFinish == true && m_isArrowButtonPush == false && m_isAimationEnd == 0 )
		{
			DestroyObject( m_playerModel );
			DestroyObject( m_nextPlayerModel );
		}

		switch( m_eDraftState )
		{
		case eDraftState.DRAFT_MainMenu:
			GameStateManager.Instance.GotoScene( GameScene.Top, true );
			break;
		case eDraftState.DRAFT_Preparation:
			// Preparation returns to the menu only when idle; a back press during a slide is
			// ignored.
			if( m_isMoveFinish == true && m_isArrowButtonPush == false && m_isAimationEnd == 0 )
			{
				StepChange( eDraftState.DRAFT_MainMenu, true );
			}
			break;
		case eDraftState.DRAFT_Production:
			// Hardware back waits for the production group to finish before the result is shown;
			// the on-screen path shows it at once. Both restore the camera aspect for input.
			if( m_isAndroidBackKey ){
				m_draftProductionGroup.OnBackStepFinish(()=>{

					StepChange( eDraftState.DRAFT_Result, true );

				});
			}else{
				StepChange( eDraftState.DRAFT_Result, true );
			}
			//入力出来るようにしておく
			CameraSetAspect( false );

			break;
		case eDraftState.DRAFT_Result:
			// Back closes things in order: the bonus dialog, then the result group's dialog, then
			// a fully built detail panel (when no bonus is pending) with a fade to the menu.
			// Anything else acts like a tap.
			if(mDraftBonusDialog.gameObject.activeSelf )
			{
				OnClickItemDropWindow();
				return;
			}
			if( m_draftResultGroup.IsActive )
			{
				m_draftResultGroup.CallCloseDialog( null );
				return;
			}

			if( PlayerDetailsObj != null && PlayerDetailsObj.activeSelf && PlayerDetailsObj.GetComponent<PlayerDetail>().IsCreateEnd && !isItemDropWindow)
			{
				//戻る
				PlayerDetailsObj.GetComponent<PlayerDetail>().Reset();
				FadeManager.Instance.FadeOut(0.3f, ()=>{
					PlayerDetailsObj.SetActive( false );
					
					StepChange( eDraftState.DRAFT_MainMenu, true );
					FadeManager.Instance.FadeIn(0.3f,null,false,true);
				},false,true);
			}
			else
			{
				OnResultTap();
			}
			break;
		case eDraftState.DRAFT_Multy_Result:

			// Same order as the single result, but closing the detail returns to DRAFT_Result,
			// which rebuilds the list and switches back to multi-result.
			if(mDraftBonusDialog.gameObject.activeSelf )
			{
				OnClickItemDropWindow();
				return;
			}

			if( m_draftResultGroup.IsActive )
			{
				m_draftResultGroup.CallCloseDialog( m_draftResultList.ListNotAnimation );
				return;
			}
			if( PlayerDetailsObj != null && PlayerDetailsObj.activeSelf && PlayerDetailsObj.GetComponent<PlayerDetail>().IsCreateEnd )
			{
				//戻る
				PlayerDetailsObj.GetComponent<PlayerDetail>().Reset();
				FadeManager.Instance.FadeOut(0.3f, ()=>{
					PlayerDetailsObj.SetActive( false );
					StepChange( eDraftState.DRAFT_Result, true );
					FadeManager.Instance.FadeIn(0.3f,null,false,true);
				},false,true);
			}
			else
			{
				OnResultTap();
			}
			break;
		case eDraftState.DRAFT_History:
			// The menu step starts only after the history group finishes closing.
			HistoryGroupObj.Kill(()=>
			                     {
				StepChange(eDraftState.DRAFT_MainMenu,true);
			});
			break;
		}
	}

	private int CampaignTypeCheck(int in_draftType)
	{
		// Price of the draft at a 1-based index.
		return m_draftDataList[in_draftType-1].price;
	}


	private IEnumerator CreatePlayer(int in_playerId, int in_jerseyNumber, int in_uniformNumber, int in_modelType=0, int in_moveDir=0)
	{
		// Callers pass uniform_number as in_jerseyNumber and original_team_id as in_uniformNumber.
		// The model data check is awaited before the model is generated.
		LoadingManager.Instance.ShortLoadingDraw( true );
		

		
		yield return StartCoroutine( CT_ModelManager.Instance.CheckModelData(in_playerId, in_uniformNumber) );
		
		GameObject obj = in_modelType == 0 ? m_playerModel : m_nextPlayerModel;
		obj = CT_ModelManager.Generate( in_playerId, in_uniformNumber, in_jerseyNumber, true );
		// Moves the model and its children onto the "Model" layer.
		TeamUtility.ChangeLayersChildlen(obj, "Model");
		
		switch( m_eDraftState )
		{
		case eDraftState.DRAFT_Preparation:
			
			// Only preparation parents and places the model; in other steps it is left where
			// Generate put it.
			obj.transform.parent = m_draftPreparationGroup.PreparationViewPortObj.transform;
			obj.transform.localPosition = new Vector3(-300.0f,-1450.0f,-160.0f);
			obj.transform.localEulerAngles = new Vector3(0.0f,155.0f,0.0f);
			obj.transform.localScale = new Vector3(900.0f,900.0f,900.0f);			
			break;
		default:
			break;
		}
		
		// The first child carries the animation; a looping idle starts on it.
		Transform ts = obj.transform.GetChild(0);
		
		AnimationControll.ChangeAnim( ts.gameObject , "idle_02" , float.NegativeInfinity , -1 , ANI_PLAY_MODE.PLAY );
		
		
		// A sliding model starts off-centre on the side given by the direction; ModelCreateAndMove
		// then sets the tween's start and end.
		if( in_moveDir != 0 )
		{
			float moveLeft		= 240.0f;
			float moveRight		= -355.0f;
			
			obj.transform.localPosition = new Vector3( 
			                                          in_moveDir < 0? moveRight : moveLeft , 
			                                          obj.transform.localPosition.y ,
			                                          obj.transform.localPosition.z );
		}
		
		
		// Stores the model in the requested slot; a model type other than 0 or 1 stores it
		// nowhere.
		switch( in_modelType )
		{
		case 0:
			m_playerModel		= obj;
			break;
		case 1:
			m_nextPlayerModel	= obj;
			break;
		}
		
		LoadingManager.Instance.DestroyObj();
	}

	private bool IsChargePointDraftType()
	{
		// Returns false during the tutorial, where no draft may be selected, and otherwise true
		// only for charge-point drafts.
		if(! GameStateManager.Instance.IsFinishTutorial){
			return false;
		}

		return m_draftDataList[m_playDraftIndex-1].payment_type == 1;
	}

	/// <summary>
	/// カメラ座標を16:9指定
	/// 演出の表示の関係上
	/// </summary>
	public void CameraSetAspect(bool enable)
	{
		// true fixes the UI camera to the aspect needed by the production; false restores it.
		if(enable)	
		{
			mUICameraAspect.SetAspect();
		}
		else
		{
			mUICameraAspect.Reset();
		}
	}
	
	public void OnClickWebViewButton()
	{
		// The URL is built from the value chosen by SetupDraftNewsButton.
		string url = Network.NetworkDefine.DraftNews_url(draft_news_url);
		CTWebView.Instance.LoadUrl( url );
		CTWebView.Instance.Show();
	}


	/// <summary>
	/// アイテム取得時のポップアップOKを押した時
	/// </summary>
	public void OnClickItemDropWindow()
	{
		// The flag is cleared before the reverse scale, so OnTweenFinished hides the dialog when
		// the reverse play ends.
		isItemDropWindow = false;
		mDraftBonusDialog.PlayReverseScale();
	}

	public void OnTweenFinished()
	{
		// After a forward play the flag is still true and the dialog stays; after OK the flag is
		// false and the dialog is hidden.
		if( !isItemDropWindow )
		{
			mDraftBonusDialog.gameObject.SetActive( false );
		}
	}

}
