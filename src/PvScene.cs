/*
 * Drives a preview scene for cut scenes. An option layer writes the static settings, and
 * PlayCutScene or RandomPlayCutScene starts a state machine that FixedUpdate advances. The machine
 * picks and validates a pattern, has PvCutScene load and play it, then returns to the option
 * layer. In controllable mode it first plays a pattern that waits for a dribble, pass or shoot
 * choice from a button or a countdown, then re-enters the start state to play the chosen scene.
 * ChangeState resets mStep, so each state runs its step 0 once.
 */
using UnityEngine;
using DataBase;
using GameDecisions;

public class PvScene : MonoBehaviour
{
	private enum STATE
	{
		STATE_NONE,
		STATE_MATCH_SCENE_START,
		STATE_SELECT_CUT_SCENE_TYPE,
		STATE_CONTROLL_CUT_SCENE_START,
		STATE_CONTROLL_CUT_SCENE_CONTROLL,
		STATE_CONTROLL_CUT_SCENE_PLAY,
		STATE_CONTROLL_CUT_SCENE_END,
		STATE_CUT_SCENE_START,
		STATE_CUT_SCENE_PLAY,
		STATE_CUT_SCENE_END,
		STATE_MATCH_SCENE_END,
	}
	
	private STATE mCurrentState;
	/// <summary>
	/// Sub-step within the current state; ChangeState resets it to 0.
	/// </summary>
	private int mStep = 0;
	private float mTime = 0;
	
	/// <summary>
	/// A value of 0 means a random pattern is chosen; the id is also replaced when unknown.
	/// </summary>
	public static int CutSceneId;
	public static int CutSceneSubId;
	/// <summary>
	/// A value of -1 means a random type is chosen from the pattern's type list.
	/// </summary>
	public static int CutSceneTypeId;
	
	public static int OwnTeamId;
	public static string OwnName;
	public static int OwnBeforeScore;
	public static int OwnAfterScore;
	
	public static int OpponentTeamId;
	public static string OpponentName;
	public static int OpponentBeforeScore;
	public static int OpponentAfterScore;
	
	private int mSelectControllId;
	private int mSelectControllSubId;
	private MatchData mMatchData;
	
	[SerializeField]
	private PvCutScene mCutScene;
	[SerializeField]
	private GameObject mPanelCutScene;
	[SerializeField]
	private LayerCutSceneController mLayerControllCutScene;
	[SerializeField]
	private GameObject mLayerOption;
	
	private readonly float SKIP_FADE_TIME = 0.5f;
	
	/// <summary>
	/// Static so the cut scene can read it through IsFinishSelectControllButton. A button handler
	/// or the countdown sets it, and SetupLayer clears it.
	/// </summary>
	private static bool mIsSelectControllButton = false;
	/// <summary>
	/// 1 is dribble, 2 is pass, 3 is shoot and 0 is none yet.
	/// </summary>
	private static int mSelectControllTypeId = 0;

	public static bool IsPvScene = false;
	public static bool IsScoreBoardSwitch = true;
	public static bool IsUsePvCourt = true;

	/// <summary>
	/// Five entries per side; zeros are replaced by IsValidData.
	/// </summary>
	public static int[] OwnPlayerIds = new int[5];
	public static int[] OwnTeamIds = new int[5];
	public static int[] OpponentPlayerIds = new int[5];
	public static int[] OpponentTeamIds = new int[5];

	public static bool IsControllSceneMode = false;

	public static bool IsUseSkillEffect = false;

	//カメラ（上から順に）
	public static int CameraIndex = 0;
	/// <summary>
	/// Seconds a nonzero camera plays before PvCutScene finishes the scene.
	/// </summary>
	public static float CameraPlayTime = 5.5f;
	
	private bool mIsRandomPlay = false;

	
	private void Awake()
	{
		// Layer setup is deferred to the GameStateManager start callback.
		GameStateManager.Instance.StartGame(()=>{

			this.SetupLayer();

			LoadingManager.Instance.DestroyForceObj();
			
			GrandMenuManager.Instance.SetAllActive(false);
		}, false, false);
	}
	
	/// <summary>
	/// Shows the option layer and hides the cut-scene panel. It is also called after each playback
	/// to return to the options.
	/// </summary>
	private void SetupLayer()
	{
		PvScene.IsPvScene = true;

		if(FadeManager.Instance != null) {
			FadeManager.Instance.gameObject.SetActive(false);
		}
		
		this.mLayerOption.SetActive(true);
		this.mPanelCutScene.SetActive(false);
		
		this.mLayerOption.GetComponent<PvSceneSetOption>().Initial(this);
		mIsSelectControllButton = false;

	}
	
	
	public void PlayCutScene()
	{
		this.mIsRandomPlay = false;
		this.mLayerOption.SetActive(false);
		this.mPanelCutScene.SetActive(IsScoreBoardSwitch);
		FadeManager.Instance.gameObject.SetActive(true);
		// PlayCutScene and RandomPlayCutScene differ only in mIsRandomPlay, which makes
		// ProcSelectCutSceneType discard the chosen ids.
		this.StartCutScene();
	}
	
	public void RandomPlayCutScene()
	{
		this.mIsRandomPlay = true;
		this.mLayerOption.SetActive(false);
		this.mPanelCutScene.SetActive(IsScoreBoardSwitch);
		FadeManager.Instance.gameObject.SetActive(true);
		this.StartCutScene();
	}
	
	private void StartCutScene()
	{
		FadeManager.Instance.FadeOut(0f, null, false, true);
		
		ChangeState(STATE.STATE_NONE);
		
		// Playback starts at normal speed in case an earlier run left a different time scale.
		Time.timeScale = 1;
		
		this.mCutScene.SceneInitial(null, GameDecisions.StateTypes.MatchType.Championship, 1, OwnTeamId, OpponentTeamId);
		ChangeState(STATE.STATE_MATCH_SCENE_START);
	}
	
	private void FixedUpdate()
	{
		if(this.mCurrentState == STATE.STATE_NONE) {
			return;
		}
		
		float fixedDeltaTime = Time.fixedDeltaTime;
		
		switch(this.mCurrentState) {
		case STATE.STATE_MATCH_SCENE_START:
			this.ProcMatchSceneStart(fixedDeltaTime);
			break;
		case STATE.STATE_SELECT_CUT_SCENE_TYPE:
			this.ProcSelectCutSceneType(fixedDeltaTime);
			break;
		case STATE.STATE_CONTROLL_CUT_SCENE_START:
			this.ProcControllSceneStart(fixedDeltaTime);
			break;
		case STATE.STATE_CONTROLL_CUT_SCENE_CONTROLL:
			this.ProcControllSceneSelect(fixedDeltaTime);
			break;
		case STATE.STATE_CONTROLL_CUT_SCENE_PLAY:
			this.ProcControllScenePlay(fixedDeltaTime);
			break;
		case STATE.STATE_CONTROLL_CUT_SCENE_END:
			this.ProcControllSceneEnd(fixedDeltaTime);
			break;
		case STATE.STATE_CUT_SCENE_START:
			this.ProcCutSceneStart(fixedDeltaTime);
			break;
		case STATE.STATE_CUT_SCENE_PLAY:
			this.ProcCutScenePlay(fixedDeltaTime);
			break;
		case STATE.STATE_CUT_SCENE_END:
			this.ProcCutSceneEnd(fixedDeltaTime);
			break;
		case STATE.STATE_MATCH_SCENE_END:
			this.ProcMatchSceneEnd(fixedDeltaTime);
			break;
		}
		
		// The cut scene advances every fixed step, after the state handler, while the state is not
		// STATE_NONE.
		this.mCutScene.SceneFixedUpdate(fixedDeltaTime);

	}
	
	private void Update()
	{
		if(this.mCurrentState == STATE.STATE_NONE) {
			return;
		}
		
		// The choice countdown uses RealTime.deltaTime, so it does not follow Time.timeScale.
		if(this.mLayerControllCutScene.IsCountingLeftTime()) {
			this.mLayerControllCutScene.UpdateLeftTime(RealTime.deltaTime);
		}
		
		float deltaTime = Time.deltaTime;
		
		this.mCutScene.SceneUpdate(deltaTime, true);
		
	}
	
	private void LateUpdate()
	{
		if(this.mCurrentState == STATE.STATE_NONE) {
			return;
		}
		
		float deltaTime = Time.deltaTime;
		
		this.mCutScene.SceneLateUpdate(deltaTime);
	}
	
	private void ProcMatchSceneStart(float time)
	{
		if(this.mStep == 0) {
			this.ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
		}
	}
	
	private void ProcSelectCutSceneType(float time)
	{
		if(this.mStep == 0) {
			
			// Random.Range on ints excludes the upper bound, so the quarter is 1 to 4.
			GameStateManager.Instance.CurrentQuaterNumber = Random.Range(1, 5);
			
			this.mMatchData = new MatchData();
			this.mMatchData.id = 1;
			this.mMatchData.Result = GameDecisions.StateTypes.ResultType.User;
			this.mMatchData.OldUserPoint = OwnBeforeScore;
			this.mMatchData.OldRaivalPoint = OpponentBeforeScore;
			this.mMatchData.UserPoint = OwnAfterScore;
			this.mMatchData.RaivalPoint = OpponentAfterScore;
			this.mMatchData.isClutchTime = false;
			// The time in seconds is counted from game start. For quarter 3 it is 2 × 720 plus a
			// value from 10 to 719, giving 1450 to 2159.
			this.mMatchData.time = (((GameStateManager.Instance.CurrentQuaterNumber - 1) * 12 * 60) + Random.Range(10, (12 * 60)));
			
			if(!IsControllSceneMode) {
				if(this.mIsRandomPlay) {
					// Clearing the ids here forces the checks below to choose a random pattern,
					// sub-pattern 1 and a random type.
					CutSceneId = 0;
					CutSceneSubId = 0;
					CutSceneTypeId = -1;
				}
				
				// An id of 0, or one missing from PatternTotalList, is replaced by a random entry
				// of PatternIdList.
				if(CutSceneId == 0 || !CutSceneDefine.PatternTotalList.ContainsKey(CutSceneId)) {
					CutSceneId = CutSceneDefine.PatternIdList[Random.Range(0, CutSceneDefine.PatternIdList.Length)];
				}
				
				// A sub-id outside 1 to the pattern's count falls back to 1.
				if(CutSceneSubId == 0 || CutSceneSubId > CutSceneDefine.PatternTotalList[CutSceneId].Length) {
					CutSceneSubId = 1;
				}
				
				if(CutSceneTypeId == -1) {
					CutSceneTypeId = CutSceneDefine.PatternTypeList[CutSceneId][Random.Range(0, CutSceneDefine.PatternTypeList[CutSceneId].Length)];
				} else {
					// A type not listed for this pattern is replaced by a random valid type.
					bool isExistType = false;
					for(int i = 0; i < CutSceneDefine.PatternTypeList[CutSceneId].Length; i++) {
						if(CutSceneDefine.PatternTypeList[CutSceneId][i] == CutSceneTypeId) {
							isExistType = true;
						}
					}
					
					if(!isExistType) {
						CutSceneTypeId = CutSceneDefine.PatternTypeList[CutSceneId][Random.Range(0, CutSceneDefine.PatternTypeList[CutSceneId].Length)];
					}
				}
			}

			if(IsControllSceneMode) {
				float leftTimeRealTime = (this.mMatchData.quarterNum * 12 * 60) - this.mMatchData.time;

				this.mMatchData.isClutchTime = true;
				this.mMatchData.Result = GameDecisions.StateTypes.ResultType.User;
				mSelectControllTypeId = 0;

				// Controllable mode always uses pattern 1. Random.Range(1, 3) picks sub-id 1 or 2
				// only when none was set.
				CutSceneId = 1;
				if(CutSceneSubId == 0) {
					CutSceneSubId = Random.Range(1 , 3);
				}
			}

			// isClutchTime, set only in controllable mode, chooses between the controllable and
			// the ordinary flow.
			if(!this.mMatchData.isClutchTime) {
				this.ChangeState(STATE.STATE_CUT_SCENE_START);
			} else {
				this.ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_START);
				
			}

		}
	}
	
	/// <summary>
	/// Runs twice in controllable mode. Before a choice it loads type 1 and moves to the choice
	/// state. After a choice it loads the selected scene, resets it with ControllCutSceneReset and
	/// moves to play.
	/// </summary>
	private void ProcControllSceneStart(float time)
	{
		if(this.mStep == 0) {
			
			if(!mIsSelectControllButton) {
				this.StartCoroutine(this.mCutScene.LoadSceneAssetDataForPv(this.mMatchData, CutSceneId, CutSceneSubId, 1));
			} else {
				this.StartCoroutine(this.mCutScene.LoadSceneSelectedControllScene());
			}

			this.mStep = 1;
			
		} else if(this.mStep == 1) {
			if(this.mCutScene.IsFinishAssetLoading()) {
				
				// The score panel is shown here even when IsScoreBoardSwitch hid it at start.
				this.mPanelCutScene.SetActive(true);
				
				this.mStep = 2;
			}
		} else if(this.mStep == 2) {
			
			if(this.mCutScene.GetPatternData() != null) {
				
				if(!mIsSelectControllButton) {
					this.mCutScene.SceneReset();
					this.ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_CONTROLL);
				} else {
					this.mCutScene.ControllCutSceneReset();
					this.ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_PLAY);				
				}
			} else {
				// When no pattern loaded, the flow skips straight to the end states.
				this.ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_END);
			}
		}
	}
	
	private void ProcControllSceneSelect(float time)
	{
		if(this.mStep == 0) {
			this.mCutScene.SetActiveMenuButton(false);
			this.mStep = 1;
		} else if(this.mStep == 1) {
			
			
			this.mLayerControllCutScene.SetActive(true);
			
			
			// The choice layer shows the players in slots 1 and 6, the first of each side.
			this.mLayerControllCutScene.Initial(1, this.mCutScene.GetArrangedBasketPlayerObj(1).GetUserPlayerId(),
			                                    6, this.mCutScene.GetArrangedBasketPlayerObj(6).GetUserPlayerId());
			this.mLayerControllCutScene.StartTimeCount();
			
			this.mStep = 2;
			
		} else if(this.mStep == 2) {
			
			if(this.mLayerControllCutScene.IsFinishCountingLeftTime()) {
				// When the countdown runs out, a random choice from 1 to 3 is made.
				mSelectControllTypeId = Random.Range(1, 4);
				mIsSelectControllButton = true;
			}
			
			if(mIsSelectControllButton) {
				
				Time.timeScale = 1;
				
				
				// The state changes before SelectController is called. mIsSelectControllButton is
				// now true, so the start state takes its selected-scene branch.
				this.ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_START);
				
				this.mLayerControllCutScene.SelectController();
			}
		}
	}
	
	
	private void ProcControllScenePlay(float time)
	{
		if(this.mCutScene.IsFinishCutScene()) {
			this.ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_END);
		}
	}
	
	private void ProcControllSceneEnd(float time)
	{
		this.ChangeState(STATE.STATE_MATCH_SCENE_END);
	}
	
	private void ProcCutSceneStart(float time)
	{
		if(this.mStep == 0) {
			
			// The ordinary flow passes the validated static ids, including the type id.
			this.StartCoroutine(this.mCutScene.LoadSceneAssetDataForPv(this.mMatchData, PvScene.CutSceneId, PvScene.CutSceneSubId, PvScene.CutSceneTypeId));
			
			this.mStep = 1;
		} else if(this.mStep == 1) {
			if(this.mCutScene.IsFinishAssetLoading()) {
				this.mStep = 2;
			}
		} else if(this.mStep == 2) {
			if(this.mCutScene.GetPatternData() != null) {
				this.mCutScene.SceneReset();
				this.ChangeState(STATE.STATE_CUT_SCENE_PLAY);
			} else {
				this.ChangeState(STATE.STATE_CUT_SCENE_END);
			}
		}
	}
	
	
	private void ProcCutScenePlay(float time)
	{
		if(this.mCutScene.IsFinishCutScene()) {
			this.ChangeState(STATE.STATE_MATCH_SCENE_END);
		}
	}
	
	private void ProcCutSceneEnd(float time)
	{
		this.ChangeState(STATE.STATE_MATCH_SCENE_END);
	}
	
	private void ProcMatchSceneEnd(float time)
	{
		// Releases the cut scene, shows the options again and sets STATE_NONE, which stops all
		// three update loops until the next play.
		this.mCutScene.SceneRelease();
		this.SetupLayer();
		this.ChangeState(STATE.STATE_NONE);
	}
	
	void OnDestroy()
	{
		this.mCutScene.SceneRelease();
	}

	
	/// <summary>
	/// Fills missing settings with defaults before checking them: team ids 0 become 1 and 2, and
	/// player id 0 at index i becomes i + 1, so all-zero arrays become 1 to 5. It returns false on
	/// the first team or player absent from its table. The static fields are changed even when it
	/// fails.
	/// </summary>
	public bool IsValidData()
	{

		if(OwnTeamId == 0) {
			OwnTeamId = 1;
		}
		
		if(OpponentTeamId == 0) {
			OpponentTeamId = 2;
		}
		
		if(OriginalTeams.Get(OwnTeamId) == null) {
			return false;
		}
		
		if(OriginalTeams.Get(OpponentTeamId) == null) {
			return false;
		}

		for(int i = 0; i < PvScene.OwnPlayerIds.Length; i++) {
			if(PvScene.OwnPlayerIds[i] == 0) {
				PvScene.OwnPlayerIds[i] = (i + 1);
			}
			
			if(Players.Get(PvScene.OwnPlayerIds[i]) == null) {
				return false;
			}
		}

		for(int i = 0; i < PvScene.OpponentPlayerIds.Length; i++) {
			if(PvScene.OpponentPlayerIds[i] == 0) {
				PvScene.OpponentPlayerIds[i] = (i + 1);
			}
			
			if(Players.Get(PvScene.OpponentPlayerIds[i]) == null) {
				return false;
			}
		}   
		
		return true;
	}

	/// <summary>
	/// Resets the sub-step and timer so the new state starts from step 0.
	/// </summary>
	private void ChangeState(STATE state)
	{
		this.mCurrentState = state;
		this.mStep = 0;
		this.mTime = 0;
	}

	public static bool IsFinishSelectControllButton()
	{
		return mIsSelectControllButton;
	}
	
	public static int GetControllTypeId()
	{
		return mSelectControllTypeId;
	}
	
	/// <summary>
	/// The three button handlers restore the time scale, record the choice and set the flag that
	/// ProcControllSceneSelect polls.
	/// </summary>
	private void OnClickControllButtonDribble()
	{
		Time.timeScale = 1;
		mSelectControllTypeId = 1;
		mIsSelectControllButton = true;
	}
	
	private void OnClickControllButtonPass()
	{
		Time.timeScale = 1;
		mSelectControllTypeId = 2;
		mIsSelectControllButton = true;
	}
	
	private void OnClickControllButtonShoot()
	{
		Time.timeScale = 1;
		mSelectControllTypeId = 3;
		mIsSelectControllButton = true;
	}
	
}
