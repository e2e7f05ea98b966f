/*
 * Plays the championship-win cutscene and then hands off to the result flow. Initial picks the
 * player ids to spawn and resets the particles and camera. LoadAsset loads the trophy and starts a
 * frame-rate timer, and LayerUpdate holds the start until the measured rate is stable or 10
 * seconds pass. LayerFixedUpdate then runs the state machine: START, START_ACTION, IN_ACTION and
 * FINISH_ACTION for each production sequence, then EXPLAIN_DETAIL and END. Most ProcState methods
 * branch on the inherited mStep counter, and the last one fades out and picks the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProductionChampionsWinLayer : ProductionBaseLayer
{
	/// <summary>
	/// Slot numbers for the ten players after index 0 of mCreatePlayerIds: 1 to 5 are starters and
	/// 6 to 10 are subs. Only STARTING_MEMBER_1 is used here, to choose whose hand holds the
	/// trophy.
	/// </summary>
	private const int STARTING_MEMBER_1 = 1;
	private const int STARTING_MEMBER_2 = 2;
	private const int STARTING_MEMBER_3 = 3;
	private const int STARTING_MEMBER_4 = 4;
	private const int STARTING_MEMBER_5 = 5;
	private const int SUB_MEMBER_1 = 6;
	private const int SUB_MEMBER_2 = 7;
	private const int SUB_MEMBER_3 = 8;
	private const int SUB_MEMBER_4 = 9;
	private const int SUB_MEMBER_5 = 10;

	/// <summary>
	/// Each sequence runs START, START_ACTION, IN_ACTION and FINISH_ACTION. FINISH_ACTION goes back
	/// to START while sequences remain, otherwise on to EXPLAIN_DETAIL and END. NONE does nothing
	/// until LayerUpdate or debug mode sets START.
	/// </summary>
	private const int STATE_NONE = 0;
	private const int STATE_START = 1;
	private const int STATE_START_ACTION = 2;
	private const int STATE_IN_ACTION = 3;
	private const int STATE_FINISH_ACTION = 4;
	private const int STATE_EXPLAIN_DETAIL = 5;
	private const int STATE_END = 6;

	//------------------------------- local member.
	[SerializeField]
	private RENLEZA.Championship.FinalResult.Flow mChampionsFlow = null;
	/// <summary>
	/// Stopped by ResetParticles in Initial and set looping by CallbackParticleStart, which
	/// ProcStateStartAction hands to the production camera.
	/// </summary>
	[SerializeField]
	private ParticleObject[] mParticles = null;

	/// <summary>
	/// Loaded once in LoadAsset and reparented to the first starter's hand in each START_ACTION.
	/// </summary>
	private GameObject mChampionsTrophy = null;

	//------------------------------- member.
	private Util.FTimer mTimer = null;
	/// <summary>
	/// Number of LayerUpdate calls since mTimer last restarted; divided by the elapsed time it
	/// gives the measured frame rate.
	/// </summary>
	private int mFrameCount = 0;
	/// <summary>
	/// Total wait before the cutscene starts; reaching 10 seconds forces the start even if the
	/// frame rate never settles.
	/// </summary>
	private float mOverTime = 0f;
	/// <summary>
	/// Set once the cutscene has been started, after which LayerUpdate only forwards to the base
	/// class.
	/// </summary>
	private bool mIsStateStart = false;

	private Network.MessageChampionshipGetDetail mChampionsipGet = null;

	//------------------------------- Format.
	private readonly string CAMERA_PATH_FORMAT = "ProductionScene/ChampionsWin/Camera/camera_{0}";
	/// <summary>
	/// Both formats are handed to base-class fields in Initial. {0:D2} pads to two digits, so 3
	/// gives monitor_03, while camera_{0} has no padding.
	/// </summary>
	private readonly string SCREEN_TEXTURE_PATH_FORMAT = "ProductionScene/ChampionsWin/Texture/monitor_{0:D2}";

	//------------------------------- method of MonoBehaviour.
	public override void Initial( ProductionScene scene )
	{
		base.Initial( scene );

		// Defaults used when there is no previous championship result. The empty list makes
		// CreatePlayerIdList fall back to the user's first team, and it then takes the origin team
		// from the user instead of this 1.
		int originTeamId = 1;
		List<Network.UserPlayerData> playerIdList = new List<Network.UserPlayerData>();
		Network.ChampionshipPreviousResultData data = Singleton<GameStateManager>.Instance.ChampionshipPreviousResult;
		if( data != null && data.champion_result != null )
		{
			playerIdList = data.champion_result.user_players;
			originTeamId = data.champion_result.original_team_id;
		}
		CreatePlayerIdList( playerIdList, originTeamId );
		// Initial also runs again on a debug replay, so particles are stopped here to restart from
		// a stopped state.
		ResetParticles();

		// EXPLAIN_DETAIL turns the world rotation to -80 and keeps rotating it, so it is reset to
		// identity here and the camera animation is turned back on.
		mProductionScene.GetProductionCamera().SetWorldRotation( Quaternion.identity );
		mProductionScene.GetProductionCamera().SetActiveCameraAnimation( true );

		mLoadCameraPathFormat = CAMERA_PATH_FORMAT;
		mLoadScreenTextureFormat = SCREEN_TEXTURE_PATH_FORMAT;

		// In debug mode the state is set to START at once, so LayerFixedUpdate starts the sequence
		// without waiting for the frame-rate check in LayerUpdate.
		if( mProductionScene.IsDebug )
		{
			// 最初からデバッグ用
			ChangeState( STATE_START );
		}

		// Prepares the result flow, which ProcStateExplainDetail later starts with BeginFlow and
		// polls through IsFinished.
		mChampionsFlow.Initialize();
	}

	public override IEnumerator LoadAsset()
	{
		// Shows the loading overlay during the loads; ProcStateStart removes it when the first
		// sequence begins.
		LoadingManager.Instance.SceneChangeLoadingDraw();

		mChampionsTrophy = ResourceManager.Instance.LoadChampionsTrophy();

		yield return StartCoroutine( base.LoadAsset() );

		// The timer and counters start only after loading ends, so the frame-rate measurement does
		// not include load time.
		mTimer = new Util.FTimer();
		mTimer.Start();
		mIsStateStart = false;
		mFrameCount = 0;

		mOverTime = 0f;
	}

	//------------------------------- method of update.
	public override void LayerFixedUpdate( float time )
	{
		// Runs the handler for the current state on each fixed step. STATE_NONE idles while
		// LayerUpdate waits for a stable frame rate.
		switch( mCurrentState )
		{
		case STATE_NONE:		break;
		case STATE_START:		ProcStateStart( time );			break;
		case STATE_START_ACTION:ProcStateStartAction( time );	break;
		case STATE_IN_ACTION:	ProcStateInAction( time );		break;
		case STATE_FINISH_ACTION:ProcStateFinishAction( time );	break;
		case STATE_EXPLAIN_DETAIL:ProcStateExplainDetail( time );	break;
		case STATE_END:			ProcStateEnd( time );			break;
		}
	}

	public override void LayerUpdate( float time )
	{
		// Space jumps straight to the result flow from any state, even before the start check
		// below, and skips the fade that FINISH_ACTION would play.
		if( Input.GetKeyDown( KeyCode.Space ) )
		{
			ChangeState( STATE_EXPLAIN_DETAIL );
		}
		if( mIsStateStart == false )
		{
			if( mProductionScene.IsFinishLoadingAsset() == false )
			{
				return;
			}

			// Frames are counted in windows of at least 0.2 seconds. For example, 13 frames over
			// 0.25 seconds give 52, which starts the cutscene if it meets
			// CutSceneDefine.GetStableFrame(). Each window restarts the timer and count whether or
			// not the rate passed.
			mFrameCount++;
			if( mTimer != null )
			{
				float elapsed = mTimer.GetElapsedTime();
				if( elapsed >= 0.2f )
				{
					float frame = mFrameCount / elapsed;

					if( frame >= CutSceneDefine.GetStableFrame() )
					{
						ChangeState( STATE_START );
						mIsStateStart = true;
					}

					mTimer.Start();
					mFrameCount = 0;
				}

				// This runs on every counted frame, so a device that never reaches the stable rate
				// still starts after 10 seconds.
				mOverTime += Time.deltaTime;
				if( mOverTime >= 10f )
				{
					ChangeState( STATE_START );
					mIsStateStart = true;
				}
			}
		}else{
			base.LayerUpdate( time );
		}
	}

	public override void LayerLateUpdate( float time )
	{
		base.LayerLateUpdate( time );
	}

	//------------------------------- member.
	private void ProcStateStart( float time )
	{
		// Step 0 does the opening work only for the first sequence (index 0): it removes the
		// loading overlay, fades in over 1 second, stops the BGM and plays the champion jingle.
		// Step 1 moves to START_ACTION on the next fixed step.
		if( mStep == 0 )
		{
			if( mProductionDataIndex == 0 )
			{
				LoadingManager.Instance.DestroyObj();

				Singleton<FadeManager>.Instance.FadeIn( 1f );
				SoundManager.instance.StopBgm();
				SoundManager.instance.PlayJingle( SOUND_LIST.JINGLE.CHAMPION_FINAL_WIN.GetLabel() );
			}
			mStep = 1;
		}else
		if( mStep == 1 )
		{
			ChangeState( STATE_START_ACTION );
		}
	}

	private void ProcStateStartAction( float time )
	{
		// A debug run plays the sequence numbered IsDebugState, so IsDebugState 1 gives index 0.
		if( mProductionScene.IsDebug )
		{
			mProductionDataIndex = mProductionScene.IsDebugState - 1;
		}

		// Resets the motions, puts the trophy in the first starter's hand and sets the players up
		// from this sequence's data. It then gives the camera the particle callback and plays the
		// camera animation named index + 1, which is "1" for index 0.
		ResetMotion();
		AttachTrophy();
		InitialPlayers( mProductionSceneDatas[mProductionDataIndex].ProductionSequenceDatas );
		StartActionPlayers();
		mProductionScene.GetProductionCamera().Initial( CallbackParticleStart );
		mProductionScene.GetProductionCamera().ChangeCameraAnimation( ( mProductionDataIndex + 1 ).ToString() );

		ChangeState( STATE_IN_ACTION );
	}

	private void ProcStateInAction( float time )
	{
		if( mStep == 0 )
		{
			// mTime adds up fixed steps until it reaches the sequence's PlayTime. In debug mode
			// the state never changes here, so the sequence keeps running; base.LayerFixedUpdate
			// is called on every step either way.
			mTime += time;
			if( mTime >= mProductionSceneDatas[mProductionDataIndex].PlayTime )
			{
				if( mProductionScene.IsDebug == false )
				{
					ChangeState( STATE_FINISH_ACTION );
				}
			}
		}

		base.LayerFixedUpdate( time );
	}

	private void ProcStateFinishAction( float time )
	{
		if( mStep == 0 )
		{
			// mProductionSceneDatas holds one entry, so the first finish takes the index from 0 to
			// 1, which equals Count. That leads to the fade-out branch rather than another START.
			mProductionDataIndex++;
			if( mProductionDataIndex >= mProductionSceneDatas.Count )
			{
				// 最終のシーケンスが終了したら、遷移する
				Singleton<FadeManager>.Instance.FadeOut( 1f, delegate()
					{
						ChangeState( STATE_EXPLAIN_DETAIL );
					} );

				// Step 1 keeps the fade from being requested again on every fixed step while it
				// plays; its callback then moves to EXPLAIN_DETAIL.
				mStep = 1;
			}else{
				// シーケンスごとの変化はない
				ChangeState( STATE_START );
			}
		}
	}

	private void ProcStateExplainDetail( float time )
	{
		// 視点移動・画面遷移・UI操作
		switch( mStep )
		{
		// カメラの視点移動
		case 0:
			// Step 0 turns off the camera animation and places the camera at a fixed pose turned
			// -80 around the world. It fades in over 2 seconds and swaps the jingle for looping
			// BGM 3.
			mProductionScene.GetProductionCamera().SetActiveCameraAnimation( false );
			mProductionScene.GetProductionCamera().SetFieldOfViewCamera( 60f );
			mProductionScene.GetProductionCamera().SetPositionCamera( new Vector3( 0.0f, 5.2f, -13.5f ) );
			mProductionScene.GetProductionCamera().SetRotationCamera( Quaternion.Euler( -28.57f, -3.65f, 0.0f ) );
			mProductionScene.GetProductionCamera().SetWorldRotation( Quaternion.Euler( 0.0f, -80.0f, 0.0f ) );

			Singleton<FadeManager>.Instance.FadeIn( 2.0f );

			SoundManager.instance.PlayBgm( 3, true );
			SoundManager.instance.StopJingle();
			mStep = 1;
			break;

		// 画面遷移
		case 1:
			mTime += time;
			// The world turns by -5 times the step each call; for example, a 0.02 step turns it by
			// -0.1. It keeps turning for as long as the flow runs.
			mProductionScene.GetProductionCamera().RotationWorldCamera( -5f * time );

			// mSubStep makes BeginFlow run once, after which each step only polls IsFinished.
			if( mSubStep == 0 )
			{
				mChampionsFlow.BeginFlow();
				mSubStep = 1;
			}else
			if( mSubStep == 1 )
			{
				if( mChampionsFlow.IsFinished )
				{
					mStep = 2;
				}
			}
			break;

		case 2:
			ChangeState( STATE_END );
			break;
		}
	}

	private void ProcStateEnd( float time )
	{
		if( mStep == 0 )
		{
			// Fades out over 1 second, then goes to Top if there is no current championship and to
			// PlayOff otherwise. mStep = 1 keeps the fade from being started again.
			Singleton<FadeManager>.Instance.FadeOut( 1f, delegate ()
			{
				GameStateManager gameManager = Singleton<GameStateManager>.Instance;
				if( gameManager.CurrentChampionship == null )
				{
					gameManager.GotoScene( GameScene.Top );
				}
				else
				{
					gameManager.GotoScene( GameScene.PlayOff );
				}
			} );
			mStep = 1;
		}
	}

	private void CallbackParticleStart()
	{
		// Passed to the production camera in ProcStateStartAction; it sets every particle in
		// mParticles looping.
		for( int i = 0; i < mParticles.Length; i++ )
		{
			mParticles[i].PlayForLoop( true );
		}
	}

	private void ResetParticles()
	{
		for( int i = 0; i < mParticles.Length; i++ )
		{
			mParticles[i].StopForLoop( true, false );
		}
	}

	private void AttachTrophy()
	{
		// Parents the trophy to the first starter's hand and zeroes its local offset and rotation
		// with unit scale, so it sits exactly on the hand's origin.
		mChampionsTrophy.transform.parent = GetBasketPlayer( STARTING_MEMBER_1 ).GetHandObject().transform;
		mChampionsTrophy.transform.localPosition = Vector3.zero;
		mChampionsTrophy.transform.localScale = Vector3.one;
		mChampionsTrophy.transform.localRotation = Quaternion.identity;
	}

	private void CreatePlayerIdList( List<Network.UserPlayerData> playerIdList, int originTeamId )
	{
		Network.UserTeamData data = Singleton<GameStateManager>.Instance.UserTeams.Value[0];

		if( playerIdList.Count != 0 )
		{
			// Slot 0 is filled with -1 so the player ids start at index 1. For example, 10 result
			// players give 11 entries: -1 and then the ids in order.
			mCreatePlayerIds = new int[playerIdList.Count + 1];
			mCreatePlayerIds[0] = -1;
			for( int i = 0; i < playerIdList.Count; i++ )
			{
				mCreatePlayerIds[i + 1] = playerIdList[i].player_id;
			}
			mOriginTeamId = originTeamId;
		}else
		{
			// Fallback when there is no result list: slots 1 to 5 hold the first team's five
			// players, and slots 6 to 10 repeat the same five. The origin team then comes from the
			// user's data.
			mCreatePlayerIds = new int[] {
				-1,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id1 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id2 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id3 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id4 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id5 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id1 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id2 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id3 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id4 ).player_id,
				PlayerDataUtility.GetUserPlayerData( data.user_player_id5 ).player_id,
			};
			mOriginTeamId = Singleton<GameStateManager>.Instance.User.Value.original_team_id;
		}
	}

	//------------------------------- memeber of abstract.
	protected override void CreateSequenceData()
	{
		// Builds a single ProductionSceneData, so Count is 1 and the cutscene plays one sequence.
		// Its dictionary has keys 1 to 10, and the first argument of every CutSceneSequenceData
		// row matches its key.
		mProductionSceneDatas = new List<ProductionSceneData>() {
			// 優勝トロフィー獲得のシーン
			new ProductionSceneData(
				1, 16f, new Dictionary<int, List<CutSceneSequenceData>>(){
					{
						1, new List<CutSceneSequenceData>(){
							// シーン１
							new CutSceneSequenceData( 1, 1, 0x00, 0x01, 1, -1, -2.7f, 0f, 0.01f, 90, 10f, 0f, 0f, 0f, 1, 2, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 1, 1, 0x09, 0x09, 1, 0x00, 0f, 0f, 0f, 90, 2f, 0f, 0f, 0f, 1, 5, 0, 20f, 150f, 10f, 0 ),
							new CutSceneSequenceData( 1, 1, 0x09, 0x09, 1, 0x00, 0f, 0f, 0f, 90, 3f, 0f, 0f, 0f, 1, 5, 0, 20f, 60f, 0f, 0 ),
							new CutSceneSequenceData( 1, 1, 0x09, 0x09, 1, 0x00, 0f, 0f, 0f, 90, 1f, 0f, 0f, 0f, 1, 5, 0, 40f, 90f, 0f, 0 ),
							new CutSceneSequenceData( 1, 1, 0x09, 0x0A, 3, 0x00, 0f, 0f, 0f, 90, 1.5f, 0f, 0f, 0f, 1, 5, 0, -35f, 90f, 0f, 0 ),
							new CutSceneSequenceData( 1, 1, 0x09, 0x0A, 3, 0x00, 0f, 0f, 0f, 90, 10f, 0f, 0f, 0f, 1, 5, 0, -35f, 90f, 0f, 0 ),
						}
					},
					{
						2, new List<CutSceneSequenceData>(){
							// シーン２
							new CutSceneSequenceData( 2, 1, 0x00, 0x01, 1, -1, -2.9f, 0f, -1.31f, 30f, 0f, 0f, 0f, 0f, 1, 2, 6, 0f, 0f, 0f, 2 ),
							new CutSceneSequenceData( 2, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 30f, 6.35f, 0f, 0f, 0f, 1, 5, 0, 20f, 20f, 0f, 0 ),
							new CutSceneSequenceData( 2, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 30f, 5f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 2, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 30f, 10f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
						}
					},
					{
						3, new List<CutSceneSequenceData>(){
							// シーン３
							new CutSceneSequenceData( 3, 1, 0x00, 0x01, 1, -1, -2.91f, 0f, 1.36f, 150f, 0f, 0f, 0f, 0f, 1, 2, 2, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 3, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 150f, 4f, 0f, 0f, 0f, 1, 5, 0, 20f, 200f, 0f, 0 ),
							new CutSceneSequenceData( 3, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 150f, 2.1f, 0f, 0f, 0f, 1, 5, 0, 20f, 140f, 0f, 0 ),
							new CutSceneSequenceData( 3, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 150f, 2f, 0f, 0f, 0f, 1, 5, 0, -30f, 140f, 0f, 0 ),
							new CutSceneSequenceData( 3, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 150f, 10f, 0f, 0f, 0f, 1, 5, 0, -30f, 140f, 0f, 0 )
						}
					},
					{
						4, new List<CutSceneSequenceData>(){
							// シーン４
							new CutSceneSequenceData( 4, 1, 0x00, 0x01, 1, -1, -3.78f, 0f, -0.69f, 60f, 0f, 0f, 0f, 0f, 1, 2, 8, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 4, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 60f, 5f, 0f, 0f, 0f, 1, 5, 0, 10f, 30f, 0f, 0 ),
							new CutSceneSequenceData( 4, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 60f, 1.43f, 0f, 0f, 0f, 1, 5, 0, 15f, 60f, 0f, 0 ),
							new CutSceneSequenceData( 4, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 60f, 0.8f, 0f, 0f, 0f, 1, 4, 0, -30f, 75f, 0f, 0 ),
							new CutSceneSequenceData( 4, 1, 0x09, 0x08, 3, 0x00, 0f, 0f, 0f, 60f, 1f, 0f, 0f, 0f, 1, 4, 0, -30f, 60f, 0f, 0 ),
							new CutSceneSequenceData( 4, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 60f, 0.8f, 0f, 0f, 0f, 1, 4, 0, -30f, 60f, 0f, 0 ),
							new CutSceneSequenceData( 4, 1, 0x09, 0x08, 3, 0x00, 0f, 0f, 0f, 60f, 10f, 0f, 0f, 0f, 1, 4, 0, -30f, 60f, 0f, 0 ),
						}
					},
					{
						5, new List<CutSceneSequenceData>(){
							// シーン５
							new CutSceneSequenceData( 5, 1, 0x00, 0x01, 1, -1, -3.84f, 0f, 1.09f, 120f, 1.2f, 0f, 0f, 0f, 1, 2, 2, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 5, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 120f, 3f, 0f, 0f, 0f, 1, 5, 0, 0f, 200f, 0f, 0 ),
							new CutSceneSequenceData( 5, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 120f, 3.2f, 0f, 0f, 0f, 1, 5, 0, 0f, 120f, 0f, 0 ),
							new CutSceneSequenceData( 5, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 120f, 0.8f, 0f, 0f, 0f, 1, 5, 0, -30f, 110f, 0f, 0 ),
							new CutSceneSequenceData( 5, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 120f, 1f, 0f, 0f, 0f, 1, 5, 0, -30f, 110f, 0f, 0 ),
							new CutSceneSequenceData( 5, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 120f, 0.8f, 0f, 0f, 0f, 1, 5, 0, -30f, 110f, 0f, 0 ),
							new CutSceneSequenceData( 5, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 120f, 2f, 0f, 0f, 0f, 1, 5, 0, -20f, 110f, 0f, 0 ),
						}
					},
					{
						6, new List<CutSceneSequenceData>(){
							// シーン６
							new CutSceneSequenceData( 6, 1, 0x00, 0x01, 1, -1, -3.66f, 0f, -2.5f, 35f, 2f, 0f, 0f, 0f, 1, 2, 2, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 6, 1, 0x01, 0x01, 1, 0x00, 0f, 0f, 0f, 35f, 5f, 0f, 0f, 0f, 1, 5, 0, 10f, -20f, 0f, 0 ),
							new CutSceneSequenceData( 6, 1, 0x01, 0x01, 1, 0x00, 0f, 0f, 0f, 35f, 1.3f, 0f, 0f, 0f, 1, 5, 0, 10f, 20f, 0f, 0 ),
							new CutSceneSequenceData( 6, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 35f, 2f, 0f, 0f, 0f, 1, 5, 0, -30f, 35f, 0f, 0 ),
							new CutSceneSequenceData( 6, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 35f, 10f, 0f, 0f, 0f, 1, 5, 0, -30f, 0f, 0f, 0 ),
						}
					},
					{
						7, new List<CutSceneSequenceData>(){
							// シーン７
							new CutSceneSequenceData(7, 1, 0x00, 0x01, 1, -1, -3.49f, 0f, 2.58f, 150f, 0.8f, 0f, 0f, 0f, 1, 2, 2, 0f, 0f, 0f, 6 ),
							new CutSceneSequenceData( 7, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 150f, 5f, 0f, 0f, 0f, 1, 5, 0, 0f, 180f, 0f, 0 ),
							new CutSceneSequenceData( 7, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 150f, 1.25f, 0f, 0f, 0f, 1, 2, 1, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 7, 1, 0x09, 0x08, 3, 0x00, 0f, 0f, 0f, 150f, 2f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 7, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 150f, 0.8f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 7, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 150f, 10f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
						}
					},
					{
						8, new List<CutSceneSequenceData>(){
							// シーン８
							new CutSceneSequenceData( 8, 1, 0x00, 0x01, 1, -1, -4.78f, 0f, 0.31f, 110f, 0f, 0f, 0f, 0f, 1, 5, 0, 0f, 90f, 0f, 0 ),
							new CutSceneSequenceData( 8, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 110f, 6.45f, 0f, 0f, 0f, 1, 5, 0, 15f, 90f, 0f, 0 ),
							new CutSceneSequenceData( 8, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 110f, 2f, 0f, 0f, 0f, 1, 5, 0, -35f, 90f, 0f, 0 ),
							new CutSceneSequenceData( 8, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 110f, 10f, 0f, 0f, 0f, 1, 5, 0, -35f, 90f, 0f, 0 ),
						}
					},
					{
						9, new List<CutSceneSequenceData>(){
							// シーン９
							new CutSceneSequenceData( 9, 1, 0x00, 0x01, 1, -1, -4.48f, 0f, -1.74f, 40f, 0f, 0f, 0f, 0f, 1, 2, 3, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 9, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 40f, 6.25f, 0f, 0f, 0f, 1, 5, 0, 10f, 45f, 0f, 0 ),
							new CutSceneSequenceData( 9, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 40f, 0.8f, 0f, 0f, 0f, 1, 4, 0, -30f, 75f, 0f, 0 ),
							new CutSceneSequenceData( 9, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 40f, 1f, 0f, 0f, 0f, 1, 4, 0, -30f, 60f, 0f, 0 ),
							new CutSceneSequenceData( 9, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 40f, 0.8f, 0f, 0f, 0f, 1, 4, 0, -30f, 75f, 0f, 0 ),
							new CutSceneSequenceData( 9, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 40f, 10f, 0f, 0f, 0f, 1, 5, 0, -30f, 40f, 0f, 0 ),
						}
					},
					{
						10, new List<CutSceneSequenceData>(){
							// シーン１０
							new CutSceneSequenceData( 10, 1, 0x00, 0x01, 1, -1, -4.85f, 0f, 2.3f, 120f, 0f, 0f, 0f, 0f, 1, 2, 2, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 10, 1, 0x09, 0x06, 3, 0x00, 0f, 0f, 0f, 120f, 6.25f, 0f, 0f, 0f, 1, 2, 1, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 10, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 120f, 0.8f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 10, 1, 0x09, 0x08, 3, 0x00, 0f, 0f, 0f, 120f, 1f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 10, 1, 0x09, 0x03, 3, 0x00, 0f, 0f, 0f, 120f, 0.8f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 10, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 120f, 2f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
							new CutSceneSequenceData( 10, 1, 0x09, 0x07, 3, 0x00, 0f, 0f, 0f, 120f, 10f, 0f, 0f, 0f, 1, 4, 0, 0f, 0f, 0f, 0 ),
						}
					}
				} )
		};
	}
}
