/*
 * Runs a step-by-step tutorial overlay made of a guide window with paged explanation text, four
 * cover panels that block touches around a rectangular hole, and a pointing arrow. The phase in
 * mCurrentState picks one of the Show...Tutorial methods, and mStep picks the case inside it. A
 * tap first pages through the paragraphs of the current text by re-running the same case, then
 * advances mStep and shows the next case. Cases ending in GoToNext(false) only advance and wait
 * for outside code to call the Show method again. Phase changes save the new state to the server
 * before loading the next scene, and JumpScene resumes from the saved phase. The class also builds
 * the opponent user, team and player list for the tutorial match from quest data.
 */
using GameDatabase = DataBase;
using UnityEngine;
using Network;

/// <summary>
/// The overlay's visibility is the GameObject's own active flag, so hiding it also stops Update
/// from running, and IsActiveTutorial reads that same flag.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    private const string PREFAB_PATH = "Tutorial/TutorialManager";

    /// <summary>
    /// Face numbers passed to ChangeNaviFace, which formats them as two digits into a texture name,
    /// e.g. NAVI_FACE_SMILE (3) loads navi03_1.png.
    /// </summary>
    private const int NAVI_FACE_NORMAL = 1;
    private const int NAVI_FACE_NORMAL1 = 2;
    private const int NAVI_FACE_SMILE = 3;
    private const int NAVI_FACE_TROUBLE = 4;

    /// <summary>
    /// Indices into both mScreenCover and mScreenCoverCollider, so the two arrays must hold at
    /// least four entries in this same order.
    /// </summary>
    private const int SCREEN_COVER_TOP = 0;
    private const int SCREEN_COVER_BOTTOM = 1;
    private const int SCREEN_COVER_LEFT = 2;
    private const int SCREEN_COVER_RIGHT = 3;
    /// <summary>
    /// Edges in SetScreenCover order (top, bottom, left, right). Top and bottom meet at -500 and
    /// the side panels get height |(-500) - (-500)| = 0, so no hole remains and the whole area the
    /// panels reach is blocked.
    /// </summary>
    private readonly Vector4 SCREEN_ENTIRE = new Vector4(-500,-500,-1000,-1000);

    private readonly Vector3 INSTRUCTION_ORIGIN_POSITION = new Vector3(130, -180, 0);
    /// <summary>
    /// Start point of the animated arrow in the order-change steps; Update moves it from here
    /// toward one of the five end points below, picked by SetPositionTeamOrgan.
    /// </summary>
    private readonly Vector3 TEAM_ORGAN_ARROW_START_POS = new Vector3(-280.0f, -170.0f, 0);
    private readonly Vector3 TEAM_ORGAN_ARROW_PG_POS    = new Vector3(-30.0f, 115.0f, 0);
    private readonly Vector3 TEAM_ORGAN_ARROW_SG_POS    = new Vector3(-30.0f, -25.0f, 0);
    private readonly Vector3 TEAM_ORGAN_ARROW_SF_POS    = new Vector3(250.0f, 115.0f, 0);
    private readonly Vector3 TEAM_ORGAN_ARROW_PF_POS    = new Vector3(320.0f, -0.0f, 0);
    private readonly Vector3 TEAM_ORGAN_ARROW_C_POS     = new Vector3(140.0f, 65.0f, 0); 

    /// <summary>
    /// True only from match step 28 until step 29, while Update animates the arrow.
    /// </summary>
    private bool mIsTeamOrganization = false;

    /// <summary>
    /// Four panels indexed by SCREEN_COVER_*; SetScreenCover sizes and places them together with
    /// the matching colliders below, which block touches outside the hole.
    /// </summary>
    [SerializeField]
    [Header("@ ScreenCover")]
    private UISprite[] mScreenCover;
    [SerializeField]
    private BoxCollider[] mScreenCoverCollider;

    [Header("@ Navigator")]
    [SerializeField]
    private BoxCollider mScreenTouchCollider;
    [SerializeField]
    private GameObject mNavigatorObject;
    [SerializeField]
    private UITexture mNavigatorFaceSprite;
    [SerializeField]
    private UILabel mNavigatorExplainLabel;
    [SerializeField]
    private GameObject mNextMark;
    [SerializeField]
    private GameObject mInstructionObject;

    [SerializeField]
    [Header("@ Arrow")]
    private GameObject mArrowObject;
    [SerializeField]
    private UISprite mArrowSprite;

    [Header("@ Buttons")]
    [SerializeField]
    private GameObject mButtonOkObject;
    [SerializeField]
    private UILabel mButtonOkLabel;

    /// <summary>
    /// Phase used by GoToNext and GoToNextForStringSplit to choose which Show method to run; MATCH
    /// and ORGANIZATION both map to ShowMatchTutorial.
    /// </summary>
    private Tutorial.STATE mCurrentState;
    /// <summary>
    /// Set by SetupOkButtonCallback; ExecuteCallback runs it once and clears it, while
    /// ExecuteOnlyCallback runs it and keeps it.
    /// </summary>
    private System.Action mCallbackReceiver;
    /// <summary>
    /// Set by SetWindowWithOkButton and run by OnClickButtonOk; it is not cleared after running, so
    /// each press runs the last one set.
    /// </summary>
    private System.Action mCallbackTouchScreen;

    /// <summary>
    /// Case index inside the current Show method; ChangeState resets it to 0 and GoToNext raises it
    /// by one.
    /// </summary>
    private int mStep = 0;
    /// <summary>
    /// Set by JumpScene and cleared at the start of every Show method, so IsJump reports whether a
    /// jump happened since the last step was shown.
    /// </summary>
    private bool mIsJump = false;

    /// <summary>
    /// Paragraphs of the current explanation and the index of the one on screen. OnClickScreen
    /// raises the index and SetExplain reads it, so a text is paged by re-running the same step.
    /// </summary>
    private string[] mStringSplits;
    private int mStringSplitIndex = 0;

    /// <summary>
    /// Arrow animation phase in seconds; it wraps to 0 once it reaches 1, so one pass of the arrow
    /// takes about a second.
    /// </summary>
    private float mTime = 0.0f;

    /// <summary>
    /// End point for the animated arrow; it keeps its previous value (initially zero) if the
    /// position id matches none of the five cases.
    /// </summary>
    Vector3 mTeamOrganEndPos;

    private AssetBundleLoader assetBundleLoader;

    private void Awake()
    {
        // Added here, before any step runs, because ChangeNaviFace needs the loader from the very
        // first step.
        assetBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
    }

    private void SetPositionTeamOrgan()
    {
        // Maps the position chosen in team organization to the arrow's end point; None or any
        // other value leaves mTeamOrganEndPos unchanged.
        switch (TeamOrganizationBase.m_tutorialPositionId)
        {
        case PositionId.PointGuard:
            mTeamOrganEndPos = TEAM_ORGAN_ARROW_PG_POS;
            break;
        case PositionId.ShootingGuard:
            mTeamOrganEndPos = TEAM_ORGAN_ARROW_SG_POS;
            break;
        case PositionId.SmallForward:
            mTeamOrganEndPos = TEAM_ORGAN_ARROW_SF_POS;
            break;
        case PositionId.PowerForward:
            mTeamOrganEndPos = TEAM_ORGAN_ARROW_PF_POS;
            break;
        case PositionId.Center:
            mTeamOrganEndPos = TEAM_ORGAN_ARROW_C_POS;
            break;
        default:
            break;
        }
    }

    private void Update()
    {
        // Update runs only while the GameObject is active, and it does nothing while no tutorial
        // position is set; step 29 sets the id back to None.
        if (TeamOrganizationBase.m_tutorialPositionId == PositionId.None)
        {
            return;
        }

        if (mIsTeamOrganization)
        {
            mTime += Time.deltaTime;
            // Wrapping restarts the movement from the start point, so the arrow repeats the same
            // one-second path.
            if (mTime >= 1)
            {
                mTime = 0;
            }

            // X eases out and Y eases in over the same mTime, so the arrow follows a curved path
            // from start to end instead of a straight line.
            float getTeamOrganX = Util.Lerp.EaseOutQuad(mTime, TEAM_ORGAN_ARROW_START_POS.x, mTeamOrganEndPos.x);
            float getTeamOrganY = Util.Lerp.EaseInQuad(mTime, TEAM_ORGAN_ARROW_START_POS.y, mTeamOrganEndPos.y);

            // Writing localPosition every frame overrides whatever position SetArrow gave the
            // arrow in step 28.
            mArrowObject.transform.localPosition = new Vector3(getTeamOrganX, getTeamOrganY, 0);
        }
    }

    /// <summary>
    /// 画面覆い描画
    /// </summary>
    /// <param name="vec4">x:上 y:下 z:左 w:右</param>
    private void SetScreenCover(Vector4 vec4)
    {
        // Worked example with (-240, -360, 100, 387): the top box lies above y -240, the bottom
        // box lies below y -360, and the side boxes are 120 high, centered at y -300, lying left
        // of x 100 and right of x 387. That leaves an open hole from x 100 to 387 and y -360 to
        // -240.
        int width;
        int height;

        width = 1500;
        height = 1500;
        // 上
        mScreenCover[SCREEN_COVER_TOP].transform.localPosition = new Vector3(0, vec4.x);
        mScreenCover[SCREEN_COVER_TOP].SetDimensions(width, height);
        mScreenCoverCollider[SCREEN_COVER_TOP].size = new Vector3(width, height, 0);
        // Shifting the collider center up by half its height makes the box extend upward from y =
        // vec4.x, so its lower edge is the hole's top edge.
        mScreenCoverCollider[SCREEN_COVER_TOP].center = new Vector3(0, height * 0.5f, 0);

        height = 1500;
        // 下
        mScreenCover[SCREEN_COVER_BOTTOM].transform.localPosition = new Vector3(0, vec4.y);
        mScreenCover[SCREEN_COVER_BOTTOM].SetDimensions(width, height);
        mScreenCoverCollider[SCREEN_COVER_BOTTOM].size = new Vector3(width, height, 0);
        // Mirrors the top panel: the center moves down by half the height, so the box extends
        // downward from y = vec4.y.
        mScreenCoverCollider[SCREEN_COVER_BOTTOM].center = new Vector3(0, -height * 0.5f, 0);

        width = 1500;
        // Side panels span only the hole's height and are centered between its top and bottom
        // edges, so they fill the gap between the top and bottom panels without overlapping them.
        height = (int)(Mathf.Abs(vec4.y - vec4.x));
        // 左
        mScreenCover[SCREEN_COVER_LEFT].transform.localPosition = new Vector3(vec4.z, (vec4.y + vec4.x) * 0.5f);
        mScreenCover[SCREEN_COVER_LEFT].SetDimensions(width, height);
        mScreenCoverCollider[SCREEN_COVER_LEFT].size = new Vector3(width, height, 0);
        // The box extends leftward from x = vec4.z, so its right edge is the hole's left edge.
        mScreenCoverCollider[SCREEN_COVER_LEFT].center = new Vector3(-width * 0.5f, 0, 0);

        // 右
        mScreenCover[SCREEN_COVER_RIGHT].transform.localPosition = new Vector3(vec4.w, (vec4.y + vec4.x) * 0.5f);
        mScreenCover[SCREEN_COVER_RIGHT].SetDimensions(width, height);
        mScreenCoverCollider[SCREEN_COVER_RIGHT].size = new Vector3(width, height, 0);
        // The box extends rightward from x = vec4.w, so its left edge is the hole's right edge.
        mScreenCoverCollider[SCREEN_COVER_RIGHT].center = new Vector3(width * 0.5f, 0, 0);

    }

    /// <summary>
    /// 矢印描画
    /// </summary>
    private void SetArrow(bool enable, Vector4 vec4 = new Vector4())
    {
        // vec4 x, y and z give the local position and w gives the rotation about z in degrees. The
        // default zero vector puts the arrow at the origin with no rotation. Position and rotation
        // are applied even when the arrow is hidden.
        mArrowObject.SetActive(enable);
        mArrowObject.transform.localPosition = new Vector3(vec4.x, vec4.y, vec4.z);


        mArrowObject.transform.localRotation = Quaternion.Euler(0,0,vec4.w);
    }

    private void SetMoveArrow(bool active)
    {
        // Turns the child tween on or off and puts the sprite back at its parent's origin, so a
        // half-finished tween offset does not stay applied while Update or a fixed position takes
        // over.
        mArrowObject.GetComponentInChildren<TweenPosition>().enabled = active;
        mArrowSprite.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// ウィンドウタイプ設定
    /// </summary>
    private void SetWindowType(Tutorial.WINDOWTYPE type)
    {
        // Every window type shows the guide and enables tapping. BUTTON_OK then turns tapping off
        // and shows the button, and any other type leaves the button as it was.
        mNavigatorObject.SetActive(true);
        mScreenTouchCollider.enabled = true;

        switch (type)
        {
            case Tutorial.WINDOWTYPE.BUTTON_NONE:
                mButtonOkObject.SetActive(false);
                break;
            case Tutorial.WINDOWTYPE.BUTTON_OK:
                mScreenTouchCollider.enabled = false;
                mButtonOkObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void SetExplain(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // The text is split again each time the step runs, and the paragraph at
            // mStringSplitIndex is shown. With three paragraphs, the first run shows index 0 and
            // two taps re-run the step to show 1 and 2.
            mStringSplits = GameDatabase.TextResources.SplitParagraph(str);

            // 説明文設定
            mNavigatorExplainLabel.text = mStringSplits[mStringSplitIndex];
            SetActiveNextMark(true);
        }
        else
        {
            // 説明文設定
            mNavigatorExplainLabel.text = string.Empty;
            SetActiveNextMark(false);
        }
    }

    private void SetActiveNextMark(bool active)
    {
        mNextMark.SetActive(active);
    }

    // ナビィを消す
    private void SetNoneWindow()
    {
        // Hides only the guide window; covers, arrow and the overlay itself stay as they were set.
        mNavigatorObject.SetActive(false);
    }

    // ボタン無しのウィンドウを設定
    private void SetWindowWithoutButton()
    {
        SetWindowType(Tutorial.WINDOWTYPE.BUTTON_NONE);
    }

    private void SetWindowWithOkButton(System.Action okScreen, string okLabel)
    {
        // OKボタンあるウィンドウタイプに設定
        SetWindowType(Tutorial.WINDOWTYPE.BUTTON_OK);
        // ボタンが押された時の処理を設定
        mCallbackTouchScreen = okScreen;
        // テキスト設定
        mButtonOkLabel.text = okLabel;
    }

    /// <summary>
    /// ステート変更
    /// </summary>
    private void ChangeState(Tutorial.STATE state)
    {
        // Every phase change restarts at step 0; callers that need a later step, as JumpScene
        // does, must set mStep after this call.
        mCurrentState = state;
        mStep = 0;
    }

    /// <summary>
    /// 開始
    /// </summary>
    public void Initial(Tutorial.STATE state)
    {
        // A call with the phase already running is ignored, so re-entering a scene in the same
        // phase does not reset mStep.
        if (mCurrentState == state)
        {
            return;
        }

        ChangeState(state);
    }

    /// <summary>
    /// シーンをジャンプする
    /// </summary>
    public void JumpScene()
    {
        // Fades out at once (0 seconds), marks the jump and hides the overlay before switching
        // scene.
        FadeManager.Instance.FadeOut(0.0f, null, false, true);
        mIsJump = true;
        this.DisappearTutorial();
        
        // The phase comes from the locally stored user state, which SaveStateTutorial updates only
        // after the server accepts a save, so the jump resumes from the last saved phase.
        Tutorial.STATE new_state = (Tutorial.STATE)GameStateManager.Instance.User.Value.tutorial_state;
        ChangeState(new_state);

        switch (new_state)
        {
        case Tutorial.STATE.OPENING:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Tutorial);
            break;
        case Tutorial.STATE.DRAFT:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Draft);
            break;
        case Tutorial.STATE.TRAINING:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Training);
            break;
        case Tutorial.STATE.MATCH:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.TutorialMatch);
            break;
        case Tutorial.STATE.ORGANIZATION:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team);

            // オーダーチュートリアルからの解除
            {
                // The saved ORGANIZATION phase resumes inside the match phase at step 26, the
                // order-change part of ShowMatchTutorial. ChangeState resets mStep to 0, so mStep
                // = 26 has to be set after it.
                ChangeState(Tutorial.STATE.MATCH);

                // The tutorial match setup is rebuilt here because a jump skips the earlier steps
                // that would have prepared it.
                TeamUtility._MatchType = GameDecisions.StateTypes.MatchType.TutorialMatch;
                Setup();
                // Setup writes the quarter number itself, so the value 3 must be assigned after
                // Setup returns.
                Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 3;
                mStep = 26;
            }
            break;
        case Tutorial.STATE.ENDING:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Tutorial);
            break;
        case Tutorial.STATE.COMPLETE:
            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top);
            break;
        };

    }

    #region Opening

    public void ShowOpeningTutorial()
    {
        // Each Show method is re-entered once per paragraph of the current step's text and then
        // once per step, so every call in a case may run several times.
        mIsJump = false;

        switch (mStep)
        {
            case 0:
                // The first step sets what later steps keep: active overlay, tap window, full
                // cover and hidden arrow.
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTION_WELLCOME"));
                SetArrow(false);

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 1:
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTIONABOUTCT"));
                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 2:
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTION_ABOUTNAVI"));
                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 3:
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTION_ABOUTDRAFT"));
                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 4:
                // Waits on the OK button. Pressing it hides the overlay and fades over 1 second,
                // then saves DRAFT; the draft scene loads only in the save's success callback.
                SetWindowWithOkButton(() =>
                {
                    DisappearTutorial();
                    FadeManager.Instance.FadeOut(1.0f, () =>
                    {
                        SaveStateTutorial(Tutorial.STATE.DRAFT, () =>
                        {
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Draft);
                        });
                    }, false, true);
                }, GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTION_DRAFT"));

                // Empty text hides the next mark, leaving only the button to continue.
                SetExplain(string.Empty);
                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
        }
    }

    #endregion

    #region Drafe

    public void ShowDraftTutorial()
    {
        mIsJump = false;

        switch (mStep)
        {
            case 0:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTION_DRAFTRESULT"));
                SetArrow(false);

                // false hides the face image for this step, which happens only if the face bundle
                // file is found.
                ChangeNaviFace(NAVI_FACE_NORMAL, false);
                break;
            case 1:
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_INTRODUCTION_CONGRATS"));
                SetArrow(false);

                ChangeNaviFace(NAVI_FACE_SMILE);
                break;
            case 2:
                SetWindowWithoutButton();
                // The transition is registered but not run yet. The next tap advances to step 3,
                // whose ExecuteCallback hides the overlay, then runs it: fade, save TRAINING, then
                // load the training scene.
                SetupOkButtonCallback(() =>
                {
                    DisappearTutorial();
                    FadeManager.Instance.FadeOut(1.0f, () =>
                    {
                        SaveStateTutorial(Tutorial.STATE.TRAINING, () =>
                        {
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Training);
                        });
                    }, false, true);
                });
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_LETSPRACTICE"));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 3:
                ExecuteCallback();
                break;
        }
    }

    #endregion

    #region Traning

    public void ShowTrainingTutorial()
    {
        mIsJump = false;
        
        switch (mStep)
        {
            case 0:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_PRACTICE"));
                SetArrow(false, new Vector4());

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 1:
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_LETSTART"));
                SetArrow(false, new Vector4());

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 2:
                SetWindowWithoutButton();
                // The OK window replaces the tap window set just before. Pressing OK runs
                // ExecuteCallback, which hides the overlay, moves to step 3 and runs any callback
                // registered through SetupOkButtonCallback.
                SetWindowWithOkButton(()=>{
                    ExecuteCallback();
                }, GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_START"));
                SetExplain(string.Empty);

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 3:
                SetActiveTutorial(true);
                SetNoneWindow();
                SetArrow(false, new Vector4());
                // Leaves a hole from y -200 to 500 across x -1000 to 1000. GoToNext(false) then
                // moves to step 4 without showing it, so step 4 appears only when
                // ShowTrainingTutorial is called again.
                SetScreenCover(new Vector4(500, -200, -1000, 1000));

                ChangeNaviFace(NAVI_FACE_NORMAL1);

                GoToNext(false);
                break;
            case 4:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_LVUP"));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 5:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_NEXT"));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 6:

                // Pressing OK hides the overlay, fades, saves MATCH and then loads the tutorial
                // match scene once the save succeeds.
                SetWindowWithOkButton(() =>
                {
                    DisappearTutorial();
                    FadeManager.Instance.FadeOut(1.0f, () =>
                    {
                        SaveStateTutorial(Tutorial.STATE.MATCH, () =>
                        {
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.TutorialMatch);
                        });
                    }, false, true);
                }, GameDatabase.TextResources.Change("MUST_TUTORIAL_TRANING_BUTTON_GO_TO_MATCH"));
                SetExplain(string.Empty);

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
        }
    }

    #endregion

    #region Match

    public void ShowMatchTutorial()
    {
        mIsJump = false;
        switch (mStep)
        {
            case 0:
                SetActiveTutorial(true);
                SetNoneWindow();
                // Leaves a hole from x 100 to 387 and y -360 to -240 and points the flipped (180
                // degree) arrow at it. The step advances silently, so the next ShowMatchTutorial
                // call runs step 1, which hides the overlay.
                SetScreenCover(new Vector4(-240, -360, 100, 387));
                SetArrow(true, new Vector4(245, -200, 0, 180));
                GoToNext(false);
                break;
            case 1:
                // Hides the overlay and advances, so the following call starts the explanations at
                // step 2.
                DisappearTutorial();
                GoToNext(false);
                break;
            case 2:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_LETSMATCH"));
                SetArrow(false);

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 3:
                // Runs the registered callback without clearing it. Each of steps 3 to 7 therefore
                // calls the same callback again, and so does every paragraph re-run of these
                // steps.
                ExecuteOnlyCallback();

                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_PG"));
                // The arrow is turned -180 degrees, and steps 3 to 7 move it to a different spot
                // in turn, one for each position named in the text.
                SetArrow(true, new Vector4(-20, 180, 0, -180));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 4:
                ExecuteOnlyCallback();

                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_SG"));
                SetArrow(true, new Vector4(-10, 80, 0, -180));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 5:
                ExecuteOnlyCallback();

                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_SF"));
                SetArrow(true, new Vector4(265, 180, 0, -180));

                ChangeNaviFace(NAVI_FACE_NORMAL1);

                break;
            case 6:
                ExecuteOnlyCallback();

                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_PF"));
                SetArrow(true, new Vector4(325, 80, 0, -180));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 7:
                ExecuteOnlyCallback();

                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_C"));
                SetArrow(true, new Vector4(145, 120, 0, -180));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 8:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_POSITION_EXPLAIN"));
                SetArrow(false);

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 9:

                SetNoneWindow();
                SetScreenCover(SCREEN_ENTIRE);
                // The second SetScreenCover call fixes the layout, with a hole from x 290 to 380
                // and y 140 to 225 under the arrow.
                SetScreenCover(new Vector4(225, 140, 290, 380));
                SetArrow(true,new Vector4(325,260,0,-180));

                ChangeNaviFace(NAVI_FACE_NORMAL1);

                GoToNext(false);
                break;
            case 10:
                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_TACTICS"));
                SetArrow(false);

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 11:
                SetNoneWindow();
                SetScreenCover(SCREEN_ENTIRE);
                // Hole from x -325 to 325 and y -180 to 145, with the arrow above it at y 185.
                SetScreenCover(new Vector4(145, -180, -325, 325));
                SetArrow(true, new Vector4(0, 185, 0, -180));

                ChangeNaviFace(NAVI_FACE_NORMAL1);

                GoToNext(false);
                break;
            case 12:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_ORGANIZE_GAMESTART"));
                SetArrow(false);

                ChangeNaviFace(NAVI_FACE_NORMAL);
                break;
            case 13:
                SetActiveTutorial(true);
                SetNoneWindow();
                SetScreenCover(new Vector4(-240, -360, 95, 325));
                SetArrow(true, new Vector4(200, -200, 0, 180));
                GoToNext(false);
                break;
            case 14:
                SetNoneWindow();
                SetArrow(false);
                SetScreenCover(SCREEN_ENTIRE);

                ChangeNaviFace(NAVI_FACE_NORMAL1);

                GoToNext(false);
                break;
            case 15:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_FIRSTSHOOT"));

                ChangeNaviFace(NAVI_FACE_SMILE);
                SetArrow(false);
                break;
            case 16:
                ExecuteOnlyCallback();

                SetNoneWindow();
                SetArrow(false);
                SetActiveTutorial(true);
                SetScreenCover(SCREEN_ENTIRE);

                GoToNext(false);
                break;
            case 17:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_ENEMYSKILL"));

                ChangeNaviFace(NAVI_FACE_TROUBLE);
                SetArrow(false);
                break;
            case 18:

                ExecuteOnlyCallback();

                SetNoneWindow();
                SetArrow(false);
                SetActiveTutorial(true);
                SetScreenCover(SCREEN_ENTIRE);

                GoToNext(false);
                break;
            case 19:

                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_SKIP"));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                SetArrow(false);
                break;
            case 20:
                
                // Hides the overlay, moves to step 21 and runs the registered callback once, then
                // clears it.
                ExecuteCallback();
                break;
            case 21:
                SetActiveTutorial(true);
                SetNoneWindow();
                SetScreenCover(new Vector4(-240, -360, 95, 325));
                SetArrow(true, new Vector4(200, -200, 0, 180));
                GoToNext(false);
                break;
            case 22:
                DisappearTutorial();
                GoToNext(false);
                break;
            case 23:
                SetActiveTutorial(true);
                SetNoneWindow();
                SetScreenCover(new Vector4(-240, -360, 95, 325));
                SetArrow(true, new Vector4(200, -200, 0, 180));
                GoToNext(false);
                break;
            case 24:
                DisappearTutorial();
                GoToNext(false);
                break;
            case 25:
                // Saves ORGANIZATION and, only once the server accepts it, moves to step 26 and
                // shows it at once. mCurrentState stays MATCH, and GoToNext handles both phases
                // the same way.
                SaveStateTutorial(Tutorial.STATE.ORGANIZATION, () =>
                {
                    GoToNext(true);
                });
                break;

            // オーダーチュートリアル
            case 26:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_PLAYERCHANGE01"));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                SetArrow(false);
                break;
            case 27:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_PLAYERCHANGE02"));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                SetArrow(false);
                break;
            case 28:
                // Picks the animated arrow's end point and lets Update drive the arrow while a
                // tutorial position id is set. The child tween is turned off so it does not move
                // the sprite at the same time.
                SetPositionTeamOrgan();
                mIsTeamOrganization = true;
                SetNoneWindow();
                SetScreenCover(new Vector4(-150, -235, -500, -120));
                SetArrow(true, new Vector4(-285, -125, 0, 180));
                SetMoveArrow(false);
                GoToNext(false);
                break;
            case 29:
                // Stops the animation through both guards: the flag, and the position id, since
                // Update returns early once it is None.
                mIsTeamOrganization = false;
                TeamOrganizationBase.m_tutorialPositionId = PositionId.None;
                DisappearTutorial();
                GoToNext(false);
                break;
            case 30:
                SetActiveTutorial(true);
                SetNoneWindow();
                SetScreenCover(new Vector4(-240, -360, 80, 320));
                SetArrow(true, new Vector4(200, -200, 0, 180));
                // Turns the child tween back on for the regular fixed arrow.
                SetMoveArrow(true);
                GoToNext(false);
                break;
            case 31:
                DisappearTutorial();
                GoToNext(false);
                break;
            case 32:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(new Vector4(-500,-500,-1000,-1000));
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_PLAYBYPLAY"));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                SetArrow(false);
                break;
            case 33:
                ExecuteCallback();
                break;
            case 34:
                SetActiveTutorial(true);
                SetNoneWindow();
                SetScreenCover(SCREEN_ENTIRE);
                SetArrow(false);
                GoToNext(false);
                break;
            case 35:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_LASTPLAY"));

                ChangeNaviFace(NAVI_FACE_SMILE);
                SetArrow(false);
                break;
            case 36:
                ExecuteCallback();
                break;
            case 37:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_WIN"));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                SetArrow(false);
                break;
            case 38:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_RESULT"));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                SetArrow(false);
                break;
            case 39:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                // Registers the move to the ending phase; step 40's ExecuteCallback runs it: fade,
                // save ENDING, then load the tutorial scene.
                SetupOkButtonCallback(() =>
                {
                    DisappearTutorial();
                    FadeManager.Instance.FadeOut(1.0f, () =>
                    {
                        SaveStateTutorial(Tutorial.STATE.ENDING, () =>
                        {
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Tutorial);
                        });
                    }, false, true);
                });
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_MATCH_STATS"));

                ChangeNaviFace(NAVI_FACE_NORMAL);
                SetArrow(false);
                break;
            case 40:
                ExecuteCallback();
                break;
        }
    }

    #endregion

    #region Ending

    public void ShowEndingTutorial()
    {
        mIsJump = false;
        switch (mStep)
        {
            case 0:
                SetActiveTutorial(true);
                SetWindowWithoutButton();
                SetScreenCover(new Vector4(-500,-500,-1000,-1000));
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_CLOSING_GOTSOMESOUVENIR"));

                ChangeNaviFace(NAVI_FACE_NORMAL1);
                SetArrow(false);
                break;
            case 1:

                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_CLOSING_ABOUTOTHERMATCH"));

                ChangeNaviFace(NAVI_FACE_NORMAL);

                break;
            case 2:

                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_CLOSING_IWILLSUPPORT"));
                ChangeNaviFace(NAVI_FACE_NORMAL1);
                break;
            case 3:
                SetWindowWithoutButton();
                // Registers the finish, which step 4 runs: hide, fade over 1 second, then send the
                // completion message.
                SetupOkButtonCallback(() =>
                {
                    DisappearTutorial();
                    FadeManager.Instance.FadeOut(1.0f, () =>
                    {
                        SendFinishTutorial();
                    }, false, true);
                });
                SetScreenCover(SCREEN_ENTIRE);
                SetExplain(GameDatabase.TextResources.Change("MUST_TUTORIAL_CLOSING_DOYOUWANNANEXTTOUR"));

                ChangeNaviFace(NAVI_FACE_NORMAL, false);
                SetArrow(false);
                // Moves the instruction object to its parent's origin for the last step.
                mInstructionObject.transform.localPosition = Vector3.zero;
                break;
            case 4:
                ExecuteCallback();
                break;
        }
    }

    #endregion

    /// <summary>
    /// チュートリアルステータスセーブ
    /// </summary>
    private void SaveStateTutorial(Tutorial.STATE state, System.Action successCallback)
    {
        // 通信
        new Network.MessageUserSetTutorialState(
            new Network.Message.CallbackSuccess((Network.Message ret) =>
            {
                Network.MessageUserSetTutorialState msg = ret as Network.MessageUserSetTutorialState;
                // The local state changes only on success and before the callback, so the callback
                // and any later JumpScene see the new phase. If the save never succeeds, the
                // callback never runs.
                GameStateManager.Instance.User.Value.tutorial_state = (int)state;

                if (successCallback != null)
                {
                    successCallback();
                }

                return true;
            }), null){
            // Complete is false for every intermediate phase; only SendFinishTutorial sends true
            // together with COMPLETE.
            TutorialState = (int)state,
            Complete = false
        }.Send();
    }

    private void SendFinishTutorial()
    {
        // 通信
        new Network.MessageUserSetTutorialState(
            new Network.Message.CallbackSuccess(
                (Network.Message ret) =>
                {
                    // 課金促進プラグイン
                    if (Network.NetworkDefine.FullFunctionEnabled)
                    {
                        FoxPlugin.sendLtv(3574);
                        Debug.Log("FoxPlugin.sendLtv(3574)");
                    }

                    Network.MessageUserSetTutorialState msg = ret as Network.MessageUserSetTutorialState;
                    // Requests the top scene, then writes the finished state and flag locally.
                    // Destroy() runs last, after all state that outlives this object has been
                    // written.
                    GameStateManager.Instance.GotoScene(GameScene.Top, true);

                    GameStateManager.Instance.User.Value.tutorial_state = 6;	// チュートリアル完了
                    GameStateManager.Instance.IsFinishTutorial = true;
                    Destroy();
                    return true;
                }), null){
                    TutorialState = (int)Tutorial.STATE.COMPLETE, 
                    Complete = true
        }.Send();
    }

    /// <summary>
    /// 説明ボードを隠す
    /// </summary>
    public void DisappearTutorial()
    {
        // Hiding goes through the GameObject's active flag, which also stops Update and makes
        // IsActiveTutorial return false.
        SetActiveTutorial(false);
    }

    public void SetActiveTutorial(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Replaces any earlier callback. It runs only when a step reaches ExecuteCallback or
    /// ExecuteOnlyCallback, not when the OK button is pressed.
    /// </summary>
    public void SetupOkButtonCallback(System.Action callback)
    {
        mCallbackReceiver = callback;
    }

    /// <summary>
    /// Lets other code act as a tap, with the same paragraph paging and step advance as
    /// OnClickScreen.
    /// </summary>
    public void ClickScreenAuto()
    {
        OnClickScreen();
    }

    private void GoToNext(bool isNextShow)
    {
        // Always advances mStep. With isNextShow false nothing is shown, and the new step waits
        // for the next Show call from elsewhere.
        mStep++;
        if (isNextShow)
        {
            switch (mCurrentState)
            {
            case Tutorial.STATE.OPENING:
                ShowOpeningTutorial();
                break;
            case Tutorial.STATE.DRAFT:
                ShowDraftTutorial();
                break;
            case Tutorial.STATE.TRAINING:
                ShowTrainingTutorial();
                break;
            case Tutorial.STATE.MATCH:
            case Tutorial.STATE.ORGANIZATION:
                ShowMatchTutorial();
                break;
            case Tutorial.STATE.ENDING:
                ShowEndingTutorial();
                break;
            }
        }
    }

    private void GoToNextForStringSplit()
    {
        // Re-runs the current step without changing mStep, so SetExplain shows the next paragraph;
        // everything else in that case runs again too.
        switch (mCurrentState)
        {
        case Tutorial.STATE.OPENING:
            ShowOpeningTutorial();
            break;
        case Tutorial.STATE.DRAFT:
            ShowDraftTutorial();
            break;
        case Tutorial.STATE.TRAINING:
            ShowTrainingTutorial();
            break;
        case Tutorial.STATE.MATCH:
        case Tutorial.STATE.ORGANIZATION:
            ShowMatchTutorial();
            break;
        case Tutorial.STATE.ENDING:
            ShowEndingTutorial();
            break;
        }
    }

    // 登録されたコールバック関数を実行
    private void ExecuteCallback()
    {
        // Hides and advances before running the callback, so a callback that shows the tutorial
        // again lands on the next step. Clearing it afterwards makes it run only once.
        SetActiveTutorial(false);
        GoToNext(false);

        if (mCallbackReceiver != null)
        {
            mCallbackReceiver();
            mCallbackReceiver = null;
        }
    }

    private void ExecuteOnlyCallback()
    {
        // Keeps the callback registered, so repeated calls run it each time; a missing callback is
        // skipped.
        if (mCallbackReceiver != null)
        {
            mCallbackReceiver();
        }
    }

    /// <summary>
    /// ナビィの表情を変更
    /// </summary>
    /// <param name="index">1〜4</param>
    private void ChangeNaviFace(int index, bool active = true)
    {

        // If the bundle file is missing, nothing changes: the previous face and its active state
        // stay as they were. Example: index 2 loads navi02_1.png from this bundle.
        string bundle_name="2DAssets/Navi";
        if (assetBundleLoader.CheckFile (bundle_name)) {
            mNavigatorFaceSprite.gameObject.SetActive (active);
            assetBundleLoader.LocalLoad (bundle_name, (UnityEngine.AssetBundle bundle) => {
                Texture texture = bundle.Load ("navi" + string.Format ("{0:D2}", index) + "_1" + ".png") as Texture;
                mNavigatorFaceSprite.mainTexture = texture;
                // Unload(false) releases the bundle but keeps the loaded texture, which is already
                // assigned to the sprite.
                bundle.Unload (false);
            });
            // The sprite is set to its pixel-perfect size, then scaled up by 1.2.
            mNavigatorFaceSprite.MakePixelPerfect ();
            this.mNavigatorFaceSprite.transform.localScale = Vector3.one * 1.2f;

        }

    }

    public bool IsActiveTutorial()
    {
        // Reads activeSelf, so the result follows this GameObject's own flag, whatever its
        // parents' state.
        return gameObject.activeSelf;
    }

    public bool IsJump()
    {
        return mIsJump;
    }

    /// <summary>
    /// チュートリアル試合の相手チームを設定
    /// </summary>
    public void Setup()
    {

        Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 0;
        TutorialMatchData Data0 = new TutorialMatchData();
        Data0 = null;

        Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 1;
        TutorialMatchData Data1 = new TutorialMatchData();
        Data1 = null;

        Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 2;
        TutorialMatchData Data2 = new TutorialMatchData();
        Data2 = null;

        //相手ユーザ初期化（一周回始めた時に前のチームの情報とかあると悪いので）
        GameDatabase.QuestsData QuestsDatas = GameDatabase.Quests.GetFirstQuestsData(1);
        GameDatabase.QuestTeamsData QuestTeamData = GameDatabase.QuestTeams.Get(QuestsDatas.quest_team_id);

        OpponentUserData op_user = new OpponentUserData();
        // Fixed values give a level 1 opponent with no wins, losses, goal difference or rank.
        op_user.user_id = 1;
        op_user.nickname = GameDatabase.OriginalTeamNames.Change(QuestTeamData.original_team_id);
        op_user.level = 1;
        op_user.win = 0;
        op_user.lose = 0;
        op_user.goal_diff = 0;
        op_user.rank = 0;
        op_user.original_team_id = QuestTeamData.original_team_id;

        // プレイヤーリストの作成
        System.Collections.Generic.List<Network.UserPlayerData> op_players = new System.Collections.Generic.List<Network.UserPlayerData>();
        // Fills the list with five starters and then any bench players; see SetOppUserPlayers.
        SetOppUserPlayers(ref op_players, QuestTeamData);

        OpponentTeamData op_team = new OpponentTeamData();
        {
            Debug.Log(QuestTeamData);

            //	相手ユーザチーム詳細情報
            op_team.tactics_id = 1;

            //	スターティングと控え選手
            op_team.user_player_id1 = op_players[0].user_player_id;
            op_team.user_player_id2 = op_players[1].user_player_id;
            op_team.user_player_id3 = op_players[2].user_player_id;
            op_team.user_player_id4 = op_players[3].user_player_id;
            op_team.user_player_id5 = op_players[4].user_player_id;
            // Bench ids 6 to 10 repeat the nonzero checks SetOppUserPlayers uses, so each set
            // bench slot names an entry that is in the list. Example: with only bench1 and bench3
            // set, the list holds ids 1 to 6 and 8, and the team gets bench ids 6, 0, 8, 0, 0.
            if (QuestTeamData.player_id_bench1 != 0)
            {
                op_team.user_player_id_bench1 = 6;
            }
            else
            {
                op_team.user_player_id_bench1 = 0;
            }
            if (QuestTeamData.player_id_bench2 != 0)
            {
                op_team.user_player_id_bench2 = 7;
            }
            else
            {
                op_team.user_player_id_bench2 = 0;
            }
            if (QuestTeamData.player_id_bench3 != 0)
            {
                op_team.user_player_id_bench3 = 8;
            }
            else
            {
                op_team.user_player_id_bench3 = 0;
            }
            if (QuestTeamData.player_id_bench4 != 0)
            {
                op_team.user_player_id_bench4 = 9;
            }
            else
            {
                op_team.user_player_id_bench4 = 0;
            }
            if (QuestTeamData.player_id_bench5 != 0)
            {
                op_team.user_player_id_bench5 = 10;
            }
            else
            {
                op_team.user_player_id_bench5 = 0;
            }
        }

        // Stored on GameStateManager, replacing any earlier opponent user, team and players.
        GameStateManager.Instance.OpponentUser = op_user;
        GameStateManager.Instance.OpponentTeam = op_team;
        GameStateManager.Instance.OpponentPlayers = op_players;
    }

    public void SetOppUserPlayers(ref System.Collections.Generic.List<Network.UserPlayerData> _players, GameDatabase.QuestTeamsData _team)
    {
        //	先発
        UserPlayerData Player1 = new UserPlayerData();
        // Appends to the given list without clearing it. Starters get fixed ids 1 to 5 and bench
        // slots 6 to 10, so an empty bench slot leaves a gap in the ids.
        Player1.user_player_id = 1;
        Player1.player_id = _team.player_id1;
        Player1.level = _team.player_id1_level;
        _players.Add(Player1);

        UserPlayerData Player2 = new UserPlayerData();
        Player2.user_player_id = 2;
        Player2.player_id = _team.player_id2;
        Player2.level = _team.player_id2_level;
        _players.Add(Player2);

        UserPlayerData Player3 = new UserPlayerData();
        Player3.user_player_id = 3;
        Player3.player_id = _team.player_id3;
        Player3.level = _team.player_id3_level;
        _players.Add(Player3);

        UserPlayerData Player4 = new UserPlayerData();
        Player4.user_player_id = 4;
        Player4.player_id = _team.player_id4;
        Player4.level = _team.player_id4_level;
        _players.Add(Player4);

        UserPlayerData Player5 = new UserPlayerData();
        Player5.user_player_id = 5;
        Player5.player_id = _team.player_id5;
        Player5.level = _team.player_id5_level;
        _players.Add(Player5);

        //	控えいるか
        if (_team.player_id_bench1 != 0)
        {
            UserPlayerData BenchPlayer1 = new UserPlayerData();
            BenchPlayer1.user_player_id = 6;
            BenchPlayer1.player_id = _team.player_id_bench1;
            BenchPlayer1.level = _team.player_id_bench1_level;
            _players.Add(BenchPlayer1);
        }
        if (_team.player_id_bench2 != 0)
        {
            UserPlayerData BenchPlayer2 = new UserPlayerData();
            BenchPlayer2.user_player_id = 7;
            BenchPlayer2.player_id = _team.player_id_bench2;
            BenchPlayer2.level = _team.player_id_bench2_level;
            _players.Add(BenchPlayer2);
        }
        if (_team.player_id_bench3 != 0)
        {
            UserPlayerData BenchPlayer3 = new UserPlayerData();
            BenchPlayer3.user_player_id = 8;
            BenchPlayer3.player_id = _team.player_id_bench3;
            BenchPlayer3.level = _team.player_id_bench3_level;
            _players.Add(BenchPlayer3);
        }
        if (_team.player_id_bench4 != 0)
        {
            UserPlayerData BenchPlayer4 = new UserPlayerData();
            BenchPlayer4.user_player_id = 9;
            BenchPlayer4.player_id = _team.player_id_bench4;
            BenchPlayer4.level = _team.player_id_bench4_level;
            _players.Add(BenchPlayer4);
        }
        if (_team.player_id_bench5 != 0)
        {
            UserPlayerData BenchPlayer5 = new UserPlayerData();
            BenchPlayer5.user_player_id = 10;
            BenchPlayer5.player_id = _team.player_id_bench5;
            BenchPlayer5.level = _team.player_id_bench5_level;
            _players.Add(BenchPlayer5);
        }
        {
            Debug.Log(_team);

            for (int index = 0; index < _players.Count; index++)
            {
                Debug.Log(_players[index].player_id);
            }
        }
    }

    #region UI Event

    private void OnClickScreen()
    {
        // Example with three paragraphs: taps raise the index to 1 and 2 and re-run the step to
        // show them. The third tap reaches 3, which is not below the length of 3, so paging resets
        // and the next step is shown.
        if (mStringSplits != null)
        {
            mStringSplitIndex++;

            if (mStringSplitIndex < mStringSplits.Length)
            {
                GoToNextForStringSplit();
                return;
            }
        }

        // After the last paragraph, or when there is no text, paging is reset and GoToNext(true)
        // advances and shows the next step at once.
        mStringSplits = null;
        mStringSplitIndex = 0;
        GoToNext(true);
    }

    private void OnClickButtonOk()
    {
        // Runs the callback set by SetWindowWithOkButton; if none has been set, the press does
        // nothing.
        if (mCallbackTouchScreen != null)
        {
            mCallbackTouchScreen();
        }
    }

    #endregion
}
