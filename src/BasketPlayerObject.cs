/*
 * Plays one basketball player through an ordered list of sequence data blocks, using a small state
 * machine that an outside caller steps through FixedUpdateMotion, and hands each block's body
 * motion to a MotionBasketPlayer component. In LateUpdateMotion the head is then turned toward the
 * ball, another player, the rim, a fixed angle or back to the body's forward, by slerping from the
 * rotation kept from the previous frame. Body parts are found by child name and shared with
 * callers through the getters. The expected order is Initial with data, then StartMotion, then
 * both update methods each frame until IsFinishAction reports true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バスケ選手の動作データクラス
/// </summary>
public class BasketPlayerObject : MonoBehaviour
{
	// 動作ブロックのステート
	private const int STATE_NONE						= 0;
	private const int STATE_MOTION_START				= 1;
	private const int STATE_MOTION_UPDATE				= 2;
	private const int STATE_MOTION_CHECK_PATTERN_DATA	= 3;
	private const int STATE_MOTION_FINISH				= 4;

	/// <summary>
	/// Motion categories, the MotionCategoryId of the sequence data; the values are those of
	/// CutSceneDefine.PLAYER_MOTION_CATEGORY_* (MOVE is the walk category), CONTROLL_BALL follows
	/// STEAL.
	/// </summary>
	public enum eMotionCategory
	{
		NONE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_NONE,
		IDLE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_IDLE,
		MOVE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_WALK,
		RUN				= CutSceneDefine.PLAYER_MOTION_CATEGORY_RUN,
		PASS			= CutSceneDefine.PLAYER_MOTION_CATEGORY_PASS,
		RECEIVE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_RECEIVE,
		DRIBBLE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_DRIBBLE,
		SHOOT			= CutSceneDefine.PLAYER_MOTION_CATEGORY_SHOOT,
		DEFENCE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_DEFENCE,
		POSE			= CutSceneDefine.PLAYER_MOTION_CATEGORY_POSE,
		REBOUND			= CutSceneDefine.PLAYER_MOTION_CATEGORY_REBOUND,
		BLOCK			= CutSceneDefine.PLAYER_MOTION_CATEGORY_BLOCK,
		STEAL			= CutSceneDefine.PLAYER_MOTION_CATEGORY_STEAL,
		/// <summary>
		/// With no explicit value, CONTROLL_BALL takes STEAL's value plus one.
		/// </summary>
		CONTROLL_BALL,
	}

	/// <summary>
	/// 持ち手 (MotionHandTypeId)
	/// </summary>
	public enum eHandType
	{
		RIGHT	= CutSceneDefine.PLAYER_HAND_TYPE_RIGHT_HAND,
		LEFT	= CutSceneDefine.PLAYER_HAND_TYPE_LEFT_HAND,
	}

	// カテゴリー毎のモーションタイプ (MotionTypeId)、1から
	public enum eMotionIdleType		{ TYPE1 = 1, TYPE2, }
	public enum eMotionRunType		{ TYPE1 = 1, TYPE2, TYPE3, }
	public enum eMotionPassType		{ TYPE1 = 1, TYPE2, TYPE3, }
	public enum eMotionReceiveType	{ TYPE1 = 1, TYPE2, }
	public enum eMotionDribbleType	{ TYPE1 = 1, TYPE2, TYPE3, }
	public enum eMotionShootType	{ TYPE1 = 1, TYPE2, TYPE3, TYPE4, TYPE5, TYPE6, TYPE7, TYPE8, TYPE9, TYPE10, TYPE11, }
	public enum eMotionDefenceType	{ SHIFT = 1, CRUNCH, KICK, }
	public enum eMotionPoseType		{ SUCCESS = 1, FAIL, CLAP, POSE, }
	public enum eMotionReboundType	{ TYPE1 = 1, TYPE2, TYPE3, TYPE4, }
	public enum eMotionBlockType	{ TYPE1 = 1, TYPE2, TYPE3, TYPE4, TYPE5, TYPE6, }
	public enum eMotionStealType	{ TYPE1 = 1, TYPE2, TYPE3, TYPE4, TYPE5, TYPE6, }

	private Transform mThisTransform = null;					// 自身のトランスフォーム
	/// <summary>
	/// Stays -1 until StartMotion finds a block to play; while -1, FixedUpdateMotion does nothing
	/// and no gesture runs.
	/// </summary>
	private int mCurrentState = -1;								// ステート
	/// <summary>
	/// Slerp factor for the head, set back to 0 at the end of every block.
	/// </summary>
	private float mGestureRatio = 0;							// ジェスチャの割合
	/// <summary>
	/// Head rotation carried between frames; a rotation whose Euler angles are all zero is treated
	/// as nothing stored yet.
	/// </summary>
	private Quaternion mPreviousHeadRotation;					// 1フレ前の頭の回転
	private Quaternion mCurrentHeadRotation;					// 現在の頭の回転
	private Quaternion mDirectionHeadRotation;					// 現在動いている方向の回転角度
	private List<CutSceneSequenceData> mSequenceDatas = null;	// 待機時の動きのブロックリスト
	/// <summary>
	/// May equal mSequenceDatas.Count once the last block is done, so every reader checks it
	/// against Count first.
	/// </summary>
	private int mCurrentSequenceDataIndex = 0;					// 現在の動作インデックス
	
	private BasketBallObject mBasketBallObj = null;				// ボールオブジェクト
	private List<BasketPlayerObject> mLookAtTargetPlayers = null;	// 手のジェスチャーで見るプレイヤーリスト
	private Animator mAnimator = null;							// アニメーター

	// 身体の各部位を格納する変数。身体のパーツを取る際はここから取得する用にする!
	private GameObject mRightHandObj = null;	// ボールに持たす右手の位置
	private GameObject mLeftHandObj = null;		// ボールに持たす左手の位置
	private GameObject mHeadObj = null;			// 頭のひとつ下の階層にある空のオブジェクトを取る。視線制御に使われる
	private GameObject mChestObj = null;		// 視線制御に使われるオブジェクトの親階層にある空のオブジェクトを取る
	private GameObject mRootObj = null;			// モデルの一番親に位置する空オブジェクトを取る
	private GameObject mSklObj = null;			// SKLのJointを含むオブジェクトを取る
	private GameObject mShadowObj = null;		// 影のオブジェクト

	/// <summary>
	/// All names below are matched exactly, except the shadow name, which only has to be part of
	/// the child's name.
	/// </summary>
	private readonly string LEFT_BALL_LOCATION_NAME	= "L_ball_locator";
	private readonly string RIGHT_BALL_LOCATION_NAME = "R_ball_locator";
	private readonly string HEAD_LOCATION_NAME = "head";
	private readonly string CHEST_LOCATION_NAME = "chest";
	private readonly string ROOT_LOCATION_NAME = "root";
	private readonly string SKL_LOCATION_NAME = "skl_all";
	private readonly string SHADOW_LOCATION_NAME = "shadow";

    // ジェスチャーで頭を向ける方向
    private Vector3 mGestureDirection = Vector3.zero;
	private CutScene mCutScene = null;							// カットシーンN2C
	private MotionBasketPlayer mPlayerMotion = null;			// プレイヤーの動き
	private int mUserPlayerId = -1;								// ユーザー選手のリストID

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initial()
	{
		// This overload leaves the sequence data as it is, so StartMotion starts nothing unless a
		// list was set earlier.
		mCurrentState = -1;
		mGestureRatio = 0;
        mGestureDirection = Vector3.zero;

		// オブジェクト取得
		SetBodyPartLocation();
		if (mThisTransform == null) {
			mThisTransform = transform;
		}

		if (mPlayerMotion == null) {
			// Components are added or looked up only when not yet cached, so calling Initial again
			// adds no second MotionBasketPlayer.
			mPlayerMotion = gameObject.AddComponent<MotionBasketPlayer>();
		}

		if (mAnimator == null) {
			mAnimator = gameObject.GetComponentInChildren<Animator>();
		}

		if (mShadowObj != null) {
			mShadowObj.SetActive(true);
			// Puts the shadow 0.01 up the player's local Y axis.
			mShadowObj.transform.localPosition = new Vector3(0.0f, 0.01f, 0.0f);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initial(CutScene cutScene, List<BasketPlayerObject> lookAtTargetPlayers,
						BasketBallObject ballObj, List<CutSceneSequenceData> sequenceDatas)
	{
		mCurrentState = -1;
		mGestureRatio = 0;
		mGestureDirection = Vector3.zero;

		mLookAtTargetPlayers = lookAtTargetPlayers;
		if (mThisTransform == null) {
			mThisTransform = transform;
		}

		// カットシーン
		mCutScene = cutScene;
		// The head rotations are reset only when a cut scene is given; otherwise values from a
		// previous run stay.
		if (mCutScene != null) {
			mPreviousHeadRotation = Quaternion.identity;
            mCurrentHeadRotation = Quaternion.identity;
            mDirectionHeadRotation = Quaternion.identity;
		}

		mSequenceDatas = sequenceDatas;
		mBasketBallObj = ballObj;
		// Reset before SetupInitPosition, which may move it past a leading placement block.
		mCurrentSequenceDataIndex = 0;

		// オブジェクト取得
		SetBodyPartLocation();

		if (mPlayerMotion == null) {
			mPlayerMotion = gameObject.AddComponent<MotionBasketPlayer>();
		}

		if (mAnimator == null) {
			mAnimator = gameObject.GetComponentInChildren<Animator>();
		}

		// 最初に待機状態であれば初期座標をセットしておく
		SetupInitPosition();

		if (mShadowObj != null) {
			mShadowObj.SetActive(true);
			mShadowObj.transform.localPosition = new Vector3(0.0f, 0.01f, 0.0f);
		}

		// The motion component is set up last, after the player has been placed.
		mPlayerMotion.InitialMotion(this, ballObj, mCutScene);
	}

	/// <summary>
	/// 初期座標をセットアップする
	/// </summary>
	private void SetupInitPosition()
	{
        if(mSequenceDatas == null) {
            return;
        }

		if(mSequenceDatas.Count <= mCurrentSequenceDataIndex) {
			return;
		}

		CutSceneSequenceData data = mSequenceDatas[mCurrentSequenceDataIndex];
		// A leading block of category NONE only places the player and is then used up, so
		// StartMotion begins at the next block; for example PosX 2, PosZ -1, Angle 90 gives
		// localPosition (2, 0, -1) and a 90 degree turn about the up axis.
		if (data.MotionCategoryId == CutSceneDefine.PLAYER_MOTION_CATEGORY_NONE) {
            mThisTransform.localPosition = new Vector3(data.PosX, 0.0f, data.PosZ);
            mThisTransform.localRotation = Quaternion.AngleAxis(data.Angle, Vector3.up);

            if (GetBasketPlayerObject(data) != null) {
				GetHeadObject().transform.LookAt(GetBasketPlayerObject(data).transform);
			}
			mCurrentSequenceDataIndex++;
		}
	}

	/// <summary>
	/// モーションを開始
	/// </summary>
	public void StartMotion()
	{
		// A list holding only a NONE block leaves the index at 1, equal to Count, so the state
		// stays -1 and nothing plays.
		if (mSequenceDatas != null && mSequenceDatas.Count > 0 && mCurrentSequenceDataIndex < mSequenceDatas.Count) {
			ChangeState(STATE_MOTION_START);
		}
	}

	/// <summary>
	/// FixedUpdate
	/// </summary>
	public void FixedUpdateMotion(float time)
	{
		if (mCurrentState == -1) {
			return;
		}

		switch (mCurrentState) {
		case STATE_MOTION_START:// 開始
			{
				// The compare ability is set up only in the scene with this name, before the
				// block's motion starts.
				if ( string.Compare( Application.loadedLevelName,  "CreatePatternDataScene" ) == 0 ) {
					SetupCompareAbility();
				}
				mPlayerMotion.ChangeMotion(mSequenceDatas[mCurrentSequenceDataIndex]);
				ChangeState(STATE_MOTION_UPDATE);
			}
			break;

		case STATE_MOTION_UPDATE:// 実行
			{
				// A false result from UpdateMotion ends the current block.
				if (mPlayerMotion.UpdateMotion(time) == false) {
					ChangeState(STATE_MOTION_CHECK_PATTERN_DATA);
				}
			}
			break;

		case STATE_MOTION_CHECK_PATTERN_DATA:// 終了チェック
			{
				// ジェスチャーのカウントを0にする
				mGestureRatio = 0;

				// Each state change takes effect on the next call, so a block ends on one call and
				// the next block starts on the one after.
				mCurrentSequenceDataIndex++;

				// シーケンスデータの終端まで行ったかどうか
				if(mCurrentSequenceDataIndex < mSequenceDatas.Count) {
					// 次のブロックのセッティングへ進ませる
					ChangeState(STATE_MOTION_START);
				}
				else {
					// 終了へ
					ChangeState(STATE_MOTION_FINISH);
				}
			}
			break;

		// Stays here for good; IsFinishAction reports this state.
		case STATE_MOTION_FINISH:// 終了待機
			{
				// 特に更新なし
			}
			break;
		}
	}

	/// <summary>
	/// LateUpdate
	/// </summary>
	public void LateUpdateMotion(float time)
	{
		// After the last block the index equals Count, so ActionGesture takes its motion branch
		// and turns the head back toward the body's forward.
		if (mCurrentState > 0) {
			ActionGesture(time);
		}
	}

	/// <summary>
	/// ジェスチャーの動作を行う
	/// </summary>
	private void ActionGesture(float time)
	{
		if (mHeadObj == null) {
			return;
		}

		if (mSequenceDatas == null) {
			return;
		}

		CutSceneSequenceData data = null;
		if (mCurrentSequenceDataIndex < mSequenceDatas.Count) {
			data = mSequenceDatas[mCurrentSequenceDataIndex];
		}

		if (data != null && data.GestureCategoryId == CutSceneDefine.PLAYER_GESTURE_CATEGORY_HEAD) {
			// データが存在している＆モーションカテゴリーがジェスチャーだったら

			if (data.GestureId == CutSceneDefine.PLAYER_GESTURE_ID_USE_ORIGIN_MOTION) {
				// リセットは見ない
				if (mPreviousHeadRotation.eulerAngles.magnitude != 0) {
					mPreviousHeadRotation = Quaternion.identity;
				}
				return;
			}

			// ジェスチャーの進捗を進める
			mGestureRatio += time / mSequenceDatas[mCurrentSequenceDataIndex].Duration;

			// では実行
			if (mPreviousHeadRotation.eulerAngles.magnitude != 0) {
				mHeadObj.transform.rotation = mPreviousHeadRotation;
			} else {
				mPreviousHeadRotation = mHeadObj.transform.rotation;
			}

			if (data.GestureId == CutSceneDefine.PLAYER_GESTURE_ID_LOOK_AT_THE_BALL) {
				// ボール
				mGestureDirection = (mBasketBallObj.transform.position - mHeadObj.transform.position).normalized;
			} else if (data.GestureId == CutSceneDefine.PLAYER_GESTURE_ID_LOOK_AT_THE_PLAYER) {
				// プレイヤー
				if (data.GestureTargetPlayerPositionId > 0) {
					if (GetBasketPlayerObject(data) == null || GetBasketPlayerObject(data).GetHeadObject() == null) {
						// Without a target player or its head, the head is not turned this frame.
						return;
					}

					mGestureDirection = (GetBasketPlayerObject(data).GetHeadObject().transform.position - mHeadObj.transform.position).normalized;
				}
			} else if (data.GestureId == CutSceneDefine.PLAYER_GESTURE_ID_LOOK_AT_THE_RIM) {
				// リム
				mGestureDirection = (GetRimPosition() - mHeadObj.transform.position).normalized;
			}

			if (data.GestureId != CutSceneDefine.PLAYER_GESTURE_ID_CUSTOM) {
				// 補正切る
				if (Vector3.Magnitude(mGestureDirection) > 0.0f) {
					// LookRotationに入れる場合はnormalizedをする
					mCurrentHeadRotation = mHeadObj.transform.rotation;
					mDirectionHeadRotation = Quaternion.LookRotation(mGestureDirection);
					mHeadObj.transform.rotation = Quaternion.Slerp(mCurrentHeadRotation, mDirectionHeadRotation, mGestureRatio);
					mPreviousHeadRotation = mHeadObj.transform.rotation;
				}
			} else {
				// 指定角度へ向ける
				mCurrentHeadRotation = mHeadObj.transform.rotation;
				// The custom angles are world-space Euler angles, because they are written to
				// transform.rotation.
				mDirectionHeadRotation = Quaternion.Euler(mSequenceDatas[mCurrentSequenceDataIndex].GestureAngleX, mSequenceDatas[mCurrentSequenceDataIndex].GestureAngleY, mSequenceDatas[mCurrentSequenceDataIndex].GestureAngleZ);
				mHeadObj.transform.rotation = Quaternion.Slerp(mCurrentHeadRotation, mDirectionHeadRotation, mGestureRatio);
				mPreviousHeadRotation = mHeadObj.transform.rotation;
			}
		} else {
			// 実行するのがモーションだったら
			if (mPreviousHeadRotation.eulerAngles.magnitude != 0) {
				mHeadObj.transform.rotation = mPreviousHeadRotation;
			}
			// This branch adds raw time without Duration and caps the factor at 1, so with time
			// 0.02 the head is fully back after 50 calls.
			mGestureRatio += time;
			mHeadObj.transform.rotation = mPreviousHeadRotation;

			mCurrentHeadRotation = mHeadObj.transform.rotation;
			// The target is the direction the whole player faces.
			mDirectionHeadRotation = Quaternion.LookRotation(mThisTransform.forward);

			if (mGestureRatio >= 1.0f) {
				mGestureRatio = 1.0f;
			}
			mHeadObj.transform.rotation = Quaternion.Slerp(mCurrentHeadRotation, mDirectionHeadRotation, mGestureRatio);
			mPreviousHeadRotation = mHeadObj.transform.rotation;
		}
	}

	/// <summary>
	/// 比較対象になるプレイヤーを設定する
	/// </summary>
	private void SetupCompareAbility()
	{
		// A CompareParamId of 0 or less means this block compares nothing.
		if (mSequenceDatas[mCurrentSequenceDataIndex].CompareParamId <= 0) {
			return;
		}

		string playerName = "PlayerName";

		// 自分のプレイヤーか、相手のプレイヤーか
		if (mSequenceDatas[mCurrentSequenceDataIndex].PositionId < 6) {
			// The real name is looked up only when a user player id is set, the scene is not the
			// one named here and data exists; otherwise the placeholder text is passed.
			if (mUserPlayerId != -1
				&& string.Compare( Application.loadedLevelName, "PvScene" ) != 0
				&& PlayerDataUtility.GetUserPlayerData( mUserPlayerId ) != null) {
				playerName = DataBase.PlayerNames.ChangeFromPlayerId( PlayerDataUtility.GetUserPlayerData( mUserPlayerId ).player_id );
			}
			mCutScene.SetupOwnCompareAbility( mSequenceDatas[mCurrentSequenceDataIndex].PositionId, mSequenceDatas[mCurrentSequenceDataIndex].CompareParamId, mHeadObj, playerName );
		} else {
			if (mUserPlayerId != -1
				&& string.Compare( Application.loadedLevelName, "PvScene" ) != 0
				&& PlayerDataUtility.GetOpponentPlayerData( mUserPlayerId ) != null) {
				playerName = DataBase.PlayerNames.ChangeFromPlayerId( PlayerDataUtility.GetOpponentPlayerData( mUserPlayerId ).player_id );
			}
			mCutScene.SetupOpponentCompareAbility( mSequenceDatas[mCurrentSequenceDataIndex].PositionId, mSequenceDatas[mCurrentSequenceDataIndex].CompareParamId, mHeadObj, playerName );
		}
	}

	/// <summary>
	/// オブジェクトを取得して格納しておく
	/// </summary>
	private void SetBodyPartLocation()
	{
		// Passing true includes inactive children; the first match in the returned order is kept
		// for each part, and fields already set are never replaced by a later call.
		Transform[] childs = gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < childs.Length; i++) {
			if (string.Compare(childs[i].name, RIGHT_BALL_LOCATION_NAME) == 0) {
				if (mRightHandObj == null) {
					mRightHandObj = childs[i].gameObject;
				}
			} else if (string.Compare(childs[i].name, LEFT_BALL_LOCATION_NAME) == 0) {
				if (mLeftHandObj == null) {
					mLeftHandObj = childs[i].gameObject;
				}
			} else if (string.Compare(childs[i].name, HEAD_LOCATION_NAME) == 0) {
				if (mHeadObj == null) {
					mHeadObj = childs[i].gameObject;
				}
			} else if (string.Compare(childs[i].name, CHEST_LOCATION_NAME) == 0) {
				if (mChestObj == null) {
					mChestObj = childs[i].gameObject;
				}
			} else if (string.Compare(childs[i].name, ROOT_LOCATION_NAME) == 0) {
				if (mRootObj == null) {
					mRootObj = childs[i].gameObject;
				}
			} else if (string.Compare(childs[i].name, SKL_LOCATION_NAME) == 0) {
				if (mSklObj == null) {
					mSklObj = childs[i].gameObject;
				}
			} else if (childs[i].name.Contains(SHADOW_LOCATION_NAME)) {
				if (mShadowObj == null) {
					mShadowObj = childs[i].gameObject;
				}
			}
		}
	}

	/// <summary>
	/// ボールにアタッチする
	/// </summary>
	public void AttackTheBall(GameObject ballObj, bool isRightHand, Quaternion angle)
	{
		if (isRightHand) {
			// The ball becomes a child of the hand locator and sits at its origin with unit scale
			// and the given local rotation.
			ballObj.transform.parent = mRightHandObj.transform;
		} else {
			ballObj.transform.parent = mLeftHandObj.transform;
		}
		ballObj.transform.localPosition = Vector3.zero;
		ballObj.transform.localScale = Vector3.one;
		ballObj.transform.localRotation = angle;
	}

	/// <summary>
	/// トランスフォームを返す
	/// </summary>
	public Transform GetTransform()
	{
		return mThisTransform;
	}

	/// <summary>
	/// ステートを変更する
	/// </summary>
	private void ChangeState(int state)
	{
		mCurrentState = state;
	}

	/// <summary>
	/// ジェスチャーの向きに合わせて動作したい時用のプレイヤーオブジェクトを返す
	/// </summary>
	private BasketPlayerObject GetBasketPlayerObject(CutSceneSequenceData data)
	{
		if (mLookAtTargetPlayers == null) {
			return null;
		}

		// カットシーンかどうかで返すプレイヤーを変更
		if (mCutScene != null) {
			// In a cut scene the target id is turned into a list index by the cut scene's
			// arrangement, and 0 means no target.
			if (data.GestureTargetPlayerPositionId == 0) {
				return null;
			}
			return mLookAtTargetPlayers[mCutScene.GetArrangePositionId(data.GestureTargetPlayerPositionId)];
		}
			// 例題用
			if (data.GestureTargetPlayerPositionId >= mLookAtTargetPlayers.Count) {
				return null;
			}

			return mLookAtTargetPlayers[data.GestureTargetPlayerPositionId];
	}

	private Vector3 GetRimPosition()
	{
		return CutSceneDefine.RIM_OPPONENT_POSITION;
	}

	/// <summary>
	/// ユーザー選手のリストIDを設定する
	/// </summary>
	public void SetupUserPlayerId(int userPlayerId)
	{
		mUserPlayerId = userPlayerId;
	}

	/// <summary>
	/// ユーザー選手のリストIDを返す
	/// </summary>
	public int GetUserPlayerId()
	{
		return mUserPlayerId;
	}

	/// <summary>
	/// 選手の名前を返す
	/// </summary>
	public string GetUserName(bool isOwn)
	{
		if (isOwn) {
			// player_id is read straight from the lookup, so the id set by SetupUserPlayerId must
			// give data for the chosen side.
			return DataBase.PlayerNames.ChangeFromPlayerId( PlayerDataUtility.GetUserPlayerData( mUserPlayerId ).player_id );
		}

		return DataBase.PlayerNames.ChangeFromPlayerId( PlayerDataUtility.GetOpponentPlayerData( mUserPlayerId ).player_id );
	}

	/// <summary>
	/// ステータスが待機状態かどうかを返す
	/// </summary>
	public bool IsFinishAction()
	{
		return mCurrentState == STATE_MOTION_FINISH;
	}

	/// <summary>
	/// アニメーターを返す
	/// </summary>
	public Animator GetAnimator()
	{
		// Falls back to an Animator on this object itself, while Initial searches the children.
		if (mAnimator == null) {
			mAnimator = gameObject.GetComponent<Animator>();
		}

		return mAnimator;
	}

	/// <summary>
	/// アニメーションをリセットする
	/// </summary>
	public void ResetAnimation()
	{
		AnimationControll.ResetAnimation( mAnimator );
	}

	/// <summary>
	/// ボールにアタッチする手のオブジェクトを返す
	/// </summary>
	public GameObject GetHandObject()
	{
		// The left hand is used only when the current block asks for it; no data or an index past
		// the end gives the right hand.
		if (mSequenceDatas != null
			&& mSequenceDatas.Count > mCurrentSequenceDataIndex
			&& mSequenceDatas [mCurrentSequenceDataIndex].MotionHandTypeId == CutSceneDefine.PLAYER_HAND_TYPE_LEFT_HAND) {
			return mLeftHandObj;
		}

		return mRightHandObj;
	}

	/// <summary>
	/// 右手かどうか
	/// </summary>
	public bool IsRightHand()
	{
		// Unlike GetHandObject, missing data here gives false, so only an explicit right hand
		// setting returns true.
		if (mSequenceDatas != null
			&& mSequenceDatas.Count > mCurrentSequenceDataIndex
			&& mSequenceDatas [mCurrentSequenceDataIndex].MotionHandTypeId == CutSceneDefine.PLAYER_HAND_TYPE_RIGHT_HAND) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 持ち替える
	/// </summary>
	public void ChangeHandType(int index)
	{
		if (mSequenceDatas != null
			&& mSequenceDatas.Count > mCurrentSequenceDataIndex) {
			// Writes into the shared sequence data object, so anything else reading the same list
			// sees the new hand.
			mSequenceDatas [mCurrentSequenceDataIndex].MotionHandTypeId = index;
		}
	}

	/// <summary>
	/// 影をONOFFする
	/// </summary>
	public void SetActiveShadow(bool enable)
	{
		if (mShadowObj == null) {
			return;
		}

		mShadowObj.SetActive(enable);
	}

	#region Getter
	/// <summary>
	/// These return objects found by SetBodyPartLocation and stay null until Initial has run or
	/// when no child matched.
	/// </summary>
	public GameObject GetHeadObject()
	{
		return mHeadObj;
	}
	public GameObject GetChestObject()
	{
		return mChestObj;
	}
	public GameObject GetRootObject()
	{
		return mRootObj;
	}
	public GameObject GetSklObject()
	{
		return mSklObj;
	}
	public GameObject GetShadowObject()
	{
		return mShadowObj;
	}
	#endregion
}
