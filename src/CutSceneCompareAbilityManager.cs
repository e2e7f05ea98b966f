/*
 * Slides two ability boards and an attack-success board onto the screen and back off, driven by
 * repeated calls to UpdateCompareAbility with a time step. The two setup methods only stage data
 * and raise flags. The update applies the staged pair to the boards once both flags are up. From
 * STATE_NONE with nothing shown, it starts the slide-in. ResetTarget begins a two-step exit: the
 * target marks fade, then the boards slide back. ChangeState zeroes the step and both ratios, so
 * every phase starts fresh.
 */
using UnityEngine;

public class CutSceneCompareAbilityManager : MonoBehaviour
{
	/// <summary>
	/// Values of mCurrentState: 0 idles or holds the shown boards, 1 slides in, 2 fades the marks
	/// and then slides out.
	/// </summary>
	private const int STATE_NONE		= 0;
	private const int STATE_INTO_SCREEN	= 1;
	private const int STATE_OUT_OF_SCREEN = 2;

	[SerializeField] private CutSceneCompareAbility mOwnAbility;
	[SerializeField] private CutSceneCompareAbility mOpponentAbility;
	[SerializeField] private CutSceneAttackSuccessBoard mAttackSuccessBoard;
	
	/// <summary>
	/// Only the x of each board's local position is animated between these two values; y and z are
	/// read back and kept.
	/// </summary>
	private readonly float SHOW_ABILITY_BOARD_ON_POSITION_X = 200.0f;
	private readonly float SHOW_ABILITY_BOARD_OFF_POSITION_X = -350.0f;
	
	/// <summary>
	/// Raised by the two setup methods. The staged data reaches the boards only once both flags are
	/// true.
	/// </summary>
	private bool mIsOwnChangeOn = false;
	private bool mIsOpponentChangeOn = false;

	private CompareAbilityData mOwnAbilityData = new CompareAbilityData();
	private CompareAbilityData mOpponentAbilityData = new CompareAbilityData();
	
	/// <summary>
	/// mRatio drives the slide and also times the exit wait. mAlphaRatio advances three times as
	/// fast, so with a step of 0.1 per call it clamps to 1 on the fourth call, while mRatio needs
	/// ten calls.
	/// </summary>
	private int mCurrentState = 0;
	private int mStep = 0;
	private float mRatio = 0.0f;
	private float mAlphaRatio = 0.0f;
	
	/// <summary>
	/// mIsShowScreen blocks a new slide-in while the boards are shown. mIsShowSkillName limits the
	/// skill tween to once per applied data pair.
	/// </summary>
	private bool mIsShowScreen = false;
	private bool mIsShowSkillName = false;
	

	public void Initial()
	{
		mCurrentState = STATE_NONE;
		mStep = 0;
		mRatio = 0.0f;
		mAlphaRatio = 0.0f;
		mIsShowScreen = false;
		
		mIsOwnChangeOn = false;
		mIsOpponentChangeOn = false;
		
		mOwnAbility.SetupSelectedTarget(null);
		mOpponentAbility.SetupSelectedTarget(null);
		
		mOwnAbility.SetMarkAlpha(0.0f);
		mOpponentAbility.SetMarkAlpha(0.0f);
	}
	
	/// <summary>
	/// Only stores values; the boards change later in UpdateCompareAbility. Calling this again
	/// before that overwrites the staged record.
	/// </summary>
	public void SetupOwnAbility(int posId, int paramId, int paramValue, int paramBonusValue, GameObject target, string playerName, string skillName, bool isUseSkill)
	{
		mIsOwnChangeOn = true;
		
		mOwnAbilityData.PosId = posId;
		mOwnAbilityData.ParamId = paramId;
		mOwnAbilityData.ParamValue = paramValue;
		mOwnAbilityData.ParamBonusValue = paramBonusValue;
		mOwnAbilityData.PlayerName = playerName;
		mOwnAbilityData.Target = target;
		mOwnAbilityData.SkillName = skillName;
		mOwnAbilityData.IsUseSkill = isUseSkill;
	}
	
	public void SetupOpponentAbility(int posId, int paramId, int paramValue, int paramBonusValue, GameObject target, string playerName, string skillName, bool isUseSkill)
	{
		mIsOpponentChangeOn = true;
		
		mOpponentAbilityData.PosId = posId;
		mOpponentAbilityData.ParamId = paramId;
		mOpponentAbilityData.ParamValue = paramValue;
		mOpponentAbilityData.ParamBonusValue = paramBonusValue;
		mOpponentAbilityData.PlayerName = playerName;
		mOpponentAbilityData.Target = target;
		mOpponentAbilityData.SkillName = skillName;
		mOpponentAbilityData.IsUseSkill = isUseSkill;
	}

	/// <summary>
	/// The board is filled and animated in every case; clutch time only deactivates its GameObject.
	/// </summary>
	public void SetupAttakcSuccessRate(MatchData matchData)
	{
		mAttackSuccessBoard.Initial(matchData);
		mAttackSuccessBoard.gameObject.SetActive(!matchData.isClutchTime);
	}
	
	/// <summary>
	/// Applies both staged records and lowers both flags, so each pair is applied once. Clearing
	/// mIsShowSkillName lets the new pair's skill tween run.
	/// </summary>
	private void SetupCompareAbility()
	{
		mOwnAbility.SetupPositionName(mOwnAbilityData.PosId);
		mOwnAbility.SetupParam(mOwnAbilityData.ParamId, mOwnAbilityData.ParamValue, mOwnAbilityData.ParamBonusValue);
		mOwnAbility.SetupSelectedTarget(mOwnAbilityData.Target);
		mOwnAbility.SetupPlayerName(mOwnAbilityData.PlayerName);
		mOwnAbility.SetupSkillName(mOwnAbilityData.SkillName);
		
		mOpponentAbility.SetupPositionName(mOpponentAbilityData.PosId);
		mOpponentAbility.SetupParam(mOpponentAbilityData.ParamId, mOpponentAbilityData.ParamValue, mOpponentAbilityData.ParamBonusValue);
		mOpponentAbility.SetupSelectedTarget(mOpponentAbilityData.Target);
		mOpponentAbility.SetupPlayerName(mOpponentAbilityData.PlayerName);
		mOpponentAbility.SetupSkillName(mOpponentAbilityData.SkillName);
		
		mIsOwnChangeOn = false;
		mIsOpponentChangeOn = false;
		
		mIsShowSkillName = false;
	}

	/// <summary>
	/// Starts the exit from whatever state is current.
	/// </summary>
	public void ResetTarget()
	{
		ChangeState(STATE_OUT_OF_SCREEN);
	}

	/// <summary>
	/// A phase ends when the summed time steps reach 1.
	/// </summary>
	public void UpdateCompareAbility(float time)
	{
		switch (mCurrentState)
		{
		case STATE_NONE:
			if (mIsShowScreen)
			{
				break;
			}

			// The slide-in starts in the same call that applies the data further down, because the
			// switch runs first.
			if (mIsOwnChangeOn && mIsOpponentChangeOn)
			{
				ChangeState(STATE_INTO_SCREEN);
			}
			break;
		case STATE_INTO_SCREEN:
			mRatio += time;
			if (mRatio >= 1.0f)
			{
				mRatio = 1.0f;
			}
			
			Vector3 pos = mOwnAbility.transform.localPosition;
			pos.x = Util.Lerp.EaseOutQnt(mRatio, SHOW_ABILITY_BOARD_OFF_POSITION_X, SHOW_ABILITY_BOARD_ON_POSITION_X);
			mOwnAbility.transform.localPosition = pos;
			
			pos = mOpponentAbility.transform.localPosition;
			pos.x = Util.Lerp.EaseOutQnt(mRatio, SHOW_ABILITY_BOARD_OFF_POSITION_X, SHOW_ABILITY_BOARD_ON_POSITION_X);
			mOpponentAbility.transform.localPosition = pos;
			
			pos = mAttackSuccessBoard.transform.localPosition;
			pos.x = Util.Lerp.EaseOutQnt(mRatio, SHOW_ABILITY_BOARD_OFF_POSITION_X, SHOW_ABILITY_BOARD_ON_POSITION_X);
			mAttackSuccessBoard.transform.localPosition = pos;
			
			mAlphaRatio += time * 3.0f;
			if (mAlphaRatio >= 1.0f)
			{
				mAlphaRatio = 1.0f;
			}
			
			mOwnAbility.SetMarkAlpha(mAlphaRatio);
			mOpponentAbility.SetMarkAlpha(mAlphaRatio);

			// Returning to STATE_NONE with mIsShowScreen set keeps the boards on screen until
			// ResetTarget.
			if (mRatio >= 1.0f)
			{
				mIsShowScreen = true;
				ChangeState(STATE_NONE);
			}
			break;
		case STATE_OUT_OF_SCREEN:
			// Step 0 fades the marks out over the first third of the phase, then waits until
			// mRatio reaches 1. mRatio is not clamped here because it is reset before step 1.
			if (mStep == 0)
			{
				mRatio += time;
				
				mAlphaRatio += time * 3.0f;
				if (mAlphaRatio >= 1.0f)
				{
					mAlphaRatio = 1.0f;
				}
				
				mOwnAbility.SetMarkAlpha(1.0f - mAlphaRatio);
				mOpponentAbility.SetMarkAlpha(1.0f - mAlphaRatio);
				
				if (mRatio >= 1.0f)
				{
					mStep = 1;
					mRatio = 0.0f;
				}
			}
			else if (mStep == 1)
			{
				mRatio += time;
				if (mRatio >= 1.0f)
				{
					mRatio = 1.0f;
				}
				
				// Same easing call as the slide-in, but with the on and off positions swapped.
				pos = mOwnAbility.transform.localPosition;
				pos.x = Util.Lerp.EaseOutQnt(mRatio, SHOW_ABILITY_BOARD_ON_POSITION_X, SHOW_ABILITY_BOARD_OFF_POSITION_X);
				mOwnAbility.transform.localPosition = pos;
				
				pos = mOpponentAbility.transform.localPosition;
				pos.x = Util.Lerp.EaseOutQnt(mRatio, SHOW_ABILITY_BOARD_ON_POSITION_X, SHOW_ABILITY_BOARD_OFF_POSITION_X);
				mOpponentAbility.transform.localPosition = pos;
				
				pos = mAttackSuccessBoard.transform.localPosition;
				pos.x = Util.Lerp.EaseOutQnt(mRatio, SHOW_ABILITY_BOARD_ON_POSITION_X, SHOW_ABILITY_BOARD_OFF_POSITION_X);
				mAttackSuccessBoard.transform.localPosition = pos;
				
				if (mRatio >= 1.0f)
				{
					// Clearing mIsShowScreen lets the next complete data pair start a new
					// slide-in.
					mIsShowScreen = false;
					ChangeState(STATE_NONE);
				}
			}
			break;
		default:
			break;
		}
		
		// Runs after the switch, so a pair staged while the boards are shown is applied in place,
		// without a new slide.
		if (mIsOwnChangeOn && mIsOpponentChangeOn)
		{
			SetupCompareAbility();
		}

		// Both sides are checked in one pass, so both tweens can start together. The check repeats
		// every call while Time.timeScale is at least 1 or while neither side uses a skill.
		if (!mIsShowSkillName)
		{
			if (mOwnAbilityData.IsUseSkill && Time.timeScale < 1.0f)
			{
				mOwnAbility.StartSkillTween();
				mIsShowSkillName = true;
			}
			if (mOpponentAbilityData.IsUseSkill && Time.timeScale < 1.0f)
			{
				mOpponentAbility.StartSkillTween();
				mIsShowSkillName = true;
			}
		}

		// Runs on every call, whatever the state.
		mOwnAbility.UpdateTargetMark();
		mOpponentAbility.UpdateTargetMark();
	}
	
	/// <summary>
	/// Every transition restarts at step 0 with both ratios at zero.
	/// </summary>
	private void ChangeState(int state)
	{
		mCurrentState = state;
		mStep = 0;
		mRatio = 0.0f;
		mAlphaRatio = 0.0f;
	}
	
	/// <summary>
	/// Per-side record held between a setup call and SetupCompareAbility.
	/// </summary>
	private class CompareAbilityData
	{
		public int PosId;
		public int ParamId;
		public int ParamValue;
		public int ParamBonusValue;
		public string PlayerName;
		public string SkillName;
		public bool IsUseSkill;
		public GameObject Target;
	}
}
