/*
 * Drives a ball object through cut-scene motions as a per-tick state machine. The public Start
 * methods record the start and end points, speed, arc height and gravity, derive a duration from
 * distance over speed, and switch state. FixedUpdateMotion then dispatches to the matching Proc
 * routine, which walks its own mStep counter from setup, through movement, to arrival. Scoring
 * paths call SuccessGoal, which reparents the ball, fires the goal callback and goal animation,
 * and hands off to AfterGoalBounding for a simple gravity-and-bounce fall. Initial must run first,
 * because it caches the transform, home parent, child, shadow and animator that the other methods
 * use.
 */
using UnityEngine;

/// <summary>
/// シーケンスの時に出すボールの情報
/// </summary>
public class BasketBallObject : MonoBehaviour
{
	//ボール用の定数
	private const int		STATE_NONE													= 0;
	/// <summary>
	/// State codes are stored in mCurrentState and dispatched by FixedUpdateMotion. Each state
	/// keeps its own sub-steps in mStep, which ChangeState resets to 0.
	/// </summary>
	private const int		STATE_START													= 1;	//スタート
	private const int		STATE_MOTION_PROJECTILE_MOTION								= 2;	//移動
	private const int		STATE_MOTION_STRAIGHT										= 3;	//直線で移動
	private const int		STATE_MOTION_BOUND											= 4;	//バウンド
	private const int		STATE_DUNK_SHOOT											= 5;	//ダンクシュート
	private const int		STATE_FIELD_CLEAN_SHOOT										= 6;	// フィールドからのクリンシュート
	private const int		STATE_FIELD_BANK_SHOOT										= 7;	//フィールドからボードの反射でゴール
	private const int		STATE_FIELD_CLEAN_SHOOT_FAIL								= 8;	//フィールドからの失敗するクリンシュート
	private const int		STATE_FIELD_CLEAN_SHOOT_FAIL_BOUNDING						= 9;	//ゴールに当たった事により跳ね返ったボール
	private const int		STATE_FINISH												= 10;	//終了

	private Transform		mThisTransform;						//トランスフォームのキャッシュ
	/// <summary>
	/// Control point for the quadratic curve. Step 0 of the arc states sets it to the midpoint of
	/// start and end, raised by mMoveHeight.
	/// </summary>
	private Vector3			mBezierPoint;							//ベジェの制御点
	private Vector3			mStartPosition;							//移動元位置
	private Vector3			mEndPosition;							//移動先位置
	/// <summary>
	/// Landing point of the last failed shot. StartMotionProjectilMotionForRebound begins its arc
	/// from here rather than from the current transform.
	/// </summary>
	private Vector3			mFailPosition;							//失敗時のボールの位置
	private Vector3			mDirection;								//進行方向
	/// <summary>
	/// Velocity used only by AfterGoalBounding: x is horizontal and y is vertical. SuccessGoal and
	/// step 4 of the rim-bounce state seed it.
	/// </summary>
	private Vector3			mVecSpeed;								//速度ベクトル
	/// <summary>
	/// Scratch position reused by ProcMotionBound and AfterGoalBounding to build the next position
	/// before it is written to the transform.
	/// </summary>
	private Vector3 		mPos;
	/// <summary>
	/// Progress along the current leg, from 0 at the start to 1 on arrival. Each tick adds time /
	/// mDuration.
	/// </summary>
	private float			mRatio;									//進行割合
	/// <summary>
	/// Seconds for the leg, derived as distance / speed. For example, 10 units at speed 5 gives 2
	/// seconds, so 0.02-second ticks advance mRatio by 0.01 each.
	/// </summary>
	private float			mDuration;								//移動にかかる時間
	private float			mSpeed;									//スピード
	private float			mMoveHeight;							// 移動時の追加の高さ
	/// <summary>
	/// The Start methods store this value negated, so the per-tick update mSpeed -= mGravitySpeed *
	/// time raises the speed and shortens the leg. A value of zero skips that update entirely.
	/// </summary>
	private float			mGravitySpeed;							// 重力加速度
	private float			mBallSpinSpeed;							// ボールの回転数
	private int				mCurrentState;							// 現在の状態
	/// <summary>
	/// Sub-step within the current state: 0 prepares, 1 moves, and higher values handle arrival and
	/// any follow-up legs.
	/// </summary>
	private int				mStep;									// 内部的な状態遷移
	/// <summary>
	/// Latch so the bounce sound plays once per descent. It is set when the sound plays and cleared
	/// when the ball rises to 0.5 or higher.
	/// </summary>
	private bool			mIsBallBoundSound;						// ボールのバウンド音が鳴ったか
	private Animator		mBallAnimator		= null;				// アニメーション用
	private Animator		mGoalAnimator		= null;				// ゴールのゲームシーン用アニメーター
	private System.Action	mCallbackGoalSuccess;		// ゴールした時に呼ばれるCallback

	// ボールの親の格納用
	private GameObject		mBallParent;
	private GameObject		mBallChild;
	private GameObject		mBallShadow;

	// カットシーンが存在しているか
	private CutScene		mCutScene;

	// ボールの大きさ
	private readonly Vector3 ORIGIN_BALL_SCALE = new Vector3 (1f, 1f, 1f);

	// ボールの地面についている時のボールの高さ
	private readonly float GROUND_BALL_POSITION = 0.17f;

	/// <summary>
	/// 反発係数
	/// </summary>
	private readonly float BALL_BOUND_SPEED_DECREASE_RATE = 0.60f;
	/// <summary>
	/// 与えられた新しいゴールのImanatorでボールを初期化する。
	/// カットシーンでボールを生成時の時にゴールのImanatorが作成されている必要があるため、カットシーンからでないと作成できない。
	/// </summary>
	/// <param name="goalAnimator">ゴールの Imanator</param>
	/// <param name="callbackGoalSuccess">ゴール成功時に呼び出される Callback </param>
	 public void Initial(Animator goalAnimator, System.Action callbackGoalSuccess = null)
	 {
		// The callback is replaced on every call. The cached references below are filled only
		// while still null, so repeated calls reuse them.
		mCallbackGoalSuccess = callbackGoalSuccess;
		if(mThisTransform == null)
			mThisTransform = transform;

		// ゲームシーンで使用する goal アニメーションの取得
		if(mGoalAnimator == null)
		{
			// The goal animator is kept from the first call; once it is set, later arguments are
			// ignored.
			mGoalAnimator = goalAnimator;
		}

		// The ball's parent at initialisation is kept as its home. ChangeOriginParent and
		// SuccessGoal return the ball to it.
		if(mBallParent == null)
			mBallParent = mThisTransform.parent.gameObject;

		if(mBallChild == null)
			mBallChild = mThisTransform.GetChild(0).gameObject;

		if(mBallShadow == null)
		{
			// The shadow is loaded once, attached under the home parent and widened on x and z.
			// UpdateMotion then moves it each frame, and Destroy removes it.
			mBallShadow = ResourceManager.Instance.LoadBallShadow();
			mBallShadow.transform.parent = mBallParent.transform;
			mBallShadow.transform.localPosition = Vector3.zero;
			mBallShadow.transform.localScale = new Vector3(32f, 1f, 32f);
			mBallShadow.transform.localRotation = Quaternion.identity;
		}

		// Reactivating the ball also turns its shadow back on.
		if(!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
			mBallShadow.gameObject.SetActive(true);
		}

		// Clearing the parameters leaves mCurrentState at -1, which no case in FixedUpdateMotion
		// matches. The ball therefore stays idle until a Start method or ChangeState runs.
		InitialParameters();

		// Snaps the ball back to the home parent with zero local position, identity rotation and
		// unit scale.
		ChangeOriginParent();

		// アニメーション読み込み
		if(mBallAnimator == null)
		{
			// The animator is fetched only on the first call, and that is also the only time this
			// method requests the idle animation.
			mBallAnimator		=	this.gameObject.GetComponent<Animator>();
			ChangeAnimationIdle();
		}
	}

	/// <summary>
	/// ボールの設定 ボールを投げるパラメーターを変更する
	/// </summary>
	private void SetBallParameter()
	{
		// ボールの回転を決める
		mThisTransform.localRotation	=	Quaternion.Euler( UnityEngine.Random.Range( 0, 180 ),
														  UnityEngine.Random.Range( 0, 180 ),
														  UnityEngine.Random.Range( 0, 180 ));
		// ボールの回転速度
		mBallSpinSpeed					=	UnityEngine.Random.Range( 3, 7 );

	}
	
	/// <summary>
	/// ボールの回転スピードを変更する
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void ChangeBallSpinSpeed(float speed)
	{
		// FixedUpdateMotion overwrites this value after every tick, so a speed set here lasts only
		// until the next tick.
		mBallSpinSpeed		=	speed;
	}
	
	/// <summary>
    /// Start projectile motion.
    /// 投射止まりの行動を開始させる
    /// </summary>
	/// <param name="data">Data.</param>
	public void StartMotionProjectilMotion(CutSceneSequenceData data)
	{
		// Reads the target and motion values from the sequence data and delegates to the vector
		// overload.
		StartMotionProjectilMotion(new Vector3(data.PosX, data.PosY, data.PosZ),
									data.BallMoveSpeed,
									data.BallMoveHeight,
									data.BallGravitySpeed);
	}

	/// <summary>
    /// Start projectile motion.
    /// 投射止まりの行動を開始させる
    /// </summary>
    /// <param name="endPos">End position.</param>
    /// <param name="speed">Speed.</param>
	/// <param name="moveHeight">Move height.</param>
	/// <param name="gravitySpeed">Gravity speed.</param>
	public void StartMotionProjectilMotion(Vector3 endPos,
									float speed,
									float moveHeight,
									float gravitySpeed)
	{
		// Each Start method randomises the starting rotation and spin factor before recording its
		// leg.
		SetBallParameter();

		// The leg starts from the ball's current world position.
		mStartPosition	=	gameObject.transform.position;
		mEndPosition	=	endPos;

		mSpeed			=	speed;
		mMoveHeight		=	moveHeight;
		mGravitySpeed	=	-gravitySpeed;
		// 投げて地面に着くまでの時間を出す
		var length 		=	Vector3.Distance(mEndPosition, mStartPosition);
		// The ratio-based routines divide by this duration. In states with non-zero gravity, it is
		// recomputed each tick as the speed changes.
		mDuration		=	length / mSpeed;
		
		// ChangeState resets mStep and mRatio, so the next tick runs step 0 of the arc routine.
		ChangeState(STATE_MOTION_PROJECTILE_MOTION);
	}

	/// <summary>
	/// Starts the motion straight.
    /// 直進の行動を開始させる
	/// </summary>
	/// <param name="data">Data.</param>
	public void StartMotionStraight(CutSceneSequenceData data)
	{
		SetBallParameter();

		mStartPosition	=	gameObject.transform.position;
		// Straight and bound legs take no height or gravity, and their routines do not read those
		// fields.
		mEndPosition	=	new Vector3(data.PosX, data.PosY, data.PosZ);

		mSpeed			=	data.BallMoveSpeed;

		var length 		=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration		=	length / mSpeed;

		ChangeState(STATE_MOTION_STRAIGHT);
	}

	/// <summary>
    /// Starts the motion bound.
    /// バウンドの行動を開始させる
    /// </summary>
	/// <param name="data">Data.</param>
	public void StartMotionBound(CutSceneSequenceData data)
	{
		SetBallParameter();

		mStartPosition	=	gameObject.transform.position;
		mEndPosition	=	new Vector3(data.PosX, data.PosY, data.PosZ);

		mSpeed			=	data.BallMoveSpeed;
		
		var length 	=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration		=	length / mSpeed;
		
		// ProcMotionBound moves x and z linearly and takes y from Util.Lerp.BallBound. The bounce
		// sound is also checked on every tick while in this state.
		ChangeState(STATE_MOTION_BOUND);
	}

	/// <summary>
    /// フィールドのクリンシュートのゴール
    /// </summary>
	/// <param name="data">Data.</param>
	public void StartMotionFieldShoot_CleanShoot(CutSceneSequenceData data)
	{
		SetBallParameter();

		mStartPosition			=	gameObject.transform.position;
		// A clean shot always targets the fixed rim position and ignores the position in the
		// sequence data.
		mEndPosition			=	GetRimPosition();

		mSpeed					=	data.BallMoveSpeed;
		mMoveHeight				=	data.BallMoveHeight;
		mGravitySpeed			=	-data.BallGravitySpeed;

		var length 				=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration				=	length / mSpeed;
		
		ChangeState(STATE_FIELD_CLEAN_SHOOT);
	}

	/// <summary>
    /// ボードのバウンドを使用した 
    /// </summary>
	/// <param name="data">Data.</param>
	public void StartMotionFieldShoot_BankShoot(CutSceneSequenceData data)
	{
		SetBallParameter();

		mStartPosition			=	gameObject.transform.position;
		// For a bank shot, the data position is the first target. Step 2 of
		// ProcMotionFieldShoot_BankShoot then sets up a second leg from there to the rim.
		mEndPosition			=	new Vector3(data.PosX, data.PosY, data.PosZ);

		mSpeed					=	data.BallMoveSpeed;
		mMoveHeight				=	data.BallMoveHeight;
		mGravitySpeed			=	-data.BallGravitySpeed;

		var length 				=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration				=	length / mSpeed;
		
		ChangeState(STATE_FIELD_BANK_SHOOT);
	}

	/// <summary>
    /// フィールドのシュートした時の失敗 
    /// </summary>
    /// <param name="data">Data.</param>
	public void StartMotionFieldShoot_Fail(CutSceneSequenceData data)
	{
		SetBallParameter();

		mStartPosition			=	gameObject.transform.position;
		mEndPosition			=	new Vector3(data.PosX, data.PosY, data.PosZ);

		// Recorded so that a following rebound leg can start from where this shot ended.
		mFailPosition			=	mEndPosition;

		mSpeed					=	data.BallMoveSpeed;
		mMoveHeight				=	data.BallMoveHeight;
		mGravitySpeed			=	-data.BallGravitySpeed;

		var length 				=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration				=	length / mSpeed;
		
		ChangeState(STATE_FIELD_CLEAN_SHOOT_FAIL);
	}

	/// <summary>
    /// フィールドのシュートした時の失敗とゴールに当たったことによるバウンド
    /// </summary>
    /// <param name="data">Data.</param>
	public void StartMotionFieldShootFailBounding(CutSceneSequenceData data)
	{
		SetBallParameter();

		mStartPosition			=	gameObject.transform.position;
		mEndPosition			=	new Vector3(data.PosX, data.PosY, data.PosZ);

		// 失敗時のボールの位置を記録しておく
		mFailPosition			=	mEndPosition;

		mSpeed					=	data.BallMoveSpeed;
		mMoveHeight				=	data.BallMoveHeight;
		mGravitySpeed			=	-data.BallGravitySpeed;

		var length 				=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration				=	length / mSpeed;
		
		// In this state the ball first arcs to the data position, then bounces one unit toward -Z,
		// and finally falls under AfterGoalBounding.
		ChangeState(STATE_FIELD_CLEAN_SHOOT_FAIL_BOUNDING);
	}

	/// <summary>
    /// リム付近から跳ね返してバックコートまで戻す
    /// </summary>
	/// <param name="data">Data.</param>
	public void StartMotionProjectilMotionForRebound(CutSceneSequenceData data)
	{
		SetBallParameter();

		// Starts from the last recorded fail position rather than the current transform, then
		// reuses the plain arc state.
		mStartPosition	=	mFailPosition;
		mEndPosition	=	new Vector3(data.PosX, data.PosY, data.PosZ);

		mSpeed			=	data.BallMoveSpeed;
		mMoveHeight		=	data.BallMoveHeight;
		mGravitySpeed	=	-data.BallGravitySpeed;
		// 投げて地面に着くまでの時間を出す
		var length 		=	Vector3.Distance(mEndPosition, mStartPosition);
		mDuration		=	length / mSpeed;
		
		ChangeState(STATE_MOTION_PROJECTILE_MOTION);
	}

	/// <summary>
	/// A dunk has no travel leg: step 0 of ProcMotionDunkShoot scores immediately and then hands
	/// over to the post-goal fall.
	/// </summary>
	public void StartMotionDunkShoot()
	{
		ChangeState(STATE_DUNK_SHOOT);
	}

	/// <summary>
	/// アニメーションを切り替える
	/// </summary>
	/// <returns><c>true</c>, if ball animation was changed, <c>false</c> otherwise.</returns>
	/// <param name="actionCategoryId">Action category identifier.</param>
	/// <param name="actionId">Action identifier.</param>
	public bool ChangeBallAnimation(int actionCategoryId, int actionId)
	{
		// Returns false when Initial has not yet fetched the animator.
		if(mBallAnimator == null)
		{
			return false;
		}

		return AnimationControll.ChangeBallAnimation(mBallAnimator, actionCategoryId, actionId);
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	/// <param name="time">Time.</param>
	public void FixedUpdateMotion(float time)
	{
		// Only these state routines advance motion. The time argument is the step length supplied
		// by the caller and is treated as seconds in every duration and gravity formula.
		switch(mCurrentState)
		{
		case STATE_NONE:
			break;
		case STATE_START:
			ProcMotionStart(time);
			break;
		case STATE_MOTION_STRAIGHT:
			ProcMotionStraight(time);
			break;
		case STATE_MOTION_PROJECTILE_MOTION:
			ProcMotionProjectileMotion(time);
			break;
		case STATE_MOTION_BOUND:
			ProcMotionBound(time);
			// Only the bound state checks the bounce sound here; post-goal falls check it inside
			// AfterGoalBounding.
			BallBoundSoundPlay();
			break;
		case STATE_DUNK_SHOOT:
			ProcMotionDunkShoot(time);
			break;
		case STATE_FIELD_CLEAN_SHOOT:
			ProcMotionFieldShoot_CleanShoot(time);
			break;
		case STATE_FIELD_BANK_SHOOT:
			ProcMotionFieldShoot_BankShoot(time);
			break;
		case STATE_FIELD_CLEAN_SHOOT_FAIL:
			ProcMotionFieldShoot_CleanShoot_Fail(time);
			break;
		case STATE_FIELD_CLEAN_SHOOT_FAIL_BOUNDING:
			ProcMotionFieldShoot_CleanShoot_Fail_Bounding(time);
			break;
		// Finish moves to STATE_START via ProcMotionEnd, and ProcMotionStart does nothing, so a
		// finished ball rests where it stopped.
		case STATE_FINISH:
			ProcMotionEnd(time);
			break;

		}

		// The spin factor is reset after every tick. It is 1 when Time.timeScale is below 1, and
		// otherwise a random integer from 3 to 6, because the int overload of Random.Range
		// excludes its maximum.
		if(Time.timeScale < 1.0f)
		{
			ChangeBallSpinSpeed(1);
		}
		else
		{
			ChangeBallSpinSpeed(UnityEngine.Random.Range(3, 7));
		}
	}

	/// <summary>
	/// ボールの判定処理
	/// Updateの俊敏性を少しでもしたくて。
	/// </summary>
	/// <param name="time">Time.</param>
	public void UpdateMotion(float time)
	{
		if (null != mBallShadow)
		{
			// The shadow follows the ball's world x and z but stays at a fixed world height of
			// 0.1.
			var pos = mThisTransform.position;
			pos.y = 0.1f;
			mBallShadow.transform.position = pos;
		}
	}

	/// <summary>
	/// 影を切り替え
	/// </summary>
	/// <param name="active">フラグ</param>
	public void SetActiveShadow(bool active)
	{
		// Requires Initial to have created the shadow; after Destroy the field is null.
		mBallShadow.SetActive(active);
	}

	/// <summary>
	/// 行動が終了した時にこのメソッドを呼ぶ
	/// </summary>
	public void FinishMotion()
	{
		// Goes through ChangeState, so the step and ratio are cleared as well.
		ChangeState(STATE_FINISH);
	}

	/// <summary>
	/// 行動開始時の処理
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionStart(float time)
	{

	}
	
	/// <summary>
	/// 直進移動処理
    /// 指定した座標まで直進する処理
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionStraight(float time)
	{
		switch(mStep)
		{
		case 0:
			// 準備
			mRatio 		=	0f;
			mStep 		=	1;
			break;
		case 1:
			// 移動
			
			mRatio 						+= 	time / mDuration;
			// The ratio is clamped so the last moving tick lands exactly on the end point. Step 2
			// then finishes on the following tick.
			if(mRatio >= 1.0f)
			{
				mRatio 					=	1.0f;
				mStep 					=	2;
			}
			
			// 移動
			mThisTransform.position 	=	(mStartPosition * (1 - mRatio) + (mEndPosition * mRatio));
			
			// 回転
			mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed,
																	 new Vector3(-1f, 0f, 0f));
			break;
		case 2:
			// 終了
			FinishMotion();
			break;
		}
	}

	/// <summary>
	/// 放物線移動処理
    /// 指定した座標まで投げる処理
	/// パス用などに使用
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionProjectileMotion(float time)
	{
		switch(mStep)
		{
		// Setup places the control point at the midpoint raised by mMoveHeight. For example, start
		// (0,0,0), end (4,0,0) and height 3 give (2,3,0).
		case 0:
			// 準備
			mDirection 		=	(mEndPosition - mStartPosition).normalized;
			
			// 距離が遠ければ高い位置に制御点を取る
			mBezierPoint 	=	mStartPosition + ((mEndPosition - mStartPosition) * 0.5f) + new Vector3(0, mMoveHeight, 0);
			
			// Each tick the rotation is 360 * mRatio * mBallSpinSpeed degrees about -X. For
			// example, a factor of 4 at mRatio 0.5 gives 720 degrees.
			mRatio 			=	0.0f;
			
			mStep 			=	1;
			break;
		case 1:
			// 重みで投げる以外はここは通らない。
			if(mGravitySpeed != 0.0f)
			{
				// With gravity, the duration is recomputed from the current speed before the speed
				// itself is updated. For example, gravity 2 is stored as -2, so at speed 5 with
				// time 0.02 this tick uses speed 5, and the next tick uses 5.04.
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}
			
			// 移動
			
			mRatio 						+= 	time / mDuration;
			if(mRatio >= 1.0f)
			{
				mRatio 					=	1.0f;
				mStep 					=	2;
			}
			
			// 移動
			mThisTransform.position 	=	Util.Lerp.BezierCurveQuad(mRatio,
																	  mStartPosition,
																	  mEndPosition,
																	  mBezierPoint);
			
			
			// 回転
			mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed,
																	 new Vector3(-1f, 0f, 0f));
			break;
		case 2:
			// 終了
			FinishMotion();
			break;
		}
	}
	
	/// <summary>
	/// モーションバウンド処理
	/// 跳ねる処理
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionBound(float time)
	{
		switch(mStep)
		{
		// Step 0 only advances the step; mRatio was already cleared by ChangeState.
		case 0:
			mStep 						=	1;
			break;
		case 1:
			// 移動処理
			mRatio 						+=	time / mDuration;
			if(mRatio >= 1.0f)
			{
				mStep 					=	2;
				
				mRatio					=	1.0f;
			}
			
			// ボールのバウンドを取得していくよに
			mPos.x						=	Util.Lerp.Linear(mRatio, 
															 mStartPosition.x,
															 mEndPosition.x);
			// The height comes from Util.Lerp.BallBound between the start and end heights, giving
			// the bounce shape while x and z move linearly.
			mPos.y						=	Util.Lerp.BallBound(mRatio,
															 mStartPosition.y,
															 mEndPosition.y);
			mPos.z						=	Util.Lerp.Linear(mRatio, 
															 mStartPosition.z,
															 mEndPosition.z);
			
			mThisTransform.position		=	mPos;
			
			// 回転
			mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed,
																	 new Vector3(-1f, 0f, 0f));
			break;
		case 2:
			// 終了
			FinishMotion();
			break;
		}
	}

	/// <summary>
	/// フィールドからクリンシュート
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionFieldShoot_CleanShoot(float time)
	{
		switch(mStep)
		{
		case 0:
			// 準備
			mDirection 		=	(mEndPosition - mStartPosition).normalized;
			
			// 距離が遠ければ高い位置に制御点を取る
			mBezierPoint 	=	mStartPosition + ((mEndPosition - mStartPosition) * 0.5f) + new Vector3(0, mMoveHeight, 0);
			
			mRatio 			=	0.0f;
			
			mStep 			=	1;
			break;
		case 1:
			// 重みで投げる以外はここは通らない。
			if(mGravitySpeed != 0.0f)
			{
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}
			
			// 移動
			mRatio					+= 	time / mDuration;
			// On arrival this routine does not set the transform to the end point. SuccessGoal
			// places the ball at the rim instead, and step 2 then runs the post-goal fall on every
			// tick.
			if(mRatio >= 1.0f)
			{
				// ゴールの音を鳴らす
				PlayGoalField();

				SuccessGoal(time);

				//	成功したら
				mStep 					=	2;
			}
			else
			{
				// 回転
				mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed, new Vector3(-1f, 0f, 0f));
			
				mThisTransform.position 		=	Util.Lerp.BezierCurveQuad(mRatio,
																		  			mStartPosition,
																		  			mEndPosition,
																		  			mBezierPoint);
			}
			break;
		case 2:
			// ゴールに当たった時の跳ね返り
			AfterGoalBounding(time);

			break;
		}
	}

		/// <summary>
	/// フィールドからのシュートに失敗して跳ねる状態
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionFieldShoot_CleanShoot_Fail(float time)
	{
		switch(mStep)
		{
		case 0:
			// 準備
			mDirection 		=	(mEndPosition - mStartPosition).normalized;
			
			// 距離が遠ければ高い位置に制御点を取る
			mBezierPoint 	=	mStartPosition + ((mEndPosition - mStartPosition) * 0.5f) + new Vector3(0, mMoveHeight, 0);
			
			mRatio 			=	0.0f;
			
			mStep 			=	1;
			break;
		case 1:
			// 重みで投げる以外はここは通らない。
			if(mGravitySpeed != 0.0f)
			{
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}
			
			// 移動
			
			mRatio 						+= 	time / mDuration;
			// The ratio is not clamped here. Instead, step 2 snaps the ball to the end point.
			if(mRatio >= 1.0f)
			{
				mStep 					=	2;
			}
			else
			{
				// 回転
				mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed, new Vector3(-1f, 0f, 0f));
			
				mThisTransform.position 		=	Util.Lerp.BezierCurveQuad(mRatio,
																		  			mStartPosition,
																		  			mEndPosition,
																		  			mBezierPoint);
			}
			break;
		// Step 3 has no case, so later ticks leave the ball in place until another state is set.
		case 2:
			// ボールの位置を調整して失敗したことを表示する
			mThisTransform.position 		=	mEndPosition;
			// 終了するまで微動だしない
			mStep							=	3;
			break;
		}
	}

	/// <summary>
	/// クリンシュートに失敗したが、ゴールのリムに当たって跳ね返って跳ねる処理
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionFieldShoot_CleanShoot_Fail_Bounding(float time)
	{
		switch(mStep)
		{
		case 0:
			// 準備
			mDirection 		=	(mEndPosition - mStartPosition).normalized;
			
			// 距離が遠ければ高い位置に制御点を取る
			mBezierPoint 	=	mStartPosition + ((mEndPosition - mStartPosition) * 0.5f) + new Vector3(0, mMoveHeight, 0);
			
			mRatio 			=	0.0f;
			
			mStep 			=	1;
			break;
		case 1:
			// 重みで投げる以外はここは通らない。
			if(mGravitySpeed != 0.0f)
			{
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}
			
			// 移動
			
			mRatio 						+= 	time / mDuration;
			if(mRatio >= 1.0f)
			{
				mStep 					=	2;
			}
			else
			{
				// 回転
				mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed, new Vector3(-1f, 0f, 0f));
			
				mThisTransform.position 		=	Util.Lerp.BezierCurveQuad(mRatio,
																		  			mStartPosition,
																		  			mEndPosition,
																		  			mBezierPoint);
			}
			break;
		// On rim contact the routine plays a sound, snaps the ball to the end point, and moves on
		// to prepare a second short leg in step 3.
		case 2:
			//リムに当たった時の音を鳴らす
			PlayCrashedRimSE();

			// ボールの位置を調整して失敗したことを表示する
			mThisTransform.position 		=	mEndPosition;

			// ボールの跳ね返りパターンに設定
			mStep							=	3;
			break;

		// The second leg runs from the rim contact one unit toward -Z, at half speed, with a
		// 1-unit arc height and a positive gravity value. Here, mSpeed -= 1.5 * time therefore
		// lowers the speed and lengthens the leg. For example, speed 4 becomes 2, then 1.97 after
		// a 0.02 tick.
		case 3:
			mStartPosition			=	mEndPosition;

			mEndPosition			=	(mEndPosition + (new Vector3(0, 0, -1.0f)));

			mSpeed					*=	0.5f;
			mGravitySpeed			=	1.5f;
			mMoveHeight				=	1f;

			// 距離が遠ければ高い位置に制御点を取る
			mBezierPoint 	=	mStartPosition + ((mEndPosition - mStartPosition) * 0.5f) + new Vector3(0, mMoveHeight, 0);
			
			mRatio 						=	0.0f;
			
			mStep 						=	4;
			break;
		case 4:
			// 重力と反発で投げる以外はここは通らない。
			if(mGravitySpeed != 0.0f)
			{
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}

			// 移動
			
			mRatio 						+= 	time / mDuration;
			// On arrival the post-goal fall starts from the current position with the velocity set
			// here, without going through SuccessGoal.
			if(mRatio >= 1.0f)
			{
				mVecSpeed.x = -2.0f;
				mVecSpeed.y = -4.9f;
				mStep						=	5;
			}
			else
			{
				// 回転
				mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed, new Vector3(-1f, 0f, 0f));
			
				mThisTransform.position 		=	Util.Lerp.BezierCurveQuad(mRatio,
																		  			mStartPosition,
																		  			mEndPosition,
																		  			mBezierPoint);
			}
			break;
		case 5:
			// ゴールに当たった時の跳ね返り
			AfterGoalBounding(time);
			break;
		}
	}

		/// <summary>
	/// ボードを使用して、ゴールを決める処理
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionFieldShoot_BankShoot(float time)
	{
		switch(mStep)
		{
		case 0:
			// 準備
			mDirection 		=	(mEndPosition - mStartPosition).normalized;
			
			mDuration 		=	Vector3.Distance(mEndPosition, mStartPosition) / mSpeed;
			
			// 距離が遠ければ高い位置に制御点を取る
			mBezierPoint 	=	mStartPosition + ((mEndPosition - mStartPosition) * 0.5f) + new Vector3(0, mMoveHeight, 0);
			
			mRatio 			=	0.0f;
			
			mStep 			=	1;
			break;
		case 1:
			// 重みで投げる以外はここは通らない。
			if(mGravitySpeed != 0.0f)
			{
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}
			
			// 移動
			
			mRatio 						+= 	time / mDuration;
			if(mRatio > 1.0f)
			{
				mRatio 					=	1.0f;
				mStep					=	2;
			}
			
			// 回転
			mThisTransform.localRotation	=	Quaternion.AngleAxis(360 * mRatio * mBallSpinSpeed, new Vector3(-1f, 0f, 0f));
			
			// MoveHeightが0なら直線で
			if(mMoveHeight != 0.0f)
			{
				// A zero arc height takes the straight-line branch instead of the curve.
				mThisTransform.position 		=	Util.Lerp.BezierCurveQuad(mRatio,
																		  			mStartPosition,
																		  			mEndPosition,
																		  			mBezierPoint);
			}
			else
			{
				mThisTransform.position 		=	Util.Lerp.Linear(mRatio,
																		  			mStartPosition,
																		  			mEndPosition);
			}
			break;
		// On board contact the speed is halved and a new straight leg to the rim is set up with a
		// fresh duration. For example, a 2-unit leg at a halved speed of 4 takes 0.5 seconds.
		case 2:
			//ボードヒット時に音を鳴らす
			PlayBallBankSE();
			// スピードを落とす
			mSpeed		=	mSpeed * 0.5f;

			mStartPosition 		=	mEndPosition;
			mEndPosition 		=	GetRimPosition();

			mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;

			mRatio				=	0.0f;

			mStep				=	3;

			break;

		// The rim leg keeps the first leg's gravity value. It is interpolated linearly, with no
		// rotation update.
		case 3:
			// リムに当たって跳ね返ってほしいので反発力を足しておく
			if(mGravitySpeed != 0.0f)
			{
				mDuration 			=	Vector3.Distance(mEndPosition, mStartPosition)/ mSpeed;
				mSpeed				-=	mGravitySpeed * time;
			}
			
			// 移動
			
			mRatio 						+= 	time / mDuration;
			if(mRatio >= 1.0f)
			{
				// ゴールの音を鳴らす
				PlayGoalField();

				SuccessGoal(time);

				//	成功したら
				mStep 					=	4;
			}
			else
			{
				mThisTransform.position 		=	Util.Lerp.Linear(mRatio,
																		  			mStartPosition,
																		  			mEndPosition);
			}
			break;
		case 4:
			// ゴールに当たった時の跳ね返り
			AfterGoalBounding(time);
			break;
		}
	}

	/// <summary>
	/// ダンクシュート時の挙動
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionDunkShoot(float time)
	{
		switch(mStep)
		{
		// Step 0 scores on the first tick, and mStep++ moves to the fall on the next tick.
		case 0:
			// 音を鳴らす
			PlayGoalDunk();
			SuccessGoal(time);

			mStep++;
			break;
		case 1:
			AfterGoalBounding(time);
			break;
		}
	}

	/// <summary>
	/// ゴールを決めた際の振る舞い
	/// </summary>
	/// <param name="time">Time.</param>
	private void SuccessGoal(float time)
	{
		// 時間の初期化
		mRatio 							=	0.0f;
		// 速度初期化
		mVecSpeed.x = 1.0f;
		// The initial fall velocity is 1 along x, which AfterGoalBounding drains at 0.5 per second
		// so it stops after 2 seconds, and 4.9 downward. The ball is then reparented to its home
		// while keeping its world position, and finally placed at the rim position in the home
		// parent's local space.
		mVecSpeed.y = -4.9f;
		// ボールをステージの最初の親に戻す
		ChangeOrginParentExceptPosition();

		// 時間のブレを抑えるためここでCallbackを呼ぶ
		if (Singleton<GameStateManager>.Instance.Scene != GameScene.Training)
		{
			// ゴール成功時
			if(mCallbackGoalSuccess != null)
			{
				// Outside training, the callback fires at the moment of scoring. In training,
				// AfterGoalBounding fires it instead once the ball's step no longer changes its
				// position length.
				mCallbackGoalSuccess();
			}
		}

		// ゴールのゲームシーンのアニメーション
		StartGoalAnimation();
		
		// ゴールのポジションまで移動させる
		mThisTransform.localPosition = GetRimPosition();
	}

	/// <summary>
	/// ゴールに当たった時の跳ね返り
	/// </summary>
	/// <param name="time">Time.</param>
	private void AfterGoalBounding(float time)
	{
		// ボールのバウンド音
		BallBoundSoundPlay();

		// Here mRatio counts elapsed seconds and only drives the tumble rotation at the end.
		mRatio 							+= time;
		
		// Horizontal speed drains by 0.5 per second and stops at zero, while vertical speed gains
		// -9.8 per second.
		mVecSpeed.x						-= time * 0.5f;
		mVecSpeed.y						+= -9.8f * time;
		
		if(mVecSpeed.x < 0.0f)
		{
			mVecSpeed.x					=	0.0f;
		}

		mPos = gameObject.transform.localPosition;
		
		mPos.x							+= mVecSpeed.x * time;
		mPos.y							+= mVecSpeed.y * time;
		// Below ground height the ball is clamped and bounced: the downward speed flips upward and
		// keeps 60 percent. For example, -5 becomes 3.
		if(mPos.y < GROUND_BALL_POSITION)
		{
			mPos.y = GROUND_BALL_POSITION;
			mVecSpeed.y = Mathf.Abs(mVecSpeed.y);
			mVecSpeed.y *= BALL_BOUND_SPEED_DECREASE_RATE;
		}

		// When this tick's step leaves the distance from the parent origin unchanged, the position
		// is not written. In that case the training callback fires, and the motion finishes only
		// if the tutorial is done and a cut scene is set and not paused.
		if(gameObject.transform.localPosition.magnitude - mPos.magnitude == 0.0f)
		{
			if (Singleton<GameStateManager>.Instance.Scene == GameScene.Training)
			{
				// ゴール成功時
				if(mCallbackGoalSuccess != null)
				{
					mCallbackGoalSuccess();
				}
			}

			if(Singleton<GameStateManager>.Instance.IsFinishTutorial
				&& mCutScene != null
			    && !mCutScene.IsPause() )
			{
				// ゴールが決まったら
				FinishMotion();
			}

			return;
		}

		// The ball tumbles about the tilted axis (-1,1,0) at one full turn per second of elapsed
		// time.
		gameObject.transform.localPosition = mPos;

		// RotationのX軸をずらす
		mThisTransform.localRotation		=	Quaternion.AngleAxis(360 * mRatio,
																	 new Vector3(-1f, 1f, 0f));
	}

		/// <summary>
	/// リムの座標取得
	/// </summary>
	private Vector3 GetRimPosition()
	{
		// A fixed constant. SuccessGoal and ChangeParentOpponentGoalPosition use it as a local
		// position under the home parent, and the clean shot uses it as a world target.
		return CutSceneDefine.RIM_OPPONENT_POSITION;
	}

	/// <summary>
	/// ボールの子供を返す
	/// </summary>
	/// <returns>The ball child.</returns>
	public GameObject GetBallChild()
	{
		return mBallChild;
	}

	/// <summary>
	/// 終了時の処理
	/// </summary>
	/// <param name="time">Time.</param>
	private void ProcMotionEnd(float time)
	{
		ChangeState(STATE_START);
	}

	/// <summary>
	/// ゴールした際の Animation
	/// </summary>
	void StartGoalAnimation()
	{
	    AnimationControll.ChangeStadiumGoalAnimation( mGoalAnimator, AnimationControll.Goal.GOAL );
	}
	/// <summary>
	/// ゴールポジションに対する割合を出す
	/// ゼロ除算を防ぐため、-0以上の値を不規則にできる。
	/// </summary>
	/// <returns>The position ratio.</returns>
	/// <param name="endPosition">End position.</param>
	public float GetPositionRatio(Vector3 endPosition)
	{
		// Returns distance travelled over the total leg distance. For example, start (0,0,2), ball
		// at (0,0,5) and end (0,0,8) give 3/6 = 0.5. It returns 0.001 instead when the start is
		// the origin, the end equals the start, or the ball has not moved.
		if(mStartPosition.magnitude == 0.0f)
			return 0.001f;

		var currentRatio = (gameObject.transform.position - mStartPosition).magnitude;
		var endRatio = (endPosition - mStartPosition).magnitude;

		if(endRatio <= 0.0f)
			return 0.001f;

		if(currentRatio <= 0.0f)
			return 0.001f;

		return currentRatio / endRatio;
	}

	/// <summary>
	/// アニメーションに接続するIMnatorのオフ
	/// </summary>
	public void AnimatorOff()
	{
		if(mBallAnimator != null)
		{
			// ボールのAnimatorを消したら動かなくするため
			mBallAnimator.enabled = false;
		}
	}

	/// <summary>
	/// 待機アニメーションに遷移させる
	/// シーケンスで使用するので、カットシーンのStart時に呼ぶと他の者を動かした時に動かなくなるので要注意
	/// </summary>
	public void ChangeAnimationIdle()
	{
		if(mBallAnimator != null)
		{
			// 待機アニメーション
			ChangeBallAnimation(1, 1);
		}
	}

	/// <summary>
	/// カットシーンの時、ボールの子オブジェを消して何回もGoalを決めれるように
	/// アニメーションも初期化
	/// </summary>
	public void ResetAnimation()
	{
		AnimationControll.ResetBallAnimation(mBallAnimator);
	}

	/// <summary>
	/// ボールの親の変更
	/// </summary>
	/// <param name="playerObj">Player object.</param>
	public void ChangeParent(GameObject playerObj)
	{
		// Attaches the ball under the given object and snaps it to that object's origin with unit
		// scale and no rotation.
		mThisTransform.parent = playerObj.gameObject.transform;
		mThisTransform.localScale = ORIGIN_BALL_SCALE;
		mThisTransform.localPosition = Vector3.zero;
		mThisTransform.localRotation = Quaternion.identity;
	}

	public void ChangeParentExceptChangingPosition(GameObject playerObj)
	{
		// Same as ChangeParent but leaves the position alone. Because assigning Transform.parent
		// preserves world position, the ball stays where it was in the scene.
		mThisTransform.parent = playerObj.gameObject.transform;
		mThisTransform.localScale = ORIGIN_BALL_SCALE;
		mThisTransform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// ボールの親を Origin に 変更する
	/// </summary>
	public void ChangeOriginParent()
	{
		ChangeParent(mBallParent);
	}

	public void ChangeOrginParentExceptPosition()
	{
		ChangeParentExceptChangingPosition(mBallParent);
	}

	public void ChangeParentOpponentGoalPosition()
	{
		// Returns the ball to its home parent and places it at the rim position in that parent's
		// space.
		ChangeOriginParent();
		mThisTransform.localPosition = GetRimPosition();
	}

	
	public void Destroy()
	{
		// Only the shadow is destroyed. Clearing the field lets a later call to Initial load a new
		// one.
		if(mBallShadow != null)
		{
			DestroyImmediate(mBallShadow);
			mBallShadow = null;
		}
	}
	
	/// <summary>
	/// 状態更新
	/// </summary>
	/// <param name="state">State.</param>
	public void ChangeState(int state)
	{
		// Every state change restarts at step 0 with zero progress, while the leg values set by
		// the Start methods are kept.
		mCurrentState		=	state;
		mStep 				= 	0;
		mRatio 				=	0.0f;
	}
	
	/// <summary>
	/// パラメータリセット
	/// </summary>
	private void InitialParameters()
	{
		// 位置の初期化
		mStartPosition 		=	Vector3.zero;
		mEndPosition 		=	Vector3.zero;
		mDirection 			=	(mEndPosition - mStartPosition).normalized;
		mStep				=	STATE_NONE;
		mCurrentState 		=	-1;
		mRatio 				=	0.0f;
		
		mDuration 			=	0.0f;
		mSpeed 				=	0.0f;
	}
	
	private void PlayBoundSE()
	{
		//  ゲームを進めても進んでいないのでその対応
		if( !gameObject.activeSelf )
		{
			return;
		}

		// The bounce sound plays only in the match, training and draft scenes.
		if ( Singleton<GameStateManager>.Instance.Scene == GameScene.Match
			|| Singleton<GameStateManager>.Instance.Scene == GameScene.Training
			|| Singleton<GameStateManager>.Instance.Scene == GameScene.Draft)
		{
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_BOUND_3.GetLabel());
		}
	}

		void PlayBallBankSE()
	{
		if (Singleton<GameStateManager>.Instance.Scene != GameScene.Match)
		{
			return;
		}

		// The int overload of Random.Range excludes its maximum, so this picks 0 or 1 with equal
		// chance. Bank sounds play only in matches.
		var select = UnityEngine.Random.Range(0, 2);
		switch (select)
		{
		case 0	:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_BANK_1.GetLabel());
			break;
		case 1	:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_BANK_2.GetLabel());
			break;
		}
	}

	void PlayCrashedRimSE()
	{
		if (Singleton<GameStateManager>.Instance.Scene != GameScene.Match)
		{
			return;
		}

		// Uses the same two-way random pick as the bank sound, here for the rim-hit clips.
		var select = UnityEngine.Random.Range(0, 2);
		switch (select)
		{
		case 0	:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CRASH_RIM_1.GetLabel());
			break;
		case 1	:
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.BALL_CRASH_RIM_2.GetLabel());
			break;
		}
	}

	void PlayGoalDunk()
	{
		if (Singleton<GameStateManager>.Instance.Scene == GameScene.Match
			|| Singleton<GameStateManager>.Instance.Scene == GameScene.Training
			|| Singleton<GameStateManager>.Instance.Scene == GameScene.Draft)
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.GOAL_DUNK.GetLabel());
	}

	void PlayGoalField()
	{
		if (Singleton<GameStateManager>.Instance.Scene == GameScene.Match
			|| Singleton<GameStateManager>.Instance.Scene == GameScene.Training
			|| Singleton<GameStateManager>.Instance.Scene == GameScene.Draft)
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.GOAL_SHOT.GetLabel());
	}
	
	/// <summary>
	/// ボールのバウンド音の再生
	/// </summary>
	void BallBoundSoundPlay()
	{
		// Skipped before Initial has cached the transform, and also while the ball animator is
		// enabled.
		if(mThisTransform == null)
			return;

		// ボールに意思が加わるとIMnatorのアニメーションによってActiveではなくなるのでその対応
		if(mBallAnimator.enabled)
			return;

		// Plays once when the local height enters the range (0.1, 0.3]. The latch resets only at
		// 0.5 or above, so hops that peak between 0.3 and 0.5 do not replay the sound.
		if(mThisTransform.localPosition.y > 0.1f
			&& mThisTransform.localPosition.y <= 0.3f)
		{
			if(! mIsBallBoundSound)
			{
				mIsBallBoundSound = true;
				PlayBoundSE();
			}
		}
		else if(mThisTransform.localPosition.y >= 0.5f)
		{
			mIsBallBoundSound = false;
		}
	}
}
