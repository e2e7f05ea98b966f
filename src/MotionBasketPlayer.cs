/*
 * Plays one basketball player's cut-scene motions one update at a time. ChangeMotion loads a
 * CutSceneSequenceData, and each UpdateMotion call routes by motion category and type to a Proc
 * method that runs a small step machine. At step 0 that method switches the animator when the
 * motion differs from the last one and records Duration and a target yaw; later steps add
 * time/Duration to mRatio, turn the player, and call FinishMotion once the ratio reaches 1, which
 * resets the steps and flags. Event callbacks set flags that the running Proc method acts on and
 * clears at its next update, to catch, release or launch the ball, swap hands, or reset the cut
 * scene's shot clock.
 */
using UnityEngine;

/// <summary>
/// Per-player motion driver. InitialMotion must run before ChangeMotion or UpdateMotion, because
/// the Proc methods and UpdateShadow use mPlayerObj and mBallObj without null checks.
/// </summary>
public class MotionBasketPlayer : MonoBehaviour {
	// 内部データ
	private int				mPreviousMotionCategoryId, mPreviousMotionId;
	private int				mCurrentMotionCategoryId, mCurrentMotionId;
	/// <summary>
	/// Step index of the running Proc method. 0 sets up and 1 advances; several methods use 2 so
	/// they finish one update later. Only InitialParam resets it.
	/// </summary>
	private int				mStep;
	/// <summary>
	/// True from ChangeMotion until FinishMotion. UpdateMotion returns it so the caller can tell
	/// when the motion has ended.
	/// </summary>
	private bool			mIsMotionStart;
	/// <summary>
	/// Event flags. Each is set by its callback and cleared by the Proc method that acts on it, so
	/// one event triggers one action. InitialParam clears any flag still set when a motion ends, so
	/// a stale event cannot act on the next motion.
	/// </summary>
	private bool			mIsCalledShootCallback;
	private bool			mIsCalledReceiveCallback;
	private bool			mIsCalledDefenceSuccessCallback;
	private bool			mIsCalledPassCallback;

	/// <summary>
	/// Set by ChangeHandTypeEventCallback. The shoot routines swap the player's hand, move the ball
	/// under the new hand object, then clear it.
	/// </summary>
	private bool			mIsCalledChangeTheBall;
	
	// 一時保存用
	private Vector3			mBezierPoint, mStartPosition, mEndPosition, mDirection, mShadowScale;
    /// <summary>
    /// mRatio is progress through the current motion: 0 at setup, 1 or more when done. mDuration
    /// holds the sequence's Duration and is the divisor for each step.
    /// </summary>
    private float           mRatio, mDuration;
    
    /// <summary>
    /// The player and ball this component moves, and the current sequence entry. The sequence stays
    /// set after a motion finishes, so UpdateMotion keeps updating the shadow between motions.
    /// </summary>
    private BasketPlayerObject     mPlayerObj;
    private BasketBallObject       mBallObj;
    private CutSceneSequenceData   mSequenceData;

    /// <summary>
    /// Cut scene whose shot clock the receive and defence-success callbacks may reset. It may be
    /// null, and both callbacks check for that.
    /// </summary>
    private CutScene mCutScene;

    /// <summary>
    /// Start and target rotation of the current turn. The start is the player's local rotation at
    /// setup; the target is the sequence's Angle in degrees about the Y axis.
    /// </summary>
    private Quaternion mRotationFrom, mRotationTo;

    /// <summary>
    /// Binds the player, ball and cut scene and clears all state. The ids are set to -1, so the
    /// first ChangeAnimation sees a change unless the new category id is also -1. With
    /// mSequenceData null, UpdateMotion returns false and does nothing until ChangeMotion is
    /// called.
    /// </summary>
    public void InitialMotion(BasketPlayerObject playerObj, BasketBallObject ballObj, CutScene cutscene) {
        mSequenceData = null;
        mCutScene = cutscene;

        mPlayerObj = playerObj;
        mBallObj = ballObj;
        mPreviousMotionCategoryId = -1;
        mPreviousMotionId = -1;
        mCurrentMotionCategoryId = -1;
        mCurrentMotionId = -1;
        InitialParam();
    }
	
	/// <summary>
	/// Advances the running motion by time and returns whether it is still running. The Proc
	/// methods divide time by Duration, so time must be in the same unit as Duration. With no
	/// sequence it returns at once and does not update the shadow. After FinishMotion the switch is
	/// skipped, but the shadow still updates every call.
	/// </summary>
	public bool UpdateMotion(float time)
	{
		// Without this guard, the category switch and UpdateShadow would dereference a null
		// sequence or player before the first ChangeMotion.
		if (mSequenceData == null)
			return mIsMotionStart;
		
		// Category ids that match no case, and type ids that a sub-switch does not list, do no
		// work. The motion then stays started until FinishMotion is called from outside.
		if ( mIsMotionStart )
		{
			switch (mSequenceData.MotionCategoryId) {
		        // IDLE has no handler. An IDLE motion therefore never finishes by itself, and
		        // UpdateMotion keeps returning true.
		        case (int)BasketPlayerObject.eMotionCategory.IDLE:
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.SHOOT:
		            UpdateMotionShoot(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.RECEIVE:
		            UpdateMotionReceive(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.PASS:
		            UpdateMotionPass(time);
		            break;
		        // CONTROLL_BALL uses the idle handler, which simply waits out the sequence's
		        // Duration.
		        case (int)BasketPlayerObject.eMotionCategory.CONTROLL_BALL:
		            UpdateMotionIdle(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.DRIBBLE:
		            UpdateMotionDribble(time);
		            break;
		        // MOVE and RUN share one handler, which reads the type id through eMotionRunType
		        // for both.
		        case (int)BasketPlayerObject.eMotionCategory.MOVE:
		        case (int)BasketPlayerObject.eMotionCategory.RUN:
		            UpdateMotionMove(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.DEFENCE:
		            UpdateMotionDefence(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.POSE:
		            UpdateMotionPose(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.REBOUND:
		            UpdateMotionRebound(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.BLOCK:
		            UpdateMotionBlock(time);
		            break;
		        case (int)BasketPlayerObject.eMotionCategory.STEAL:
		            UpdateMotionSteal(time);
		            break;
			}
		}
		
		// 影のスケールが変わるので毎フレームアップデート
		UpdateShadow();
                
		return mIsMotionStart;
	}
    
    /// <summary>
    /// Picks the shoot routine by type. TYPE1 and TYPE2 share ProcMotionShoot1; each later type N
    /// maps to ProcMotionShoot(N-1), for example TYPE11 to ProcMotionShoot10.
    /// </summary>
    private void UpdateMotionShoot(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionShootType.TYPE1:
            case (int)BasketPlayerObject.eMotionShootType.TYPE2:
                ProcMotionShoot1(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE3:
                ProcMotionShoot2(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE4:
                ProcMotionShoot3(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE5:
                ProcMotionShoot4(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE6:
                ProcMotionShoot5(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE7:
                ProcMotionShoot6(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE8:
                ProcMotionShoot7(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE9:
                ProcMotionShoot8(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE10:
                ProcMotionShoot9(time);
                break;
            case (int)BasketPlayerObject.eMotionShootType.TYPE11:
                ProcMotionShoot10(time);
                break;
        }
    }

    /// <summary>
    /// TYPE1 catches while turning toward the sequence angle. TYPE2 catches without turning.
    /// </summary>
    private void UpdateMotionReceive(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionReceiveType.TYPE1:
                ProcMotionReceive1(time);
                break;
            case (int)BasketPlayerObject.eMotionReceiveType.TYPE2:
                ProcMotionReceive2(time);
                break;
        }
    }
	
    /// <summary>
    /// Pass types differ only in how the ball is launched when the pass event fires: TYPE1
    /// straight, TYPE2 projectile, TYPE3 bound.
    /// </summary>
    private void UpdateMotionPass(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionPassType.TYPE1:
                ProcMotionPass1(time);
                break;
            case (int)BasketPlayerObject.eMotionPassType.TYPE2:
                ProcMotionPass2(time);
                break;
            case (int)BasketPlayerObject.eMotionPassType.TYPE3:
                ProcMotionPass3(time);
                break;
        }
    }
    
    /// <summary>
    /// TYPE1 and TYPE2 dribble while turning toward the sequence angle. TYPE3 dribbles without
    /// turning.
    /// </summary>
    private void UpdateMotionDribble(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionDribbleType.TYPE1:
            case (int)BasketPlayerObject.eMotionDribbleType.TYPE2:
                ProcMotionDribble1(time);
                break;
            case (int)BasketPlayerObject.eMotionDribbleType.TYPE3:
                ProcMotionDribble2(time);
                break;
        }
    }

    /// <summary>
    /// Both idle types use the same timed wait, which sets no rotation target.
    /// </summary>
    private void UpdateMotionIdle(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionIdleType.TYPE1:
            case (int)BasketPlayerObject.eMotionIdleType.TYPE2:
                ProcMotionIdle1(time);
                break;
        }
    }

    /// <summary>
    /// TYPE1 and TYPE2 turn toward the sequence angle while the animation plays. TYPE3 only waits
    /// for Duration. The player's position is not changed here.
    /// </summary>
    private void UpdateMotionMove(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionRunType.TYPE1:
            case (int)BasketPlayerObject.eMotionRunType.TYPE2:
                ProcMotionMove1(time);
                break;
            case (int)BasketPlayerObject.eMotionRunType.TYPE3:
                ProcMotionMove2(time);
                break;
        }
    }
    
    /// <summary>
    /// SHIFT and CRUNCH share the turning hold. KICK waits without turning.
    /// </summary>
    private void UpdateMotionDefence(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionDefenceType.SHIFT:
            case (int)BasketPlayerObject.eMotionDefenceType.CRUNCH:
                ProcMotionDefence1(time);
                break;
            case (int)BasketPlayerObject.eMotionDefenceType.KICK:
                ProcMotionDefence2(time);
                break;
        }
    }
    
    /// <summary>
    /// SUCCESS and FAIL hold the ball at one fixed tilt and turn the player. CLAP holds it at
    /// another tilt without turning. POSE turns without touching the ball.
    /// </summary>
    private void UpdateMotionPose(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionPoseType.SUCCESS:
            case (int)BasketPlayerObject.eMotionPoseType.FAIL:
                ProcMotionPose1(time);
                break;
            case (int)BasketPlayerObject.eMotionPoseType.CLAP:
                ProcMotionPose2(time);
                break;
            case (int)BasketPlayerObject.eMotionPoseType.POSE:
                ProcMotionPose3(time);
                break;
        }
        
    }
    
    /// <summary>
    /// TYPE1 and TYPE2 launch the rebound and turn. TYPE3 launches without turning. TYPE4 only
    /// turns. ReceiveEventCallback resets the shot clock for type values up to TYPE3, so that reset
    /// depends on the enum's numeric order.
    /// </summary>
    private void UpdateMotionRebound(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionReboundType.TYPE1:
            case (int)BasketPlayerObject.eMotionReboundType.TYPE2:
                ProcMotionRebound1(time);
                break;
            case (int)BasketPlayerObject.eMotionReboundType.TYPE3:
                ProcMotionRebound2(time);
                break;
            case (int)BasketPlayerObject.eMotionReboundType.TYPE4:
                ProcMotionRebound3(time);
                break;
        }
    }

    /// <summary>
    /// TYPE1/TYPE2 turn and TYPE3 waits, neither touching the ball. TYPE4 catches the ball on
    /// defence success; TYPE5 sends it straight and TYPE6 on a projectile path.
    /// </summary>
    private void UpdateMotionBlock(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionBlockType.TYPE1:
            case (int)BasketPlayerObject.eMotionBlockType.TYPE2:
                ProcMotionBlock1(time);
                break;
            case (int)BasketPlayerObject.eMotionBlockType.TYPE3:
                ProcMotionBlock2(time);
                break;
            case (int)BasketPlayerObject.eMotionBlockType.TYPE4:
                ProcMotionBlock3(time);
                break;
            case (int)BasketPlayerObject.eMotionBlockType.TYPE5:
                ProcMotionBlock4(time);
                break;
            case (int)BasketPlayerObject.eMotionBlockType.TYPE6:
                ProcMotionBlock5(time);
                break;
        }
    }
    
    /// <summary>
    /// TYPE1/TYPE2 turn and TYPE3 waits, neither touching the ball. On defence success, TYPE4
    /// catches the ball, TYPE5 sends it straight and TYPE6 bounces it.
    /// </summary>
    private void UpdateMotionSteal(float time)
    {
        switch (mSequenceData.MotionTypeId)
        {
            case (int)BasketPlayerObject.eMotionStealType.TYPE1:
            case (int)BasketPlayerObject.eMotionStealType.TYPE2:
                ProcMotionSteal1(time);
                break;
            case (int)BasketPlayerObject.eMotionStealType.TYPE3:
                ProcMotionSteal2(time);
                break;
            case (int)BasketPlayerObject.eMotionStealType.TYPE4:
                ProcMotionSteal3(time);
                break;
            case (int)BasketPlayerObject.eMotionStealType.TYPE5:
                ProcMotionSteal4(time);
                break;
            case (int)BasketPlayerObject.eMotionStealType.TYPE6:
                ProcMotionSteal5(time);
                break;
        }
    }
	
	public void ReleaseMotion()
	{
	}
	
	/// <summary>
	/// Stores the new sequence, moves the current ids into previous, and marks the motion started.
	/// mStep and the flags are not reset here. The new motion starts at step 0 only if the last one
	/// finished or InitialMotion ran; otherwise the Proc method continues from the old step. A null
	/// argument throws when MotionCategoryId is read.
	/// </summary>
	public void ChangeMotion(CutSceneSequenceData data)
	{
        mSequenceData = data;
		mPreviousMotionCategoryId = mCurrentMotionCategoryId;
		mPreviousMotionId = mCurrentMotionId;
		mCurrentMotionCategoryId = mSequenceData.MotionCategoryId;
		mCurrentMotionId = mSequenceData.MotionId;
		mIsMotionStart = true;
	}
	
	/// <summary>
	/// Resets all step state. mSequenceData and the motion ids are kept, so the next
	/// ChangeAnimation can compare against them.
	/// </summary>
	public void FinishMotion()
	{
		InitialParam();
	}
	
	/// <summary>
	/// Resets the step machine, the progress and every event flag. Setting mIsMotionStart false is
	/// what makes UpdateMotion report completion. The rotation fields are not touched; each Proc
	/// setup step overwrites the ones it uses.
	/// </summary>
	private void InitialParam()
	{
		mStep            = 0;
		mStartPosition   = Vector3.zero;
		mEndPosition     = Vector3.zero;
		mDirection       = Vector3.zero;
		mRatio           = 0.0f;
		mDuration        = 0.0f;
		mIsMotionStart   = false;
		
		mIsCalledShootCallback    = false;
		mIsCalledReceiveCallback  = false;
		mIsCalledPassCallback     = false;
		mIsCalledDefenceSuccessCallback = false;
		
		mIsCalledChangeTheBall = false;
	}
	
	/// <summary>
	/// Plays a squeal with 1-in-20 odds, then asks AnimationControll to switch animation only when
	/// the category or the motion id differs from the previous motion. Returns true when it
	/// switched; several Proc methods reattach the ball only on true. Example: previous (2,5) and
	/// current (2,5) gives false; (2,6) or (3,5) gives true.
	/// </summary>
	private bool ChangeAnimation() {
		// The integer overload of Random.Range excludes the upper bound, so ran is 0 to 19 and
		// exactly one value triggers the squeal.
		int ran = UnityEngine.Random.Range(0, 20);
		if(ran == 0) {
			PlaySqueal();
		}
		bool result = false;
		// A category change alone is enough to switch, even when the motion id is unchanged.
		if ( mPreviousMotionCategoryId != mCurrentMotionCategoryId ) {
			AnimationControll.ChangeAnimation(mPlayerObj.GetAnimator(),
                mCurrentMotionCategoryId, mCurrentMotionId);
            result = true;
		} else {
            if (mPreviousMotionId != mCurrentMotionId ) {
				AnimationControll.ChangeAnimation(mPlayerObj.GetAnimator(),
                    mCurrentMotionCategoryId, mCurrentMotionId);                
                result = true;
			}
		}
		return result;
	}
	
	private void  UpdateShadow()
	{
		if ( mPlayerObj.GetShadowObject() == null ) {
			return ;
		}
		// Reads the current scale only to reuse the vector; all three components are then
		// overwritten.
		mShadowScale = mPlayerObj.GetShadowObject().transform.localScale;
		// Width falls by 100 for each unit the root rises above 0.658241. At y 0.658241 it is 256,
		// at 1.658241 it is 156, and below 0.658241 it exceeds 256. Nothing clamps it, so a root
		// above about 3.218 gives a negative width.
		float bgSize = 256.0f - (mPlayerObj.GetRootObject().transform.localPosition.y - 0.658241f)*100.0f;
		mShadowScale.x = bgSize;
		mShadowScale.y = 0.1f;
		mShadowScale.z = bgSize;
		mPlayerObj.GetShadowObject().transform.localScale = mShadowScale;

		// Shadow yaw is the negative of the player's local yaw plus 45 degrees. For example, a
		// player yaw of 90 gives a shadow yaw of -45.
		mPlayerObj.GetShadowObject().transform.localRotation = Quaternion.Euler(0.0f, -mPlayerObj.GetTransform().localRotation.eulerAngles.y + 45.0f, 0.0f);
	}
		
	/// <summary>
	/// Slerps the player's local rotation from 'from' toward 'to'. Quaternion.Slerp clamps ratio to
	/// 0..1, so ratios past 1 hold the target.
	/// </summary>
	private void RotatePlayer(float ratio, Quaternion from, Quaternion to)
	{
		// The rotation is written only at a time scale of exactly 1. At any other scale the
		// callers still advance the ratio, so the player keeps its last written rotation and jumps
		// to the current ratio at the next update run at scale 1.
		if ( Time.timeScale == 1.0f ) {
			mPlayerObj.GetTransform().localRotation = Quaternion.Slerp(from, to, ratio);
		}
	}
    
    /// <summary>
    /// Records that the shoot event fired. Shoot routines launch or dunk the ball at their next
    /// timed update and clear the flag.
    /// </summary>
    private void ShootEventCallback() {
        mIsCalledShootCallback = true;
    }
	
	/// <summary>
	/// Records the pass event for the pass routines, which launch the ball at their next step-1
	/// update.
	/// </summary>
	private void PassEventCallback() {
        mIsCalledPassCallback = true;
    }
	
    

	/// <summary>
	/// Sets the receive flag first, so the Proc method still catches the ball when the cut scene or
	/// sequence is missing. After that, the shot clock is reset to its maximum only for REBOUND
	/// sequences.
	/// </summary>
	private void ReceiveEventCallback()
	{
		mIsCalledReceiveCallback = true;

		if (mCutScene == null) return;
       
		if (mSequenceData == null) return;

		if (mSequenceData.MotionCategoryId != (int)BasketPlayerObject.eMotionCategory.REBOUND) return;

		               
		// Integer comparison: every rebound type whose value is no greater than TYPE3 resets the
		// clock.
		if (mSequenceData.MotionTypeId <= (int)BasketPlayerObject.eMotionReboundType.TYPE3)
		{
			mCutScene.SetShotClockMax();
		}
		
	}
	
	/// <summary>
	/// Sets the defence-success flag before any check, so the catch or launch still happens without
	/// a cut scene. The shot clock is reset only for BLOCK or STEAL sequences.
	/// </summary>
	private void DefenceSuccessEventCallback(){
		mIsCalledDefenceSuccessCallback = true;

		if (mCutScene == null) return;
		
		if (mSequenceData == null) return;
	
		if (mSequenceData.MotionCategoryId == (int)BasketPlayerObject.eMotionCategory.BLOCK
			|| mSequenceData.MotionCategoryId == (int)BasketPlayerObject.eMotionCategory.STEAL) 
		{
			// Both categories are compared against the integer value of eMotionBlockType.TYPE4,
			// including STEAL sequences.
			if (mSequenceData.MotionTypeId >= (int)BasketPlayerObject.eMotionBlockType.TYPE4)
			{
				mCutScene.SetShotClockMax();
			}
			
		}
	}
	
	/// <summary>
	/// Flags a swap of the ball hand for the shoot routines to carry out.
	/// </summary>
	private void ChangeHandTypeEventCallback() {
        mIsCalledChangeTheBall = true;
    }
	
    
    /// <summary>
    /// In a match, Random.Range(0, 3) yields 0, 1 or 2, picking one of three catch sounds with
    /// equal odds. Training always plays its single catch sound. Any other scene stays silent.
    /// </summary>
    private void PlayBallCatchSound()
    {
        if (Singleton<GameStateManager>.Instance.Scene == GameScene.Match)
        {
            int ran = UnityEngine.Random.Range(0, 3);
            switch (ran)
            {
                case 0:
                    SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CATCH_1.GetLabel());
                    break;
                case 1:
                    SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CATCH_2.GetLabel());
                    break;
                case 2:
                    SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CATCH_3.GetLabel());
                    break;
            }
        }
        else if (Singleton<GameStateManager>.Instance.Scene == GameScene.Training)
        {
            SoundManager.Instance.PlaySe(SOUND_LIST.SE.TRAINING_CATCH_THE_BALL.GetLabel());
        }
    }
	
	/// <summary>
	/// Match-only squeal, one of three picked at random, reached through ChangeAnimation's 1-in-20
	/// roll.
	/// </summary>
	private void PlaySqueal() {
        if (Singleton<GameStateManager>.Instance.Scene != GameScene.Match) return;
        
        int ran = UnityEngine.Random.Range(0, 3);
        switch(ran){
		case 0:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.SQUEAL_ONE_1.GetLabel());
			break;
		case 1:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.SQUEAL_ONE_2.GetLabel());
			break;
		case 2:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.SQUEAL_ONE_3.GetLabel());
			break;
		}
    }
    
    /// <summary>
    /// Match-only rim sound. Random.Range(0, 2) yields 0 or 1, choosing between two clips. Called
    /// when a rebound trajectory starts.
    /// </summary>
    private void PlayCrashedRimSE()
    {
        if (Singleton<GameStateManager>.Instance.Scene != GameScene.Match) return;

        int ran = UnityEngine.Random.Range(0, 2);
        switch(ran){
            case 0:
                SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CRASH_RIM_1.GetLabel());
                break;
            case 1:
                SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CRASH_RIM_2.GetLabel());
                break;
        }
    }

    //----------------------------------------------
    // A set of motion processing
    //----------------------------------------------
	
	/// <summary>
	/// Proc motion player.
	/// 直立不動（プレイヤー同士での睨み合い）
	/// </summary>
    private void ProcMotionDefence1(float time) {
        // Step 0 starts the animation and captures the start and target yaw. Step 1 advances the
        // ratio and turns the player until the ratio reaches 1. Example: Duration 0.5 with time
        // 0.1 per update adds 0.2 each time, so about five step-1 updates finish the motion.
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			// The start is read when the motion begins, not taken from the last target, so a turn
			// cut short earlier resumes from where the player is now.
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
            // FinishMotion runs in the same update that reaches 1. UpdateMotion therefore returns
            // false on that call.
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
		
    /// <summary>
    /// Same timing as ProcMotionDefence1 but without a turn: the player keeps its facing for
    /// Duration.
    /// </summary>
    private void ProcMotionDefence2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mRatio = 0.0f;
			mDuration = mSequenceData.Duration;
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
	
    /// <summary>
    /// Turns like ProcMotionBlock1. When the defence-success flag is seen, it plays a catch sound,
    /// moves the ball under the player's hand object and ends the ball's own motion.
    /// </summary>
    private void ProcMotionBlock3(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			// Checked every step-1 update. An event that arrives after the ratio reaches 1 is
			// cleared by FinishMotion without effect.
			if ( mIsCalledDefenceSuccessCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledDefenceSuccessCallback = false;
			}
			
			
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
    	}
	}
	
	/// <summary>
	/// On defence success, turns the ball's animator off, starts a straight trajectory from the
	/// sequence data, and calls ChangeOrginParentExceptPosition.
	/// </summary>
	private void ProcMotionBlock4(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledDefenceSuccessCallback ) {
				PlayBallCatchSound();
				mBallObj.AnimatorOff();
				mBallObj.StartMotionStraight(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledDefenceSuccessCallback = false;
			}
			
			
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
    	}
	}
	
	/// <summary>
	/// Same as ProcMotionBlock4, but the ball takes StartMotionProjectilMotion.
	/// </summary>
	private void ProcMotionBlock5(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledDefenceSuccessCallback ) {
				PlayBallCatchSound();
				mBallObj.AnimatorOff();
				mBallObj.StartMotionProjectilMotion(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledDefenceSuccessCallback = false;
			}
			
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
    	}
	}

    /// <summary>
    /// Timed block that only turns the player. A defence-success event is never read here, and
    /// FinishMotion clears it.
    /// </summary>
    private void ProcMotionBlock1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
		
    /// <summary>
    /// Timed block with neither a turn nor any ball handling.
    /// </summary>
    private void ProcMotionBlock2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mRatio = 0.0f;
			mDuration = mSequenceData.Duration;
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
	
	/// <summary>
	/// Step 0 moves the ball under the player's root object only when both the player's and the
	/// ball's animation changed. Because &amp;&amp; short-circuits, ChangeBallAnimation is not even
	/// called when the player's animation was unchanged, so repeating the same dribble leaves the
	/// ball as it is. Step 1 turns the player over Duration.
	/// </summary>
	private void ProcMotionDribble1(float time)
	{
		switch (mStep) {
        case 0:
            if ( ChangeAnimation() && mBallObj.ChangeBallAnimation(mSequenceData.MotionCategoryId, mSequenceData.MotionId) ) {
				mBallObj.ChangeParent(mPlayerObj.gameObject);
			}
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
	}
	
	/// <summary>
	/// Same ball handling as ProcMotionDribble1, without a turn.
	/// </summary>
	private void ProcMotionDribble2(float time)
	{
		switch (mStep) {
        case 0:
            if ( ChangeAnimation() && mBallObj.ChangeBallAnimation(mSequenceData.MotionCategoryId, mSequenceData.MotionId) ) {
				mBallObj.ChangeParent(mPlayerObj.gameObject);
			}
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
	}
    
	/// <summary>
	/// 待機状態
	/// </summary>
    private void ProcMotionIdle1(float time) {
        // Waits Duration with the current animation. It sets no rotation target and leaves the
        // ball alone.
        switch (mStep) {
        case 0:
            ChangeAnimation();
            
            mDuration = mSequenceData.Duration;
            mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
		break;
        }
    }
    
    
    /// <summary>
    /// Turns the player toward the sequence angle over Duration while the move animation plays.
    /// </summary>
    private void ProcMotionMove1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mDuration	= mSequenceData.Duration;
            mRatio      = 0.0f;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
			break;
        case 1:
            mRatio += time/mDuration;
            RotatePlayer(mRatio, mRotationFrom, mRotationTo);
		
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
    
    /// <summary>
    /// Waits Duration with the move animation and no turn.
    /// </summary>
    private void ProcMotionMove2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mDuration	= mSequenceData.Duration;
            mRatio      = 0.0f;
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
	
    /// <summary>
    /// Step 0 puts the ball in the hand with its idle animation. Step 1 turns the player and, when
    /// the pass event fires, sends the ball on a straight path. When the ratio reaches 1, step 2 is
    /// set, and FinishMotion runs on the following update, so completion is reported one update
    /// later.
    /// </summary>
    public void ProcMotionPass1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mBallObj.ChangeAnimationIdle();
			mBallObj.ChangeParent(mPlayerObj.GetHandObject());
			mDuration	= mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mRatio = 0.0f;
            mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			// A pass event that arrives during step 2 is not acted on, because that step only
			// finishes and FinishMotion clears the flag.
			if ( mIsCalledPassCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionStraight(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledPassCallback = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		break;
        case 2:
			FinishMotion();
			break;
        }
    }
	
    /// <summary>
    /// Same flow as ProcMotionPass1, but the ball takes StartMotionProjectilMotion on release.
    /// </summary>
    public void ProcMotionPass2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mBallObj.ChangeAnimationIdle();
			mBallObj.ChangeParent(mPlayerObj.GetHandObject());
			mDuration	= mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mRatio = 0.0f;
            mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledPassCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionProjectilMotion(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledPassCallback = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		break;
        case 2:
			FinishMotion();
			break;
        }
    }
	
	/// <summary>
	/// Same flow as ProcMotionPass1, but the ball is released with StartMotionBound.
	/// </summary>
	public void ProcMotionPass3(float time)
	{
		switch (mStep) {
        case 0:
            ChangeAnimation();
			mBallObj.ChangeAnimationIdle();
			mBallObj.ChangeParent(mPlayerObj.GetHandObject());
			mDuration	= mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mRatio = 0.0f;
            mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledPassCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionBound(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledPassCallback = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		break;
        case 2:
			FinishMotion();
			break;
        }
	}
	
	/// <summary>
	/// Turns the ball's animator off, puts the ball in the hand at a fixed local tilt, and turns
	/// the player for Duration. The ball is still under the hand object when the motion ends.
	/// </summary>
	private void ProcMotionPose1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mBallObj.AnimatorOff();
			mBallObj.ChangeParent(mPlayerObj.GetHandObject());
			mBallObj.transform.localRotation = Quaternion.Euler(-10.0f, -15.0f, -120.0f);
			
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
            RotatePlayer(mRatio, mRotationFrom, mRotationTo);
            
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
			
            break;
        }
    }
	
	/// <summary>
	/// Like ProcMotionPose1 with a different fixed tilt and no turn.
	/// </summary>
	private void ProcMotionPose2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mBallObj.AnimatorOff();
			mBallObj.ChangeParent(mPlayerObj.GetHandObject());
			mBallObj.transform.localRotation = Quaternion.Euler(-10.0f, 60.0f, 0.0f);
			
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
	
	
	/// <summary>
	/// 直立不動（プレイヤー同士での睨み合い）
	/// </summary>
    private void ProcMotionPose3(float time) {
        // Turns the player for Duration without touching the ball.
        switch (mStep) {
        case 0:
            ChangeAnimation();
            
            mDuration = mSequenceData.Duration;
            mRatio = 0.0f;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
            RotatePlayer(mRatio, mRotationFrom, mRotationTo);
            
            if ( mRatio>=1.0f ) {
				FinishMotion();
			}
			
            break;
        }
    }
	
	
    /// <summary>
    /// Step 0 plays the rim sound, turns the ball's animator off, starts its rebound trajectory and
    /// calls ChangeOrginParentExceptPosition, in the same update as the animation change. Step 1
    /// turns the player and, on the receive event, moves the ball under the hand and ends its
    /// motion.
    /// </summary>
    private void ProcMotionRebound1(float time) {
		
        switch (mStep) {
        case 0:
            ChangeAnimation();
            
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            PlayCrashedRimSE();
            mBallObj.AnimatorOff();
            mBallObj.StartMotionProjectilMotionForRebound(mSequenceData);
            mBallObj.ChangeOrginParentExceptPosition();
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledReceiveCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
			}
			
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            
            break;
        }
    }
    
    /// <summary>
    /// Same launch and catch as ProcMotionRebound1, but without a turn. The rotation fields keep
    /// old values and are not used.
    /// </summary>
    private void ProcMotionRebound2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();

			mRatio = 0.0f;
			mDuration = mSequenceData.Duration;
			
            PlayCrashedRimSE();
            mBallObj.AnimatorOff();
            mBallObj.StartMotionProjectilMotionForRebound(mSequenceData);
            mBallObj.ChangeOrginParentExceptPosition();
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
			
			
			if ( mIsCalledReceiveCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
			}
			
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
	
	/// <summary>
	/// Turns the player only. A receive event is cleared without moving the ball.
	/// </summary>
	private void ProcMotionRebound3(float time) {
		
        switch (mStep) {
        case 0:
            ChangeAnimation();
            
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledReceiveCallback ) {
				mIsCalledReceiveCallback = false;
			}
			
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            
            break;
        }
    }
	
	
    /// <summary>
    /// Turns while waiting for the receive event. On that event it ends the ball's motion, moves
    /// the ball under the hand and plays the catch sound.
    /// </summary>
    private void ProcMotionReceive1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			// Checked before the division. With Duration 0, time/0 gives infinity, or NaN when
			// time is 0, and NaN never satisfies the >= 1 test. Instead the ball is taken into the
			// hand and the motion ends in this update.
			if (mDuration == 0.0f) {
                mBallObj.FinishMotion();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledReceiveCallback = false;
				FinishMotion();
				return;
			}
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledReceiveCallback ) {
				mBallObj.FinishMotion();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledReceiveCallback = false;
				PlayBallCatchSound();
			}
			
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
		break;
        }
    }
    
    /// <summary>
    /// Same as ProcMotionReceive1, including the zero-Duration shortcut, but without a turn.
    /// </summary>
    private void ProcMotionReceive2(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			if (mDuration == 0.0f) {
                mBallObj.FinishMotion();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledReceiveCallback = false;
				FinishMotion();
				return;
			}
			mRatio += time/mDuration;
			
			if ( mIsCalledReceiveCallback ) {
				mBallObj.FinishMotion();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledReceiveCallback = false;
				PlayBallCatchSound();
			}
			
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
		break;
        }
    }
    
	
    /// <summary>
    /// Step 0 moves the ball into the hand with its idle animation. Step 1 spends one update doing
    /// nothing, so progress starts one update later. Step 2 handles at most one event per update,
    /// in the order receive, shoot, hand change, and finishes directly when the ratio reaches 1.
    /// The dunk here is started without ChangeOrginParentExceptPosition.
    /// </summary>
    private void ProcMotionShoot1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			mBallObj.ChangeParent(mPlayerObj.GetHandObject());
			mBallObj.ChangeAnimationIdle();
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			// One update with no progress between setup and the timed step.
			mStep = 2;
			break;
        case 2:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			// Else-if chain: if receive and shoot both fire before the same update, the catch runs
			// now and the shot on the next update, unless the ratio finishes the motion first.
			if ( mIsCalledReceiveCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
			}
			else if ( mIsCalledShootCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionDunkShoot(); // ダンクシュート開始
				mIsCalledShootCallback = false;
			}
			else if( mIsCalledChangeTheBall ) {
				// Toggles the hand: right becomes left, and any other hand becomes right. The ball
				// is then moved under the new hand object.
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
		break;
        }
    }
    
	
    /// <summary>
    /// Step 0 reattaches and idles the ball only when the animation actually changed. Step 1 turns
    /// the player and, on the shoot event, launches StartMotionFieldShoot_CleanShoot. A shoot event
    /// takes priority over a hand change in the same update. There is no receive branch.
    /// </summary>
    private void ProcMotionShoot2(float time) {
        switch (mStep) {
        case 0:
            if (ChangeAnimation()) {
                mBallObj.ChangeAnimationIdle();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
            }
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
		if ( mIsCalledShootCallback ) {
			mBallObj.AnimatorOff();
			mBallObj.StartMotionFieldShoot_CleanShoot(mSequenceData);
			mBallObj.ChangeOrginParentExceptPosition();
			mIsCalledShootCallback = false;
		}
		else if (mIsCalledChangeTheBall) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
		}
			
		if ( mRatio>=1.0f ) {
			mStep = 2;
		}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
    }
	
    /// <summary>
    /// Leaves the ball untouched at setup. A receive event attaches the ball to the hand. A shoot
    /// event starts a dunk and then calls ChangeOrginParentExceptPosition, unlike ProcMotionShoot1.
    /// </summary>
    private void ProcMotionShoot3(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			if ( mIsCalledReceiveCallback ) {
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
				PlayBallCatchSound();
				
			}
			else if ( mIsCalledShootCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionDunkShoot(); // ダンクシュート開始
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledShootCallback = false;
			}
			else if( mIsCalledChangeTheBall ) {
				
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
		
    }
	
    /// <summary>
    /// Like ProcMotionShoot3 in setup and receive handling, but the shoot event launches
    /// StartMotionFieldShoot_CleanShoot with the sequence data.
    /// </summary>
    private void ProcMotionShoot4(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			if ( mIsCalledReceiveCallback ) {
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
				PlayBallCatchSound();
				
			}
			else if ( mIsCalledShootCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionFieldShoot_CleanShoot(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledShootCallback = false;
			}
			else if( mIsCalledChangeTheBall ) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
    }
    
	
    /// <summary>
    /// Same as ProcMotionShoot2 except that the shoot event launches
    /// StartMotionFieldShoot_BankShoot.
    /// </summary>
    private void ProcMotionShoot5(float time) {
        switch (mStep) {
        case 0:
            if (ChangeAnimation()) {
                mBallObj.ChangeAnimationIdle();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
            }
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
            if ( mIsCalledShootCallback ) {
                mBallObj.AnimatorOff();
                mBallObj.StartMotionFieldShoot_BankShoot(mSequenceData);
                mBallObj.ChangeOrginParentExceptPosition();
                mIsCalledShootCallback = false;
            }
			else if( mIsCalledChangeTheBall ) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
        
    }
	
    /// <summary>
    /// Like ProcMotionShoot4, but the shoot event launches StartMotionFieldShoot_BankShoot.
    /// </summary>
    private void ProcMotionShoot6(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			if ( mIsCalledReceiveCallback ) {
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
				PlayBallCatchSound();
				
			}
			else if ( mIsCalledShootCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionFieldShoot_BankShoot(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledShootCallback = false;
			}
			else if( mIsCalledChangeTheBall ) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
    }
	
    /// <summary>
    /// Same as ProcMotionShoot2 except that the shoot event launches StartMotionFieldShoot_Fail.
    /// </summary>
    private void ProcMotionShoot7(float time) {
        switch (mStep) {
        case 0:
            if (ChangeAnimation()) {
                mBallObj.ChangeAnimationIdle();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
            }
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
            if ( mIsCalledShootCallback ) {
                mBallObj.AnimatorOff();
                mBallObj.StartMotionFieldShoot_Fail(mSequenceData);
                mBallObj.ChangeOrginParentExceptPosition();
                mIsCalledShootCallback = false;
            }
            else if( mIsCalledChangeTheBall ) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
        
    }
	
    /// <summary>
    /// Like ProcMotionShoot4, but the shoot event launches StartMotionFieldShoot_Fail.
    /// </summary>
    private void ProcMotionShoot8(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			if ( mIsCalledReceiveCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
				
			}
			else if ( mIsCalledShootCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionFieldShoot_Fail(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledShootCallback = false;
			}
			else if( mIsCalledChangeTheBall ) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
        
    }
	
	/// <summary>
	/// Step 0 matches ProcMotionRebound1: rim sound and rebound trajectory. In step 1, a receive
	/// event catches the ball, and a later shoot event starts a dunk without calling
	/// ChangeOrginParentExceptPosition. Reaching ratio 1 defers FinishMotion to step 2.
	/// </summary>
	private void ProcMotionShoot9(float time)
	{
		switch (mStep) {
        case 0:
            ChangeAnimation();
            
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            PlayCrashedRimSE();
            mBallObj.AnimatorOff();
            mBallObj.StartMotionProjectilMotionForRebound(mSequenceData);
            mBallObj.ChangeOrginParentExceptPosition();
            mStep = 1;
            break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledReceiveCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledReceiveCallback = false;
			}
			else if ( mIsCalledShootCallback ) {
				mBallObj.AnimatorOff();
				mBallObj.StartMotionDunkShoot(); // ダンクシュート開始
				mIsCalledShootCallback = false;
			}
			else if( mIsCalledChangeTheBall ) {
				
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
			break;
		case 2:
			FinishMotion();
		break;
        }
	}
	
	/// <summary>
	/// Same as ProcMotionShoot2 except that the shoot event launches
	/// StartMotionFieldShootFailBounding.
	/// </summary>
	private void ProcMotionShoot10(float time) {
        switch (mStep) {
        case 0:
            if (ChangeAnimation()) {
                mBallObj.ChangeAnimationIdle();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
            }
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mDuration = mSequenceData.Duration;
			mRatio = 0.0f;
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
            if ( mIsCalledShootCallback ) {
                mBallObj.AnimatorOff();
                mBallObj.StartMotionFieldShootFailBounding(mSequenceData);
                mBallObj.ChangeOrginParentExceptPosition();
                mIsCalledShootCallback = false;
            }
            else if( mIsCalledChangeTheBall ) {
				if( mPlayerObj.IsRightHand() ) {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.LEFT);
				}
				else {
					mPlayerObj.ChangeHandType((int)BasketPlayerObject.eHandType.RIGHT);
				}
				
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mIsCalledChangeTheBall = false;
			}
			
			if ( mRatio>=1.0f ) {
				mStep = 2;
			}
		
        break;
		case 2:
			FinishMotion();
		break;
        }
        
    }
    
	
    /// <summary>
    /// Timed steal that only turns the player. Defence-success events are not read here, and
    /// FinishMotion clears them.
    /// </summary>
    private void ProcMotionSteal1(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mStep = 1;
			break;
        case 1:
            
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
		break;
        }
    }
	
    /// <summary>
    /// Timed steal with neither a turn nor any ball handling.
    /// </summary>
    private void ProcMotionSteal2(float time) {
        switch (mStep) {
        case 0:
            
            ChangeAnimation();
			 
			mRatio = 0.0f;
			mDuration = mSequenceData.Duration;
            mStep = 1;
            break;
        case 1:
            
			mRatio += time/mDuration;
			if ( mRatio>=1.0f ) {
				FinishMotion();
			}
            break;
        }
    }
    
    /// <summary>
    /// Turns the player. On defence success, it plays the catch sound, moves the ball under the
    /// hand and ends the ball's motion.
    /// </summary>
    private void ProcMotionSteal3(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
            mRatio = 0.0f;
            mDuration = mSequenceData.Duration;
			mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
			mStep = 1;
			break;
        case 1:
			mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledDefenceSuccessCallback ) {
				PlayBallCatchSound();
				mBallObj.ChangeParent(mPlayerObj.GetHandObject());
				mBallObj.FinishMotion();
				mIsCalledDefenceSuccessCallback = false;
			}
			
            if ( mRatio >= 1.0f ) {
				FinishMotion();
			}
            
            break;
        }
    }
    
    /// <summary>
    /// Turns the player. On defence success, it sends the ball on a straight path and calls
    /// ChangeOrginParentExceptPosition.
    /// </summary>
    private void ProcMotionSteal4(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			
			mRatio = 0.0f;
			mDuration = mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledDefenceSuccessCallback ) {
				PlayBallCatchSound();
				mBallObj.AnimatorOff();
				mBallObj.StartMotionStraight(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledDefenceSuccessCallback = false;
			}
			
			if ( mRatio >= 1.0f ) {
				FinishMotion();
			}
            
            break;
        }
    }
    
    /// <summary>
    /// Same as ProcMotionSteal4, but the ball is released with StartMotionBound.
    /// </summary>
    private void ProcMotionSteal5(float time) {
        switch (mStep) {
        case 0:
            ChangeAnimation();
			
			mRatio = 0.0f;
			mDuration = mSequenceData.Duration;
            mRotationFrom = mPlayerObj.GetTransform().localRotation;
            mRotationTo = Quaternion.AngleAxis(mSequenceData.Angle, new Vector3(0, 1, 0));
            
            mStep = 1;
            break;
        case 1:
            mRatio += time/mDuration;
			RotatePlayer(mRatio, mRotationFrom, mRotationTo);
			
			if ( mIsCalledDefenceSuccessCallback ) {
				PlayBallCatchSound();
				mBallObj.AnimatorOff();
				mBallObj.StartMotionBound(mSequenceData);
				mBallObj.ChangeOrginParentExceptPosition();
				mIsCalledDefenceSuccessCallback = false;
			}
			
			if ( mRatio >= 1.0f ) {
				FinishMotion();
			}
            
            break;
        }
    }
}
