/*
 * Runs a cut-scene preview as a state machine. FixedUpdate sends each fixed tick to the Proc
 * method for mCurrentState; each Proc method either moves mStep forward inside its state or calls
 * ChangeState, which sets mStep and mTime back to 0. The IsControllCutScene flag on the
 * CutScenePatternDataMono of the same GameObject picks the flow. Plain cut scenes fade out, load
 * and play. Selectable ones load, show mLayerControllCutScene for a choice, then load again and
 * play. Update and LateUpdate pass frame ticks to mCutScene in every state, and in this file only
 * RePlay moves the machine out of STATE_NONE.
 */
using UnityEngine;

/// <summary>
/// シーンコントローラー
/// </summary>
public partial class CreatePatternScene : MonoBehaviour
{
	#region Variables

	/// <summary>
	/// Static, so every instance shares it; it starts true and SlowOnOff flips it and updates
	/// mSlowLabel to match.
	/// </summary>
	static public bool IsSlowMotion = true;

	// キャラ
	[SerializeField]
	private CreatePatternCutScene mCutScene;

	[SerializeField]
	private GameObject mObjectStadium;

	[SerializeField]
	private LayerCutSceneController mLayerControllCutScene;

	[SerializeField]
	private UILabel mSlowLabel;

	// ステート
	private enum STATE
	{
		STATE_NONE = 0,
		STATE_MATCH_SCENE_START,
		STATE_SELECT_CUT_SCENE_TYPE,
		STATE_CONTROLL_CUT_SCENE_START,
		STATE_CONTROLL_CUT_SCENE_CONTROLL,
		STATE_CONTROLL_CUT_SCENE_PLAY,
		STATE_CONTROLL_CUT_SCENE_END,
		STATE_CUT_SCENE_START,
		STATE_CUT_SCENE_PLAY,
		STATE_CUT_SCENE_END,
	}

	/// <summary>
	/// While this stays STATE_NONE, FixedUpdate returns at once; Start never changes it, so nothing
	/// plays until RePlay calls ChangeState.
	/// </summary>
	private STATE mCurrentState = STATE.STATE_NONE;

	/// <summary>
	/// Sub-step inside the current state; ChangeState sets it to 0, and a step with no work holds
	/// the state while it waits.
	/// </summary>
	private int		mStep = -1;

	private float mTime;

	// UI
	private bool mIsControllCutScene;

	private bool mIsSelectControllButton;

	private int mSelectControllId;

	private int mSelectControllSubId;

	private int mSelectControllTypeId;

	#endregion Variables

	#region Functions

	/// <summary>
	/// スタート
	/// </summary>
	private void Start()
	{
		mObjectStadium.SetActive(false);
		// Start only hides the stadium and sets up mCutScene; it does not start the state machine.
		mCutScene.SceneInitial(null, GameDecisions.StateTypes.MatchType.Championship, 1, 13, 8);
	}

	/// <summary>
	/// 演出プレイ更新(演出可能フレーム単位)
	/// </summary>
	private void FixedUpdate()
	{
		if (mCurrentState == STATE.STATE_NONE)
		{
			return;
		}

		// The fixed-step duration goes to every Proc method, so they and SceneFixedUpdate advance
		// by the physics step rather than the render frame.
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
			case STATE.STATE_CUT_SCENE_START:
				ProcCutSceneStart(time);
				break;
			case STATE.STATE_CUT_SCENE_PLAY:
				ProcCutScenePlay(time);
				break;
		}
	}

	/// <summary>
	/// ステート変更
	/// </summary>
	private void ChangeState(STATE state)
	{
		mCurrentState = state;
		mStep = 0;
		mTime = 0;
	}

	/// <summary>
	/// 試合画面開幕
	/// </summary>
	void ProcMatchSceneStart(float time)
	{
		if (mStep == 0)
		{
			ChangeState(STATE.STATE_SELECT_CUT_SCENE_TYPE);
		}
	}

	/// <summary>
	/// 通常カットインか選択式カットインか
	/// </summary>
	void ProcSelectCutSceneType(float time)
	{
		if (mStep == 0)
		{
			// Read on each pass through this state, so a changed flag takes effect on the next
			// RePlay.
			mIsControllCutScene = this.gameObject.GetComponent<CutScenePatternDataMono>().IsControllCutScene;

			if (mIsControllCutScene == false)
			{
				ChangeState(STATE.STATE_CUT_SCENE_START);
			}
			else {
				// Selectable flow: reset the type to intro and clear the button flag, so
				// ProcControllSceneStart goes to the selection screen first and not straight to
				// playback.
				mSelectControllTypeId = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO;
				mIsSelectControllButton = false;
				Singleton<FadeManager>.Instance.FadeOut(0.7f, () =>
				{
					ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_START);
				}, false, true);

				// Moves off step 0 so that later ticks don't start the fade again; the state
				// change itself happens inside the FadeOut callback.
				mStep = 2;
			}
		}
	}


	/// <summary>
	/// 選択式演出開始
	/// </summary>
	void ProcControllSceneStart(float time)
	{
		if (mStep == 0)
		{
			// A failed load leaves mStep at 0, so the load is tried again on the next fixed tick.
			bool result = mCutScene.LoadControllCutScenePatternData();
			if (result)
			{
				mStep = 2;
			}

		}
		else if (mStep == 1)
		{

		}
		else if (mStep == 2)
		{
			CutScenePatternData controllpaturnData = mCutScene.GetPatternData();

			if (controllpaturnData != null)
			{
				// The selectable flow enters this state twice: first with the flag false, which
				// leads to selection, then, after a choice has set it true, to reset and play.
				if (mIsSelectControllButton == false)
				{
					mCutScene.SceneReset();
					ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_CONTROLL);
				}
				else {
					mCutScene.ControllCutSceneReset();
					ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_PLAY);
				}

			}
		}
	}

	/// <summary>
	/// 選択式
	/// </summary>
	void ProcControllSceneSelect(float time)
	{
		if (mStep == 0)
		{
			mStep = 1;
		}
		else if (mStep == 1)
		{
			mLayerControllCutScene.SetActive(true);
			// Sets up the selection layer with arranged players 1 and 6 and their user player ids,
			// then starts its countdown.
			mLayerControllCutScene.Initial(
				1, 
				mCutScene.GetArrangedBasketPlayerObj(1).GetUserPlayerId(), 
				6, 
				mCutScene.GetArrangedBasketPlayerObj(6).GetUserPlayerId()
				);
			mLayerControllCutScene.StartTimeCount();

			mStep = 2;
		}
		else if (mStep == 2)
		{

			if (mLayerControllCutScene.IsFinishCountingLeftTime())
			{
				// On timeout the choice is made at random; the int overload of Random.Range leaves
				// out the upper bound, so it gives 1, 2 or 3, which OnClickSelect maps to dribble,
				// pass or shoot.
				mSelectControllTypeId = Random.Range(1, 4);
				OnClickSelect(mSelectControllTypeId);
				mIsSelectControllButton = true;
			}

			// Also true after a button press, because each OnClickControllButton handler sets it;
			// in both cases the scene goes back to STATE_CONTROLL_CUT_SCENE_START to load the
			// chosen pattern.
			if (mIsSelectControllButton)
			{

				Time.timeScale = 1;
				ChangeState(STATE.STATE_CONTROLL_CUT_SCENE_START);

				mLayerControllCutScene.SelectController();
			}

		}

		// Runs on every tick in this state whatever mStep is, so the scene keeps animating behind
		// the selection UI.
		mCutScene.SceneFixedUpdate(time);
	}

	/// <summary>
	/// 選択式演出プレイ
	/// </summary>
	void ProcControllScenePlay(float time)
	{
		mCutScene.SceneFixedUpdate(time);
	}

	/// <summary>
	/// 演出開始
	/// </summary>
	void ProcCutSceneStart(float time)
	{
		if (mStep == 0)
		{
			// Loading and SceneReset run in the fade-out callback, and only a successful load sets
			// mStep to 2; otherwise mStep stays 1 and the state never moves on.
			Singleton<FadeManager>.Instance.FadeOut(0.7f, () =>
			{
				//データの取得
				bool result = mCutScene.LoadScenePatternData();
				if (result)
				{
					mCutScene.SceneReset();

					mStep = 2;
				}

			}, false, true);
			mStep = 1;
		}
		else if (mStep == 1)
		{
			//FadeOut中
		}
		else if (mStep == 2)
		{
			ChangeState(STATE.STATE_CUT_SCENE_PLAY);
		}
	}
	/// <summary>
	/// 演出プレイ
	/// </summary>
	void ProcCutScenePlay(float time)
	{
		mCutScene.SceneFixedUpdate(time);
	}

	/// <summary>
	/// 演出プレイ更新(フレーム単位)
	/// </summary>
	private void Update()
	{

		float time = Time.deltaTime;

		mCutScene.SceneUpdate(time, true);
		// The countdown receives RealTime.deltaTime, not the Time.deltaTime given to the scene.
		mLayerControllCutScene.UpdateLeftTime(RealTime.deltaTime);
	}

	/// <summary>
	/// 演出プレイ後更新(フレーム単位)
	/// </summary>
	private void LateUpdate()
	{
		float time = Time.deltaTime;

		mCutScene.SceneLateUpdate(time);
	}

	/// <summary>
	/// 破棄
	/// </summary>
	private void OnDestroy()
	{
		mCutScene.SceneRelease();
	}

	/// <summary>
	/// リプレイボタンを押したとき
	/// </summary>
	void RePlay()
	{
		Time.timeScale = 1;
		mCutScene.ResetMotion();

		CutScenePatternDataMono cutScenePattern = this.gameObject.GetComponent<CutScenePatternDataMono>();
		// For selectable scenes, replay puts the ids back to id 1, the 2-point sub id and the
		// intro type before the flow starts again at STATE_MATCH_SCENE_START.
		if (cutScenePattern.IsControllCutScene)
		{
			cutScenePattern.ControllCutSceneId = 1;
			cutScenePattern.ControllCutSceneSubId = CutSceneDefine.CONTROLL_CUT_SCENE_SUB_ID_2POINT;
			cutScenePattern.ControllCutSceneType = CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_INTRO;
		}

		mLayerControllCutScene.SetActive(false);
		ChangeState(STATE.STATE_MATCH_SCENE_START);
	}

	/// <summary>
	/// スローボタンを押したとき
	/// </summary>
	private void SlowOnOff()
	{
		IsSlowMotion = !IsSlowMotion;

		mSlowLabel.text = "Slow\nOn";
		if (IsSlowMotion == false)
		{
			mSlowLabel.text = "Slow\nOff";
		}
	}

	#endregion Functions
}
