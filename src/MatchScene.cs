/*
 * Plays back a match as a chain of cut scenes, driven by a state machine that FixedUpdate steps
 * once per physics tick. Start waits for the scene load, picks background music by match type,
 * initialises the CutScene and enters STATE_MATCH_SCENE_START. ProcSelectCutSceneType then takes
 * the current entry of GameStateManager.SceneMatchData and routes it to an optional event scene, a
 * normal cut scene, or a clutch-time scene where the player picks dribble, pass or shoot. Each
 * state advances through mStep sub-steps, and ChangeState resets mStep so a new state starts at
 * step 0. After the last entry, a clutch scene or a quarter skip, ProcMatchSceneEnd leaves for the
 * Team or PlayByPlay scene depending on PrevScene.
 */
using UnityEngine;
using System.Collections;

public class MatchScene : MonoBehaviour
{
	/// <summary>
	/// Entry of SceneMatchData being played now; ProcSelectCutSceneType reassigns it, and the skip
	/// handlers and SetSelectedControllTypeId read it.
	/// </summary>
	private MatchData mMatchData;
	/// <summary>
	/// Position in mMatchData.FreeThrowIds of the next free-throw scene; it goes back to 0 whenever
	/// mCurrentMatchDataIndex advances.
	/// </summary>
	private int mCurrentFreeThrowIndex;
	/// <summary>
	/// Index into SceneMatchData of the entry being played; only ProcCutSceneEnd advances it, and
	/// the match ends once it reaches the list count.
	/// </summary>
	private int mCurrentMatchDataIndex;

	private readonly float SKIP_FADE_TIME = 1.0f;
	/// <summary>
	/// State dispatched by FixedUpdate; STATE_NONE makes FixedUpdate, Update and LateUpdate all
	/// return at once.
	/// </summary>
	private STATE mCurrentState;
	private int mStep;
	private float mTime;

	//コントロールカットシーンで使用
	private bool mIsSelectControllButton;
	/// <summary>
	/// 0 until a choice is made for the current entry, then 1 dribble, 2 pass or 3 shoot as set by
	/// the button handlers or the timeout.
	/// </summary>
	private int mSelectControllTypeId;

	//イベントシーンで使用
	private bool mIsFinishEventScene;

	//クラッチタイム時間を進めるかどうかのフラグ
	private bool mIsCountGameTime = true;

	/// <summary>
	/// Receives this scene's per-frame update calls and does the asset loading and pattern playback
	/// that the states poll.
	/// </summary>
	[SerializeField]
	private CutScene mCutScene;
	/// <summary>
	/// Choice layer for clutch scenes; it owns the countdown that Update advances.
	/// </summary>
	[SerializeField]
	private LayerCutSceneController mLayerControllCutScene;

	[SerializeField]
	private GameObject mDebugSceneId;
	[SerializeField]
	private UILabel mDebugSceneIdLabel;

	/// <summary>
	/// Static so repeated skip requests are ignored: AllSkip and QuaterSkip set it, and each scene
	/// load sets it back to false.
	/// </summary>
	[HideInInspector]
	public static bool IsSkip = false;

	//デバッグ用クラッチタイム
	private static bool mIsDebugControllScene = false;
    private GameDecisions.StateTypes.ResultType mRealResult;

	/// <summary>
	/// With isClick false it only reports the flag; with true it flips it by XOR with true and
	/// returns the new value, so false becomes true and true becomes false.
	/// </summary>
	public static bool DebugControllSceneModeOnOff(bool isClick)
	{
		bool onOffBool = true;
		if (isClick == false)
		{
			return mIsDebugControllScene;
		}
		return mIsDebugControllScene = mIsDebugControllScene ^ onOffBool;
	}

	public static bool IsDebugClutchTime()
	{
		return mIsDebugControllScene;
	}

	/// <summary>
	/// In non-debug builds this returns at once and the label is never shown.
	/// </summary>
	public void DebugShowSceneId()
	{
        if (!Debug.isDebugBuild)
        {
            return;
        }
		mDebugSceneId.SetActive(true);
		mDebugSceneIdLabel.text = string.Format("SetPlayId : {0}, Scene : {1}_{2}_{3}", mMatchData.SetPlayId, mMatchData.SceneID, mMatchData.SubSceneID, mMatchData.SceneTypeID);
	}

	/// <summary>
	/// A coroutine so it can yield once per frame until IsFinishSceneLoad is true; the downloader,
	/// music and CutScene are touched only after that.
	/// </summary>
	private IEnumerator Start()
	{
		Singleton<FadeManager>.Instance.FadeOut(0, null, false, true);

		while (Singleton<GameStateManager>.Instance.IsFinishSceneLoad == false)
		{
			yield return true;
		}

		// Asset-bundle downloading stays paused for the whole scene; ProcMatchSceneEnd resumes it.
		Singleton<GameStateManager>.Instance.PauseAssetBundleDownloader();
		LoadingManager.Instance.SceneChangeLoadingDraw();

        // Match types not listed start no new BGM here.
        switch (TeamUtility._MatchType)
        {
            case GameDecisions.StateTypes.MatchType.Championship:
            case GameDecisions.StateTypes.MatchType.TutorialMatch:
				SoundManager.instance.PlayBgm(3, true);
                break;
            case GameDecisions.StateTypes.MatchType.Quest:
            case GameDecisions.StateTypes.MatchType.SpecialMatch:
            case GameDecisions.StateTypes.MatchType.Raid:
				SoundManager.instance.PlayBgm(4, true);
                break;
            case GameDecisions.StateTypes.MatchType.FriendlyMatch:
				SoundManager.instance.PlayBgm(5, true);
                break;
            default:
                break;
        }

		if (Singleton<GameStateManager>.Instance.PrevScene == GameScene.Team)
		{
			SoundManager.instance.SoundFadeIn(SoundManager.SoundVolumeType.TeamOrganization);
		}

		// No back-key handler during setup; cut and event scenes install QuaterSkip once their
		// assets have loaded.
		SetAndroidBackKey(null);
		ChangeState(STATE.STATE_NONE);//強制的にDraw呼ばれるようにしたのでシーンチェンジ実行前に一旦Draw無い状態にする
		
		Time.timeScale = 1.0f;
		this.mIsFinishEventScene = false;
		
		mCutScene.SceneInitial (this, TeamUtility._MatchType, 1, Singleton<GameStateManager>.Instance.User.Value.original_team_id, Singleton<GameStateManager>.Instance.OpponentUser.original_team_id);

		// -1 means no clutch choice yet; at a countdown timeout ProcControllSceneSelect then picks
		// one at random.
		Singleton<GameStateManager>.Instance.SelectedControllCutSceneTypeId = -1;
		
		ChangeState(STATE.STATE_MATCH_SCENE_START);
	}

	/// <summary>
	/// The state handler runs before the CutScene is stepped, so a state change made here takes
	/// effect from the next tick's handler.
	/// </summary>
	private void FixedUpdate()
	{
		if (mCurrentState == STATE.STATE_NONE)
		{
			return;
		}

		float time = Time.fixedDeltaTime;
		switch (mCurrentState)
		{
		case STATE.STATE_MATCH_SCENE_START:
			ProcMatchSceneStart(time);
			break;

		case STATE.STATE_SELECT_CUT_SCENE_TYPE:
			ProcSelectCutSceneType(time);
			break;

		case STATE.STATE_CONTROLL_CUT_SCENE_START:
			ProcControllSceneStart(time);
			break;

		case STATE.STATE_CONTROLL_CUT_SCENE_CONTROLL:
			ProcControllSceneSelect(time);
			break;

		case STATE.STATE_CONTROLL_CUT_SCENE_PLAY:
			ProcControllScenePlay(time);
			break;

		case STATE.STATE_CONTROLL_CUT_SCENE_END:
			ProcControllSceneEnd(time);
			break;

		case STATE.STATE_CUT_SCENE_START:
			ProcCutSceneStart(time);
			break;

		case STATE.STATE_CUT_SCENE_PLAY:
			ProcCutScenePlay(time);
			break;

		case STATE.STATE_CUT_SCENE_END:
			ProcCutSceneEnd(time);
			break;

		case STATE.STATE_EVENT_SCENE_START:
			ProcEventSceneStart(time);
			break;

		case STATE.STATE_EVENT_SCENE_PLAY:
			ProcEventScenePlay(time);
			break;

		case STATE.STATE_EVENT_SCENE_END:
			ProcEventSceneEnd(time);
			break;

		case STATE.STATE_MATCH_SCENE_END:
			ProcMatchSceneEnd(time);
			break;
		}

		mCutScene.SceneFixedUpdate(time);
	}
	
	private void Update()
	{
		if (mCurrentState == STATE.STATE_NONE)
		{
			return;
		}

		// The countdown advances by RealTime.deltaTime rather than the scaled Time.deltaTime, and
		// not at all while timeScale is 0, as when the tutorial waits for its OK button.
		if (Time.timeScale != 0)
		{
			if (mLayerControllCutScene.IsCountingLeftTime())
			{
				mLayerControllCutScene.UpdateLeftTime(RealTime.deltaTime);
			}
		}

		float time = Time.deltaTime;
		// mIsCountGameTime is false only from the start of an event scene until the next entry is
		// selected, so the game clock holds during events.
		mCutScene.SceneUpdate(time, mIsCountGameTime);
	}

	private void LateUpdate()
	{
		if (mCurrentState == STATE.STATE_NONE)
		{
			return;
		}

		float time = Time.deltaTime;

		mCutScene.SceneLateUpdate(time);
	}

	/// <summary>
	/// mStep is never advanced in this state, so it passes to selection on its first tick.
	/// </summary>
	private void ProcMatchSceneStart(float time)
	{
		if (mStep == 0)
		{
			ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
		}
	}

	/// <summary>
	/// Runs in a single tick: loads the current entry, decides whether an event scene comes first,
	/// sets free-throw scene ids and picks the clutch or normal path.
	/// </summary>
	private void ProcSelectCutSceneType(float time)
	{
		if (mMatchData != null)
		{
			mMatchData = null;
		}

		//毎回クラッチタイム内ではカウントを進める
		mIsCountGameTime = true;

		mMatchData = Singleton<GameStateManager>.Instance.SceneMatchData[mCurrentMatchDataIndex];

		//イベントシーンを入れるかのチェック
		if (!mIsFinishEventScene)
		{
			//Eventシーンを再生する
			int eventID = GetEventID();
			// The event scene needs the Match scene, a first-quarter entry not yet watched and the
			// first entry; mIsFinishEventScene stops it repeating, and after the event this state
			// runs again for the same entry.
			if (eventID > 0 &&
				Singleton<GameStateManager>.Instance.Scene == GameScene.Match && 
				mMatchData.quarterNum == 1 && 
				mMatchData.isWatched == false &&
				this.GetCurrentMatchIndex() == 0)
			{
				ChangeState(STATE.STATE_EVENT_SCENE_START);
				mIsFinishEventScene = true;
				return;
			}
		}
		
		DebugShowSceneId();

        // A free-throw entry is played once per id in FreeThrowIds: each pass overwrites SceneID
        // with the next id, so two ids give passes at indexes 0 and 1, with ProcCutSceneEnd
        // looping back here between them.
        if (mMatchData.Score == GameDecisions.StateTypes.ScoreType.FreeThrow)
        {
            mMatchData.SceneID = mMatchData.FreeThrowIds[mCurrentFreeThrowIndex];
            mMatchData.SubSceneID = 1;
            mMatchData.SceneTypeID = 0;
            ++mCurrentFreeThrowIndex;
        }

		// Cleared for every entry so GetControllTypeId reports 0 until a choice is made for this
		// one.
		mSelectControllTypeId = 0;

        // Debug clutch mode forces every quarter-4 entry into a clutch play won by the user. The
        // real result is kept in mRealResult and put back in ProcMatchSceneEnd.
        if (mIsDebugControllScene == true)
        {
            if (mMatchData.quarterNum == 4)
            {
                float minute = mMatchData.quarterNum * 12 * 60 - mMatchData.time;
                mRealResult = mMatchData.Result;
                mMatchData.Result = GameDecisions.StateTypes.ResultType.User;
                mMatchData.isClutchTime = true;
            }
        }

		if (mMatchData.isClutchTime)
		{
			ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_START);
		}
		else
		{
			ChangeState(STATE.STATE_CUT_SCENE_START);
		}
	}
	

	/// <summary>
	/// mIsSelectControllButton chooses the pass: while false it loads the entry's assets and leads
	/// to the choice UI; once a choice has set it, it loads the selected controlled scene and plays
	/// it.
	/// </summary>
	private void ProcControllSceneStart(float time)
	{
		if (mStep == 0)
		{
            IsSkip = false;
            if (mIsSelectControllButton == false)
            {
                StartCoroutine(mCutScene.LoadSceneAssetData(mMatchData));
            }
            else
            {
                StartCoroutine(mCutScene.LoadSceneSelectedControllScene());
            }
			
			mStep = 1;
		}
		else if (mStep == 1)
		{
			if (mCutScene.IsFinishAssetLoading() == true)
			{
				// The back key is cleared here rather than set to QuaterSkip, so it does not skip
				// a clutch scene.
				SetAndroidBackKey(null);
				mStep = 2;
			}
		}
		else if (mStep == 2)
		{
			// Null pattern data means nothing to play, so the state goes to the end, which then
			// ends the match scene.
			if (mCutScene.GetPatternData() != null)
			{
                if (mIsSelectControllButton == false)
                {
                    mCutScene.SceneReset();
                    ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_CONTROLL);
                }
                else
                {
                    mCutScene.ControllCutSceneReset();
                    ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_PLAY);
                }					
			}
			else
			{
				ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_END);
			}			
		}
	}

	/// <summary>
	/// Disables the menu button, shows the choice layer, waits for the CutScene's control point,
	/// then counts down until a button or the timeout fixes a choice and loops back to
	/// ProcControllSceneStart.
	/// </summary>
	private void ProcControllSceneSelect(float time)
	{
		if (mStep == 0)
		{
			mCutScene.SetActiveMenuButton(false);
			mStep = 1;
		}
		else if (mStep == 1)
		{
			SoundManager.instance.SoundFadeOut(SoundManager.SoundVolumeType.ClutchTime);
			mLayerControllCutScene.SetActive(true);
			// Own and opponent players are looked up through the same arranged list, opponents at
			// their position id plus 5.
			mLayerControllCutScene.Initial(
				mCutScene.GetArrangeIndexByValue(mCutScene.GetPatterData().SetOwnPositionId_1, true),
				mCutScene.GetArrangedBasketPlayerObj(mCutScene.GetPatterData().SetOwnPositionId_1).GetUserPlayerId(),
				mCutScene.GetArrangeIndexByValue(mCutScene.GetPatterData().SetOpponentPositionId_1 + 5, false),
				mCutScene.GetArrangedBasketPlayerObj(mCutScene.GetPatterData().SetOpponentPositionId_1 + 5).GetUserPlayerId());
			if ( !Singleton<GameStateManager>.Instance.IsFinishTutorial )
			{
				if ( 3 == Singleton<GameStateManager>.Instance.CurrentQuaterNumber ) //3クォーターのハーフ時点で出したい
				{
					Singleton<TutorialManager>.Instance.ShowMatchTutorial();
				}
			}
			
			mStep = 2;
		}
		else if (mStep == 2)
		{
			if (mCutScene.IsStartControllScene() == true)
			{
                // In the tutorial at quarter 3, time is frozen; the OK callback sets timeScale to
                // 0.01 and only then starts the countdown, so play stays almost still while the
                // player chooses.
                if (!Singleton<GameStateManager>.Instance.IsFinishTutorial)
                {
                    if (Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3)
                    {
                        Time.timeScale = 0;
                        
                        Singleton<TutorialManager>.Instance.ShowMatchTutorial();
                        Singleton<TutorialManager>.Instance.SetupOkButtonCallback(() => { Time.timeScale = 0.01f; mLayerControllCutScene.StartTimeCount(); });
                    }
                }
                else
                {
                    mLayerControllCutScene.StartTimeCount();
                }
                
				mStep = 3;
			}
		}
		else if (mStep == 3)
		{
			if (mLayerControllCutScene.IsFinishCountingLeftTime())
			{
				// Random.Range with ints excludes the upper bound, giving 1, 2 or 3; a stored id
				// from an earlier choice is reused instead.
				if (Singleton<GameStateManager>.Instance.SelectedControllCutSceneTypeId == -1 )
				{
					SetSelectedControllTypeId( Random.Range( 1, 4 ) ); //この時のランダムが最終的な決定値になる
				}
				else
				{
					SetSelectedControllTypeId( Singleton<GameStateManager>.Instance.SelectedControllCutSceneTypeId );
				}
				
				mIsSelectControllButton = true;
			}

			// Reached on the timeout tick or on a later tick after a button handler set the flag;
			// timeScale goes back to 1 either way.
			if (mIsSelectControllButton)
			{
				SoundManager.instance.SoundFadeIn(SoundManager.SoundVolumeType.ClutchTime);
                Time.timeScale = 1.0f;

				//コントロールシーン再生へ
				ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_START);
				mLayerControllCutScene.SelectController();
			}
		}
	}

	private void ProcControllScenePlay(float time)
	{
		if (mCutScene.IsFinishCutScene() == true)
		{
			ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_END);
		}
	}

	/// <summary>
	/// A clutch entry ends the match scene directly instead of advancing to the next entry.
	/// </summary>
	private void ProcControllSceneEnd(float time)
	{
        ChangeState(STATE.STATE_MATCH_SCENE_END);
	}

	

	/// <summary>
	/// Same three-step load as the clutch path, but the menu button is shown and the back key
	/// becomes QuaterSkip once assets have loaded.
	/// </summary>
	private void ProcCutSceneStart(float time)
	{
		if (mStep == 0)
		{
			mCutScene.SetActiveMenuButton(true);
			IsSkip = false;
			StartCoroutine(mCutScene.LoadSceneAssetData(mMatchData));
			mStep = 1;
		}
		else if (mStep == 1)
		{
			if (mCutScene.IsFinishAssetLoading() == true)
			{
				SetAndroidBackKey(QuaterSkip);
				mStep = 2;
			}
		}
		else if (mStep == 2)
		{
			if (mCutScene.GetPatternData() != null)
			{
				mCutScene.SceneReset();
				ChangeState(STATE.STATE_CUT_SCENE_PLAY);
			}
			else
			{
				ChangeState(STATE.STATE_CUT_SCENE_END);
			}			
		}
	}

	private void ProcCutScenePlay(float time)
	{
		if (mCutScene.IsFinishCutScene() == true)
		{
			ChangeState(STATE.STATE_CUT_SCENE_END);
		}
	}

	/// <summary>
	/// Example: an entry with three free-throw ids loops back twice and advances after the third
	/// scene; any other entry advances at once, ending the match after the last index.
	/// </summary>
	private void ProcCutSceneEnd(float time)
	{
        if (mMatchData.Score == GameDecisions.StateTypes.ScoreType.FreeThrow && mCurrentFreeThrowIndex < mMatchData.FreeThrowIds.Count)
        {
            ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
        }
        else
        {
            ++mCurrentMatchDataIndex;
            mCurrentFreeThrowIndex = 0;
            if (mCurrentMatchDataIndex < Singleton<GameStateManager>.Instance.SceneMatchData.Count)
            {
                ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
            }
            else
            {
                ChangeState(STATE.STATE_MATCH_SCENE_END);
            }
        }	
	}
	
	/// <summary>
	/// Holds the game clock, shows the menu button only after the tutorial is finished, and loads
	/// the event chosen by GetEventID; after loading, the back key becomes QuaterSkip.
	/// </summary>
	private void ProcEventSceneStart(float time)
	{
		if (mStep == 0)
		{
			mIsCountGameTime = false;
			mCutScene.SetActiveMenuButton(Singleton<GameStateManager>.Instance.IsFinishTutorial);
			IsSkip = false;

			int eventID = GetEventID();
			StartCoroutine(mCutScene.LoadEventAssetData(eventID));
			mStep = 1;
		}
		else if (mStep == 1)
		{
			if (mCutScene.IsFinishAssetLoading() == true)
			{
				SetAndroidBackKey(QuaterSkip);
				mStep = 2;
			}
		}
		else if (mStep == 2)
		{
			if (mCutScene.GetPatternData() != null)
			{
				mCutScene.EventCutSceneReset();
				ChangeState(STATE.STATE_EVENT_SCENE_PLAY);
			}
			else
			{
				// 再生するイベントが無ければ終了待ちをせずに次の処理へ進む
				ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
			}			
		}
	}

	private void ProcEventScenePlay(float time)
	{
		if (mCutScene.IsFinishCutScene() == true)
		{
			ChangeState(STATE.STATE_EVENT_SCENE_END);
		}
	}

	private void ProcEventSceneEnd(float time)
	{
		//イベントシーンが終了したら次の処理へ進む。
		if (mCutScene.IsFinishCutScene() == true)
		{
			ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
		}
	}
	
	/// <summary>
	/// Step 1 has no branch, so after one pass the state idles until the scene change replaces this
	/// object.
	/// </summary>
	private void ProcMatchSceneEnd(float time)
	{
		if (mStep == 0)
		{
			if (mIsDebugControllScene == true)
			{
                mMatchData.Result = mRealResult;
            }
				
			Singleton<GameStateManager>.Instance.ResumeAssetBundleDownloader();
			
			if (Singleton<GameStateManager>.Instance.PrevScene == GameScene.Team )
			{
				//SE音量戻し
				SoundManager.instance.SoundFadeOut(SoundManager.SoundVolumeType.TeamOrganization);
				TeamUtility.PrevQuarterType = GameDecisions.GameDecision.GetQuarterType();
				Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
			}
			else if(Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay )
			{
				Singleton<GameStateManager>.Instance.GotoScene(GameScene.PlayByPlay, false);
			}
			else if(Singleton<GameStateManager>.Instance.PrevScene == GameScene.SpecialMatch )
			{
				// A special match goes back to the Team scene, not to a scene of its own.
				Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
			}
			mStep = 1;
		}
	}
	
	/// <summary>
	/// Releases CutScene resources whichever path ended the scene.
	/// </summary>
	void OnDestroy()
	{
		mCutScene.SceneRelease();
	}

	/// <summary>
	/// A handler may call this mid-step; the new state then runs from step 0 on the next
	/// FixedUpdate.
	/// </summary>
	private void ChangeState(STATE state)
	{
		mCurrentState = state;
		mStep = 0;
		mTime = 0;
	}
	
	/// <summary>
	/// Only SpecialQuestId decides the result: nonzero gives true whatever QuestId holds.
	/// </summary>
	public bool IsSpecialQuest()
	{
		bool isSpecialQuest = false;
		
		if (Singleton<GameStateManager>.Instance.QuestId != 0)
		{
			isSpecialQuest = false;
		}

		if (Singleton<GameStateManager>.Instance.SpecialQuestId != 0)
		{
			isSpecialQuest = true;
		}

		return isSpecialQuest;
	}

	/// <summary>
	/// Championship, friendly and tutorial matches use event 1; quests and special matches read
	/// event_scene_id from their database rows; the result is forced into 1 to 2, so 0 or 3 becomes
	/// 1 and a raid always gets 1.
	/// </summary>
	private int GetEventID()
	{
		int eventID = 0;

		switch (TeamUtility._MatchType)
		{
		case GameDecisions.StateTypes.MatchType.Championship:
		case GameDecisions.StateTypes.MatchType.FriendlyMatch:
		case GameDecisions.StateTypes.MatchType.TutorialMatch:
			eventID = 1;
			break;
		case GameDecisions.StateTypes.MatchType.Quest:
			if (IsSpecialQuest() == true)
			{
				eventID = DataBase.ManagerBase<DataBase.SpecialQuests, DataBase.SpecialQuestsData>.Get(Singleton<GameStateManager>.Instance.SpecialQuestId).event_scene_id;
			}
			else
			{
				eventID = DataBase.ManagerBase<DataBase.Quests, DataBase.QuestsData>.Get(Singleton<GameStateManager>.Instance.QuestId).event_scene_id;
			}
			break;
		case GameDecisions.StateTypes.MatchType.SpecialMatch:
			eventID = DataBase.ManagerBase<DataBase.SpecialMatches, DataBase.SpecialMatchData>.Get(Singleton<GameStateManager>.Instance.SpecialMatchId).event_scene_id;
			break;
        case GameDecisions.StateTypes.MatchType.Raid:

            break;
        default:
			break;
		}

		if (eventID <= 0)
		{
			eventID = 1;
		}
		if (eventID > 2)
		{
			eventID = 1;
		}
		return eventID;
	}

	/// <summary>
	/// After a 0.5 s fade it stops the state machine, copies the current quarter's team data to
	/// each quarter up to 4, so quarter 2 fills 2, 3 and 4, sets the quarter number to 0 and
	/// restarts the match.
	/// </summary>
	public void AllSkip()
	{
		if (IsSkip)
		{
			return;
		}
		IsSkip = true;
		Time.timeScale = 1.0f;

		mMatchData.isWatched = true;

		Singleton<FadeManager>.Instance.FadeOut(
			0.5f,
			delegate()
		{
			ChangeState(STATE.STATE_NONE);

			int quaterStart = Singleton<GameStateManager>.Instance.CurrentQuaterNumber;
			for (int i = quaterStart; i < 5; i++)
			{
				GameDecisions.StateTypes.QuarterType sourceQuaterType = (GameDecisions.StateTypes.QuarterType)quaterStart;
				GameDecisions.StateTypes.QuarterType targetQuaterType = (GameDecisions.StateTypes.QuarterType)i;
				TeamUtility.SetAllTeamData(targetQuaterType, TeamUtility.GetQuarterUserTeamData(sourceQuaterType), TeamUtility.GetQuarterOpponentTeamData(sourceQuaterType));
			}
			LoadingManager.Instance.SceneChangeLoadingDraw();
			Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 0;

			StartCoroutine(AllSkipCoroutine());
				
		}
		, true, false);
	}
	
	/// <summary>
	/// Yields one frame before setting m_isAllSkip and calling MatchStart.
	/// </summary>
	private IEnumerator AllSkipCoroutine()
	{
		yield return 0;
		GameDecisions.GameDecision.m_isAllSkip = true;
		MatchGame.Instance.MatchStart(TeamUtility._MatchType);
		yield return true;
	}
	
	///<summary>
	///クォータースキップ
	///</summary>
	public void QuaterSkip()
	{
		// IsSkip makes repeated presses do nothing until the next scene load clears it; marking
		// the entry watched keeps its event scene from being offered again.
		if (IsSkip)
		{
			return;
		}
		IsSkip = true;
		Time.timeScale = 1.0f;

		mMatchData.isWatched = true;

		Singleton<FadeManager>.Instance.FadeOut(
			SKIP_FADE_TIME,
			delegate()
		{
			ChangeState(STATE.STATE_MATCH_SCENE_END);
		}
		, true, false);
	}

	//コントロールシーンの結果を取得
	public int GetControllTypeId()
	{
		// 0 before a choice for the current entry, else 1 to 3 as stored by
		// SetSelectedControllTypeId.
		return mSelectControllTypeId;
	}

	/// <summary>
	/// 現在のシーンはコントロールカットシーンなのか確認用
	/// </summary>
	/// <returns>The control cut scene.</returns>
	public bool IsControllCutScene()
	{
		if (mMatchData == null)
		{
			return false;
		}
		return mMatchData.isClutchTime;
	}

	/// <summary>
	/// ボタンが押されてコントロールタイム決めました
	/// </summary>
	public bool IsFinishSelectControllButton()
	{
		return mIsSelectControllButton;
	}

	/// <summary>
	/// コントロールシーンの時間が動いているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is control cut cut scene count time; otherwise, <c>false</c>.</returns>
	public bool IsControllCutSceneCountTime()
	{
		return mLayerControllCutScene.IsCountingLeftTime();
	}

	/// <summary>
	/// 試合player特定のメソッド、リプレイの何試合目か取得する
	/// </summary>
	public int GetCurrentMatchIndex()
	{
		return mCurrentMatchDataIndex;
	}
	
	/// <summary>
	/// GameStateManager holds a single callback, so each call replaces the last one and null clears
	/// it.
	/// </summary>
	private void SetAndroidBackKey(System.Action callback)
	{
		Singleton<GameStateManager>.Instance.CallBackAndroidKey = callback;
	}

	/// <summary>
	/// Records the choice here and in GameStateManager; quarterNum 5 goes to
	/// SelectedCutSceneTypeIdForOT, every other quarter to SelectedCutSceneTypeId.
	/// </summary>
	private void SetSelectedControllTypeId(int id)
	{
		mSelectControllTypeId = id;
		Singleton<GameStateManager>.Instance.SelectedControllCutSceneTypeId = mSelectControllTypeId;
		if (mMatchData.quarterNum != 5) // OTじゃない
		{
			Singleton<GameStateManager>.Instance.SelectedCutSceneTypeId = mSelectControllTypeId;
		}
		else
		{
			Singleton<GameStateManager>.Instance.SelectedCutSceneTypeIdForOT = mSelectControllTypeId;
		}
	}

	/// <summary>
	/// Clicks are ignored until the CutScene reaches its control point; the flag set here is what
	/// ProcControllSelect step 3 polls.
	/// </summary>
	private void OnClickControllButtonDribble()
	{
		if (!mCutScene.IsStartControllScene())
		{
			return;
		}
		Time.timeScale = 1.0f;
		SetSelectedControllTypeId(1);
		mIsSelectControllButton = true;
	}

	private void OnClickControllButtonPass()
	{
		if (!mCutScene.IsStartControllScene())
		{
			return;
		}
		Time.timeScale = 1.0f;
		SetSelectedControllTypeId(2);
		mIsSelectControllButton = true;
	}

	private void OnClickControllButtonShoot()
	{
		if (!mCutScene.IsStartControllScene())
		{
			return;
		}
		Time.timeScale = 1.0f;
		SetSelectedControllTypeId(3);
		mIsSelectControllButton = true;
	}

	/// <summary>
	/// FixedUpdate dispatches every value except STATE_NONE, which suspends all three update
	/// methods.
	/// </summary>
	private enum STATE
	{
		STATE_NONE = 0,
		STATE_MATCH_SCENE_START = 1,
		STATE_SELECT_CUT_SCENE_TYPE = 2,
		STATE_CONTROLL_CUT_SCENE_START = 3,
		STATE_CONTROLL_CUT_SCENE_CONTROLL = 4,
		STATE_CONTROLL_CUT_SCENE_PLAY = 5,
		STATE_CONTROLL_CUT_SCENE_END = 6,
		STATE_CUT_SCENE_START = 7,
		STATE_CUT_SCENE_PLAY = 8,
		STATE_CUT_SCENE_END = 9,
		STATE_EVENT_SCENE_START = 10,
		STATE_EVENT_SCENE_PLAY = 11,
		STATE_EVENT_SCENE_END = 12,
		STATE_MATCH_SCENE_END = 13,
	}
}
