/*
 * Plays the reveal animation for the targets in UserGetTargets, one at a time. Setup first loads
 * one player model per distinct same_player_id, then resets state; StartAction fades in and enters
 * STATE_START. Update drives a state machine each frame through ball flight along curved segments,
 * a white flash, the item or player reveal, a hold and a finish step. The finish step advances
 * mItemListIndex and either loops back to the start or ends the sequence. mStep marks the
 * sub-phase within a state and mRatio its progress, and ChangeState resets both.
 */
using DataBase;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GachaProductionView : MatchViewBase
{
    #region Class & Enum

    /// <summary>
    /// One segment of the ball's flight: local start and end positions, the arc height used for the
    /// curve's control point, and a speed that scales progress per second.
    /// </summary>
    [Serializable]
    public struct BallMovement
    {
        public Vector3 mStartPos;
        public Vector3 mEndPos;
        public float mHeight;
        public float mSpeed;
    }

    /// <summary>
    /// Pose index for the attack animation, the hand that holds the ball, the ball's rotation in
    /// that hand and where the player particle is placed.
    /// </summary>
    [Serializable]
    public struct PlayerPoseData
    {
        public int mPoseId;
        public bool mIsRightHand;
        public Vector3 mAttachBallAngle;
        public Vector3 mParticlePosition;
    }


    #endregion


    #region Constants

    /// <summary>
    /// Update dispatches on these values, and mCurrentState is changed only through ChangeState.
    /// </summary>
    private const int STATE_NONE = 0;
    private const int STATE_START = 1;
    private const int STATE_BALL_MOVE = 2;
    private const int STATE_BALL_EFFECT = 3;
    private const int STATE_OPEN_ITEM = 4;
    private const int STATE_PLAY_OPEN_ITEM = 5;
    private const int STATE_FINISH_OPEN_ITEM = 6;
    private const int STATE_FINISH = 7;

    private const int BALL_TYPE_NORMAL = 0;
    private const int BALL_TYPE_GOLD = 1;
    private const int BALL_TYPE_BLACK = 2;

    #endregion

    #region SerializeFields

    [SerializeField] private UISprite mWhiteSprite;
    [SerializeField] private UITexture mItemSprite;
    [SerializeField] private UILabel mItemNameLabel;
    /// <summary>
    /// SetRarity shows as many of these as the rarity value and hides the rest.
    /// </summary>
    [SerializeField] private UISprite[] mRaritySprite;
    [SerializeField] private UILabel mPlayerName;
    /// <summary>
    /// All balls get the stadium layer and are hidden on reset, but the reveal uses element 0.
    /// </summary>
    [SerializeField] private GameObject[] mBallObjects;
    [SerializeField] private GameObject mItemGroup;
    [SerializeField] private GameObject mRarityGroup;
    [SerializeField] private GameObject mPlayerParent;
    [SerializeField] private UIGrid mRarityGrid;
    [SerializeField] private GameObject mBallParent;
    [SerializeField] private GameObject mBallShadowObject;
    [SerializeField] private GameObject mAllSkipButton;
    [SerializeField] private ParticleObject mBallEffect;
    [SerializeField] private ParticleObject mItemEffect;
    [SerializeField] private ParticleObject mPlayerEffect;
    [SerializeField] private ParticleObject mBallShotEffect;

    /// <summary>
    /// Segments are flown in array order; element 0's start is the ball's rest position and the
    /// last end is where the flash happens.
    /// </summary>
    [SerializeField] private BallMovement[] mBallMovement;             // ボールのアニメーションに使用するデータ
    /// <summary>
    /// Only the first two entries can be picked, since the random index is 0 or 1.
    /// </summary>
    [SerializeField] private PlayerPoseData[] mPlayerPoseDatas;        // プレイヤーのアニメーションに使用するデータ

    #endregion \ SerializeFields


    #region Variables

    private BallMovement mCurrentBallMovement;              // 使用予定のボールの動きに使用するデータ
    private GameObject mCurrentBallObject;                  // 使用予定のボールのオブジェクト
    private BasketPlayerObject mGachaPlayerObj;             // ガチャを引かれるプレイヤー

    /// <summary>
    /// Index into UserGetTargets of the target being shown; reaching Count means every target has
    /// been shown.
    /// </summary>
    private int mItemListIndex;                             // ガチャした要素のインデックス
    private int mCurrentState;                              // 演出の進行状態
    /// <summary>
    /// Sub-phase within the current state; each state starts at 0 after ChangeState.
    /// </summary>
    private int mStep;                                      // ガチャの現在の動き  
    private float mTime;                                    // 演出の経過時間
    /// <summary>
    /// With a speed of 2, the flash and its fade each take half a second.
    /// </summary>
    private float mFadeSpeed = 2f;                          // ガチャの開始時と終了時につかう
    /// <summary>
    /// Progress from 0 to 1 in most states, but elapsed seconds in ProcFinishOpenItem.
    /// </summary>
    private float mRatio;                                   // 演出の現在の進行度
    private Vector3 mBezierPoint;                           // ベジエ曲線につかう
    private int mMovementIndex;                             // 演出しているボールの動きのインデックス

    /// <summary>
    /// Keyed by same_player_id, so targets sharing that id reuse one model.
    /// </summary>
    private Dictionary<int, BasketPlayerObject> mGachaPlayerList = new Dictionary<int, BasketPlayerObject>(); // ガチャからでたプレイヤーオブジェクトのリスト

    AssetBundleLoader mAssetBundleLoader;

    /// <summary>
    /// Stays null until StartAction assigns it, so Back does nothing during setup.
    /// </summary>
    private System.Action backAction = null;

	#endregion \ Variables


	#region Properties

    /// <summary>
    /// An empty list is returned when the scene has none, so Count is 0 and the skip button stays
    /// hidden.
    /// </summary>
    public List<UserGetTargetData> UserGetTargets
    {
        get
        {
            return scene.UserGetTargets ??
                    new List<UserGetTargetData>();
        }
    }

	#endregion \ Properties
	

	#region Public Methods

    /// <summary>
    /// Moves every effect, ball and the shadow onto the stadium layer and activates them;
    /// InitialParam and ResetBasketBallObject hide them again before the first reveal.
    /// </summary>
    private void ChangeLayer()
    {
        var layerName = "Stadium";
        mBallEffect.gameObject.SetActive(true);
        foreach (Transform tr in mBallEffect.GetComponentsInChildren<Transform>())
        {
            tr.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
        mItemEffect.gameObject.SetActive(true);
        foreach (Transform tr in mItemEffect.GetComponentsInChildren<Transform>())
        {
            tr.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
        mPlayerEffect.gameObject.SetActive(true);
        foreach (Transform tr in mPlayerEffect.GetComponentsInChildren<Transform>())
        {
            tr.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
        mBallShotEffect.gameObject.SetActive(true);
        foreach (Transform tr in mBallShotEffect.GetComponentsInChildren<Transform>())
        {
            tr.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
        for (int i = 0; i < mBallObjects.Length; i++)
        {
            mBallObjects[i].gameObject.SetActive(true);
            foreach (Transform tr in mBallObjects[i].GetComponentsInChildren<Transform>())
            {
                tr.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
        mBallShadowObject.gameObject.SetActive(true);
        mBallShadowObject.gameObject.layer = LayerMask.NameToLayer(layerName);
    }


    /// <summary>
    /// The screen is covered at once, models are loaded before state is reset, and StartAction is
    /// started without waiting so Setup can return.
    /// </summary>
    public override IEnumerator Setup()
    {
        FadeManager.Instance.FadeOut(0f);
        scene.ShowRaidEffect = false;
        scene.ShowBackground = false;

        // Skipping everything only makes sense with two or more targets.
        mAllSkipButton.SetActive(UserGetTargets.Count >= 2);
        ChangeLayer();

        // Waits until every needed player model exists, because GetBasketPlayerObject indexes the
        // dictionary directly.
        yield return StartCoroutine( CreatePlayer() );

        ResetBasketBallObject();
        yield return true;
        mItemListIndex = 0;
                
        InitialParam();
        yield return true;

        GrandMenuManager.Instance.SetAllActive(false);

        StartCoroutine(StartAction());
    }

    /// <summary>
    /// Forwards screen taps to OnClickScreen once StartAction has set the handler.
    /// </summary>
    public override void Back()
    {
        if(backAction != null)
        {
            backAction();
        }
    }

    /// <summary>
    /// The state machine stays in STATE_NONE until the fade-in completes, but taps are wired as
    /// soon as the fade begins; in STATE_NONE they are ignored anyway.
    /// </summary>
    IEnumerator StartAction()
    {
        yield return new WaitForSeconds(.3f);

        FadeManager.Instance.FadeIn(.5f, () =>
        {
            ChangeState(STATE_START);
        });

        backAction = () =>
        {
            OnClickScreen();
        };
    }
    #endregion

    /// <summary>
    /// STATE_NONE returns early, so nothing animates until a state is set; each state handler
    /// receives the frame's delta time.
    /// </summary>
    private void Update()
    {
        if (mCurrentState == STATE_NONE) { return; }

        float time = Time.deltaTime;

        switch (mCurrentState)
        {
            case STATE_NONE:
                break;

            case STATE_START:
                ProcStateStart(time);
                break;

            case STATE_BALL_MOVE:
                ProcStateBallMove(time);
                break;
            case STATE_BALL_EFFECT:
                ProcStateBallEffect(time);
                break;
            case STATE_OPEN_ITEM:
                ProcStateOpenItem(time);
                break;

            case STATE_PLAY_OPEN_ITEM:
                ProcPlayOpenItem(time);
                break;

            case STATE_FINISH_OPEN_ITEM:
                ProcFinishOpenItem(time);
                break;

            case STATE_FINISH:
                ProcStateFinish(time);
                break;
        }

    }

    /// <summary>
    /// Models were generated at runtime, so they are destroyed along with the view.
    /// </summary>
    private void OnDestroy()
    {
        foreach (BasketPlayerObject bpo in mGachaPlayerList.Values)
        {
            if (bpo != null)
            {
                Destroy(bpo.gameObject);
            }
        }
        mGachaPlayerList.Clear();

        mGachaPlayerList = null;
    }


    #region Private Methods
    /// <summary>
    /// 演出の状態を初期化する
    /// </summary>
    void InitialParam()
    {
        // ChangeState here zeroes mStep and mRatio, so a caller that wants a new state must call
        // ChangeState afterwards, as ProcStateStart does.
        ChangeState(STATE_NONE);

        mRatio = 0f;
        mBezierPoint = Vector3.zero;
        mMovementIndex = 0;

        // Returns the ball to rest: under mBallParent at the first segment's start, unscaled and
        // unrotated, with the shadow beneath it.
        if (mCurrentBallObject != null)
        {
            mCurrentBallObject.transform.localScale = Vector3.one;
            mCurrentBallObject.transform.localPosition = mBallMovement[0].mStartPos;
            mCurrentBallObject.transform.localRotation = Quaternion.identity;
            mCurrentBallObject.transform.parent = mBallParent.transform;
            mBallShadowObject.transform.localPosition = mCurrentBallObject.transform.localPosition;
        }

        mRarityGroup.SetActive(false);
        mItemGroup.SetActive(false);
        mItemEffect.gameObject.SetActive(false);
        mPlayerEffect.gameObject.SetActive(false);

        mWhiteSprite.alpha = 0f;

        //プレイヤーの非表示
        SetActiveOffAllBasketPlayer();

        mBallEffect.Stop();
        mBallShotEffect.Stop();
    }

    /// <summary>
    /// Hides every ball object.
    /// </summary>
    void ResetBasketBallObject()
    {
        for (int i = 0; i < mBallObjects.Length; i++)
        {
            mBallObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// ガチャの開始時の演出を行う
    /// </summary>
    /// <param name="time">時間</param>
    void ProcStateStart(float time)
    {
        //拘束演出で使用するボールを決定する
        GetRairtyBall();

        // The ball is chosen before the reset so that InitialParam repositions it; during Setup
        // mCurrentBallObject was still null and was skipped.
        InitialParam();
        // This state lasts a single frame: it resets, plays the shot sound and effect, and hands
        // over to ball flight.
        ChangeState(STATE_BALL_MOVE);
        SoundManager.instance.PlaySe(SOUND_LIST.SE.GACHA_BALL_SHOT.GetLabel()); // SE ボールボタンを押下してボールが出るところ
        mBallShotEffect.Play();
    }

    /// <summary>
    /// True once the index has moved past the last target.
    /// </summary>
    bool IsFinishGacha()
    {
        return UserGetTargets.Count <= mItemListIndex;
    }

    /// <summary>
    /// Zero player_id marks a non-player item; it throws if mItemListIndex is out of range.
    /// </summary>
    bool IsPlayerGachaItem()
    {
        return GetCurrentGachaItem().player_id != 0;
    }

    UserGetTargetData GetGachaItem(int index)
    {
        return UserGetTargets[index];
    }

    /// <summary>
    /// Valid only while mItemListIndex is below Count, which ProcStateFinish checks before looping
    /// back.
    /// </summary>
    UserGetTargetData GetCurrentGachaItem()
    {
        return UserGetTargets[mItemListIndex];
    }

    /// <summary>
    /// Every target uses ball 0.
    /// </summary>
    void GetRairtyBall()
    {
        ResetBasketBallObject();
        mCurrentBallObject = GetBallObject(0);
        mCurrentBallObject.SetActive(true);
    }

    GameObject GetBallObject(int index)
    {
        return mBallObjects[index];
    }

    /// <summary>
    /// ガチャで出現したプレイヤーのオブジェクトを返す
    /// </summary>
    /// <param name="samePlayerId">プレイヤーのID</param>
    /// <returns>バスケットプレイヤーオブジェクト</returns>
    BasketPlayerObject GetBasketPlayerObject(int samePlayerId)
    {
        // The indexer throws if the id is missing; CreatePlayer adds every player target's
        // same_player_id beforehand.
        return mGachaPlayerList[samePlayerId];
    }

    void SetActiveOffAllBasketPlayer()
    {
        foreach (BasketPlayerObject bpo in mGachaPlayerList.Values)
        {
            if (bpo != null)
            {
                bpo.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Step 0 loads the next segment and its control point; step 1 advances along it. For example,
    /// at speed 2 and 0.033 s per frame, mRatio grows by about 0.067 a frame, so a segment takes
    /// about 15 frames. After the last segment the state moves to the flash.
    /// </summary>
    void ProcStateBallMove(float time)
    {
        if (mStep == 0)
        {
            // The bounce sound marks the start of the second segment.
            if (mMovementIndex == 1)
            {
                SoundManager.instance.PlaySe(SOUND_LIST.SE.BALL_BOUND_1.GetLabel());
            }
            mCurrentBallMovement = mBallMovement[mMovementIndex];
            mBezierPoint = GetBezierPosition(mCurrentBallMovement.mStartPos, mCurrentBallMovement.mEndPos, mCurrentBallMovement.mHeight);
            mRatio = 0f;
            mStep = 1;
        }
        else if (mStep == 1)
        {
            float speed = mCurrentBallMovement.mSpeed;
            // A speed of zero or less is replaced with 1, so the segment still finishes, in one
            // second.
            if (speed <= 0f)
            {
                speed = 1f;
            }

            mRatio += time * speed;
            Vector3 pos = Util.Lerp.BezierCurveQuad(
                mRatio,
                mCurrentBallMovement.mStartPos,
                mCurrentBallMovement.mEndPos,
                mBezierPoint
                );

            mCurrentBallObject.transform.localPosition = pos;
            // The shadow follows the ball's x and z at a fixed floor height.
            pos.y = -1.4f;
            mBallShadowObject.transform.localPosition = pos;
            // mRatio can overshoot 1 in the last frame, so the ball is snapped to the exact end
            // point.
            if (mRatio >= 1f)
            {
                mCurrentBallObject.transform.localPosition = mCurrentBallMovement.mEndPos;
                mStep = 0;
                mMovementIndex++;
                if (mBallMovement.Length <= mMovementIndex)
                {
                    ChangeState(STATE_BALL_EFFECT);
                }
            }
        }
        // Three full turns around the negative X axis per segment; the spin restarts as mRatio is
        // reset for each segment.
        mCurrentBallObject.transform.localRotation = Quaternion.AngleAxis(360f * mRatio * 3f, new Vector3(-1f, 0f, 0f));
    }

    /// <summary>
    /// 演出を光らせる
    /// </summary>
    /// <param name="time">時間</param>
    void ProcStateBallEffect(float time)
    {
        // Step 0 snaps the ball to the last segment's end and clears its rotation, because a tap
        // can jump here mid-flight.
        if (mStep == 0)
        {
            SoundManager.instance.PlaySe(SOUND_LIST.SE.GACHA_BALL_EXPOSURE.GetLabel()); // SE 光って画面が白くなるところ
            mCurrentBallObject.transform.localPosition = mBallMovement[mBallMovement.Length - 1].mEndPos;
            mCurrentBallObject.transform.localRotation = Quaternion.identity;
            mBallShadowObject.transform.localPosition = mCurrentBallObject.transform.localPosition;
            mWhiteSprite.alpha = 0f;
            mBallEffect.Play();
            mStep = 1;
        }
        else if (mStep == 1)
        {
            mRatio += time * mFadeSpeed;
            mWhiteSprite.alpha = Util.Lerp.Linear(mRatio, 0f, 1f);
            // Scaling uses three times the ratio, so the ball shrinks three times as fast as the
            // screen whitens.
            mCurrentBallObject.transform.localScale = Util.Lerp.LinearMaxRatioOne(mRatio * 3f, Vector3.one, new Vector3(.001f, .001f, .001f));

            if (mRatio >= 1f)
            {
                ChangeState(STATE_OPEN_ITEM);
            }
        }
    }

    /// <summary>
    /// アイテムを開く演出
    /// </summary>
    /// <param name="time">時間</param>
    void ProcStateOpenItem(float time)
    {
        // Step 0 forces full white and the shrunken ball, since a tap can enter this state
        // mid-flash, and then sets up either the player or the item reveal behind the white
        // screen.
        if (mStep == 0)
        {
            mWhiteSprite.alpha = Util.Lerp.Linear(1f, 0f, 1f);
            mCurrentBallObject.transform.localScale = Util.Lerp.Linear(1f, Vector3.one, new Vector3(.001f, .001f, .001f));
            mBallShadowObject.transform.localPosition = mCurrentBallObject.transform.localPosition;
            bool isPlayer = IsPlayerGachaItem();
            if (isPlayer)
            {
                PlayerData player = Players.Get(GetCurrentGachaItem().player_id);
                RarityData rarity = Rarities.Get(player.rarity_id);
                // Random.Range with integers excludes the upper bound, so pose 0 or 1 is used.
                PlayerPoseData poseData = mPlayerPoseDatas[UnityEngine.Random.Range(0, 2)];
                // Looked up by same_player_id, matching the key used when models were created.
                mGachaPlayerObj = GetBasketPlayerObject(player.same_player_id);
                mGachaPlayerObj.gameObject.SetActive(true);
                mGachaPlayerObj.AttackTheBall(mCurrentBallObject, poseData.mIsRightHand, Quaternion.Euler(poseData.mAttachBallAngle));
                AnimationControll.ChangeAnimation(mGachaPlayerObj.GetAnimator(), AnimationId.ID.GACHA_ATTACK, poseData.mPoseId);
                mPlayerEffect.gameObject.SetActive(true);
                mPlayerEffect.transform.localPosition = poseData.mParticlePosition;
                // The rarity count from the rarity table is passed, not the rarity id.
                SetRarity(player.player_id, rarity.rarity);
            }
            else
            {
                mItemEffect.gameObject.SetActive(true);
                SetItemSprite(GetCurrentGachaItem());
            }

            mStep = 1;
        }
        else if (mStep == 1)
        {
            // The white overlay fades out over half a second, revealing what was set up in step 0.
            mRatio += time * mFadeSpeed;
            mWhiteSprite.alpha = 1f - mRatio;
            if (mRatio >= 1f)
            {
                mWhiteSprite.alpha = 0f;
                mRatio = 0f;
                ChangeState(STATE_PLAY_OPEN_ITEM);
            }
        }
    }

    /// <summary>
    /// プレイヤードリブル待機
    /// </summary>
    /// <param name="time"></param>
    void ProcPlayOpenItem(float time)
    {
        // Players go to step 1, which moves on once the model is active; other items go to step 2,
        // which moves on the next frame.
        if (mStep == 0)
        {
            bool isPlayer = IsPlayerGachaItem();
            if (isPlayer)
            {
                mStep = 1;
            }
            else
            {
                mStep = 2;
            }
        }
        else if (mStep == 1)
        {
            // ドリブル中かどうか
            if (mGachaPlayerObj.gameObject.activeSelf)
            {
                ChangeState(STATE_FINISH_OPEN_ITEM);
            }
        }
        else if (mStep == 2)
        {
            ChangeState(STATE_FINISH_OPEN_ITEM);
        }
    }

    /// <summary>
    /// Here mRatio counts seconds, so the reveal is held for three seconds unless a tap finishes
    /// it.
    /// </summary>
    void ProcFinishOpenItem(float time)
    {
        if (mStep == 0)
        {
            mRatio += time;
            if (mRatio >= 3f)
            {
                ChangeState(STATE_FINISH);
            }
        }
    }

    /// <summary>
    /// 終了の演出を行う
    /// </summary>
    /// <param name="time"></param>
    void ProcStateFinish(float time)
    {
        // Runs in one frame: it moves to the next target and then restarts the sequence or ends
        // it.
        mItemListIndex++;
        if (IsFinishGacha())
        {
            ProductionFinish();
        }
        else
        {
            ChangeState(STATE_START);
        }
    }
    /// <summary>
    /// ガチャの演出を終了
    /// </summary>
    void ProductionFinish()
    {
        // InitialParam sets STATE_NONE, so Update stops driving the animation.
        InitialParam();
        ResetBasketBallObject();
        
        // Started on the scene, because coroutines on this component would stop once its
        // GameObject is deactivated.
        scene.StartCoroutine(FinishAction());
    }

    IEnumerator FinishAction()
    {
        // Behind the fade-out, several targets lead to the result list; a single target returns to
        // the gacha view and restores the menu and raid effect.
        FadeManager.Instance.FadeOut(.3f, () =>
        {
            if (UserGetTargets.Count > 1)
            {
                scene.PrevView<GachaResultView>();
            }
            else
            {
                scene.PrevView<GachaView>();
                GrandMenuManager.Instance.SetAllActive(true);
                scene.ShowRaidEffect = true;
            }
            scene.ShowBackground = true;
        });

        // Waits while this view's GameObject stays active, then fades back in.
        while (this.gameObject.activeSelf)
        {
            yield return true;
        }

        FadeManager.Instance.FadeIn(.3f);
    }

    /// <summary>
    /// 演出の状態を変更する
    /// </summary>
    /// <param name="state"></param>
    void ChangeState(int state)
    {
        // Resetting step, time and ratio makes each state begin at its step 0 with zero progress.
        mCurrentState = state;
        mStep = 0;
        mTime = 0f;
        mRatio = 0f;
    }

    #region Create

    /// <summary>
    /// Models are created one after another, skipping items and repeats. For example, players with
    /// ids 10 and 11 that share same_player_id 5 produce one model keyed by 5.
    /// </summary>
    IEnumerator CreatePlayer()
    {
        for (int i = 0; i < UserGetTargets.Count; i++)
        {
            if(UserGetTargets[i].player_id != 0)
            {
                var playerData = Players.Get(GetGachaItem(i).player_id);
                if (!mGachaPlayerList.ContainsKey(playerData.same_player_id))
                {
                    yield return StartCoroutine(GeneratePlayer(GetGachaItem(i).player_id, playerData.original_team_id));
                }
            }
        }
    }

    /// <summary>
    /// Waits for the model check, generates the model under mPlayerParent with an identity local
    /// transform, and adds BasketPlayerObject to its first child. It then puts the model on the
    /// stadium layer, registers it by same_player_id and hides it; Add throws on a duplicate key,
    /// which is why CreatePlayer checks ContainsKey.
    /// </summary>
    protected IEnumerator GeneratePlayer(int playerId, int orginTeamId)
    {
        if (mAssetBundleLoader == null)
        {
            mAssetBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
        }

        var playerData = Players.Get(playerId);

        yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(playerId, orginTeamId));

        var player = CT_ModelManager.Generate(playerId, orginTeamId, playerData.uniform_number, true);
        player.transform.parent = mPlayerParent.transform;
        player.transform.localPosition = Vector3.zero;
        player.transform.localRotation = Quaternion.identity;
        player.transform.localScale = Vector3.one;

        var mPlayerObject = player.transform.GetChild(0).gameObject.AddComponent<BasketPlayerObject>();

        mPlayerObject.Initial();
        // Every transform under the model is moved to the stadium layer, so the model renders with
        // the effects.
        for (int i = 0, boneLength = player.GetComponentsInChildren<Transform>().Length; i < boneLength; ++i)
        {
            player.GetComponentsInChildren<Transform>()[i].gameObject.layer = LayerMask.NameToLayer("Stadium");
        }

        mGachaPlayerList.Add(playerData.same_player_id, mPlayerObject);

        mPlayerObject.gameObject.SetActive(false);

        yield return true;
    }

    #endregion \ Create

    #region Support
    /// <summary>
    /// 演出に出すスプライトを設定する
    /// </summary>
    /// <param name="targetData">ガチャで得た要素</param>
    void SetItemSprite(UserGetTargetData targetData)
    {
        // Shows the item group with the icon and name of the target's item.
        var itemData = Items.Get(targetData.item_id);
        mItemGroup.SetActive(true);
        ItemUtility.UpdateItemIcon(mItemSprite, Items.Get(itemData.item_id).icon);
        mItemNameLabel.text = ItemNames.Change(itemData.item_id);
        // Only items whose effect_id is TeamPoint show their count in the name.
        if (itemData.effect_id == (int)ItemEffectId.TeamPoint)
        {
            mItemNameLabel.text = string.Format(TextResources.Change("COMMON_ITEM_NUMBER"), ItemNames.Change(itemData.item_id), targetData.cnt);
        }
    }

    /// <summary>
    /// レア度を設定する
    /// </summary>
    /// <param name="rarityId"></param>
    void SetRarity(int playerId, int rarityId)
    {
        // The second argument is used as a count. For example, a value of 3 with five sprites
        // shows sprites 0 to 2 in the player's rarity colour and hides 3 and 4; the grid is then
        // repositioned so the visible ones sit together.
        mRarityGroup.SetActive(true);
        for (int i = 0; i < mRaritySprite.Length; ++i)
        {
            if (i < rarityId)
            {
                mRaritySprite[i].color = PlayerDataUtility.GetPlayerRarityColor(playerId);
                mRaritySprite[i].gameObject.SetActive(true);
            }
            else
            {
                mRaritySprite[i].gameObject.SetActive(false);
            }
        }

        mRarityGrid.Reposition();

        mPlayerName.text = PlayerNames.ChangeFromPlayerId(playerId);
    }

    /// <summary>
    /// ベジエ曲線の中点を返す
    /// </summary>
    /// <param name="start">始動点</param>
    /// <param name="end">終点</param>
    /// <param name="height">高さ</param>
    /// <returns></returns>
    Vector3 GetBezierPosition(Vector3 start, Vector3 end, float height)
    {
        // Midpoint raised by the height, e.g. start (0,0,0), end (4,0,0) and height 2 give
        // (2,2,0).
        return (start + (end - start) * .5f + new Vector3(0f, height, 0f));
    }

    /// <summary>
    /// A tap moves flight to the flash, the flash to the reveal, and the hold to the finish; other
    /// states ignore it.
    /// </summary>
    void OnClickScreen()
    {
        switch (mCurrentState)
        {
            case STATE_NONE:
            case STATE_START: 
                break;
            case STATE_BALL_MOVE: 
                ChangeState(STATE_BALL_EFFECT); 
                break;
            case STATE_BALL_EFFECT: 
                ChangeState(STATE_OPEN_ITEM); 
                break;
            case STATE_OPEN_ITEM:
            case STATE_PLAY_OPEN_ITEM: 
                break;
            case STATE_FINISH_OPEN_ITEM: 
                ChangeState(STATE_FINISH); 
                break;
        }
    }

    /// <summary>
    /// Ends the whole sequence from any state, skipping the remaining targets.
    /// </summary>
    public void OnClickAllSkip()
    {
        ProductionFinish();
    }
    #endregion \ Support

    #endregion \ Private Methods
}
