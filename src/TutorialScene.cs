/*
 * Runs the tutorial stadium scene. Once GameStateManager.StartGame calls back, it chooses opening
 * or ending from the user's tutorial_state and loads the Navi bundle if it is missing. It then
 * waits for the scene load, builds a DraftStadium and loads that mode's player textures. Next it
 * starts the state machine. Update fades in once and starts the matching tutorial if it is not
 * finished. After that it sweeps the camera rig back and forth and rotates the screen textures
 * every three seconds. ChangeState resets mStep and mTime, which Update uses as the per-state step
 * and timer.
 */
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialScene : MonoBehaviour
{
    #region Constant
    //---Constant
    private const int TEXTURE_MAX_COUNT = 4;            // 抽入れる画像の最大数
    /// <summary>
    /// The comparison in Update is strict, so a rotation happens on the first frame after more than
    /// three seconds have built up.
    /// </summary>
    private const float CHANGE_SCREEN_RATE_SECONDS = 3f;    // 何秒で抽を切り替えるか

    #endregion

    #region State

    /// <summary>
    /// STATE_NONE is the idle state; the other two states behave the same in Update except for
    /// which tutorial they start.
    /// </summary>
    private const int STATE_NONE = 0;
    private const int STATE_OPENING = 1;
    private const int STATE_ENDING = 2;

    #endregion

    #region SerializeField

    [SerializeField]
    private Vector3 mCameraInitPosition = new Vector3(-22f, -0.8f, 8.85f);        // カメラの初期座標

    /// <summary>
    /// Seconds the rig turns one way before mCameraDirection flips sign.
    /// </summary>
    [SerializeField]
    private float mChangeCameraDirectionTime = 4f;          // カメラの回転方向を切り替える時間

    [SerializeField]
    private GameObject mStadiumCameraParent;                // カメラの親オブジェクト

    [SerializeField]
    private Camera mStadiumCamera;                          // カメラ観点

    [SerializeField]
    private GameObject mStadiumSpawn;                       // 抽インスタンスの親オブジェクト

    [SerializeField]
    private GameObject mScreenPosition;                     // 抽表示場所のオブジェクト

    #endregion

    #region Private

    // state
    private int mCurrentState;

    // 個々のシーンの中のステップ数
    private int mStep;

    // 個々のシーンでのカメラ目標地点
    private Vector3 mPosition;

    // カメラの回転方向
    private int mCameraDirection = -2;

    // 時間計算用
    private float mTime;

    // 画像をすべて保持しておくリスト
    private List<Texture2D> mTextureList = new List<Texture2D>();

    // 画像を切り替えるタイミングを計る計測変数
    private float mChangeScreenTime;

    // 何番目の画像かを見るためのカウント変数
    private int mChangeScreenCount = 0;

    // 抽
    private DraftStadium mStadium = null;

    // バンドルローダー
    private AssetBundleLoader mBundleLoader = null;

    // オープニングかどうかのフラグ
    private bool mIsOpening = true;

    #endregion

    #region Unity Function

    /// <summary>
    /// The mode flag and the Initial coroutine are both set inside the StartGame callback, so
    /// nothing loads until that callback runs. A tutorial_state of 0 selects the opening, and any
    /// other value selects the ending.
    /// </summary>
    private void Awake()
    {
        // ゲーム開始時に必要な研修を行う開始宣言をしておく
        Singleton<GameStateManager>.Instance.StartGame(() =>
        {
            // オープニングか研修後デモプレーかを判定
            if (Singleton<GameStateManager>.Instance.User.Value.tutorial_state == 0)
            {
                // オープニング
                mIsOpening = true;
            }
            else
            {
                // エンディング
                mIsOpening = false;
            }

            StartCoroutine(Initial());
        });
    }

    private IEnumerator Initial()
    {
        // ナビキャラロードよしなに
        AssetBundleLoader loader = gameObject.AddComponent<AssetBundleLoader>();
        // This loader is only used for this bundle and is destroyed right after it.
        string name = "2DAssets/Navi";
        // The bundle is loaded only when CheckFile returns false. It is unloaded with false at
        // once, which keeps any objects already loaded from it.
        if (!loader.CheckFile(name))
        {
            yield return StartCoroutine(loader.Load(name, (bundle) =>
            {
                bundle.Unload(false);
            }));
        }
        Destroy(loader);


        // フェードパワー
        Singleton<FadeManager>.Instance.FadeOut(0, null);

        // 指定のシーンロードが終わるまで待つ
        while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad)
        {
            // Yields one frame per pass until the scene-load flag is set.
            yield return true;
        }

        LoadingManager.Instance.SceneChangeLoadingDraw();

        // 抽インスタンスインスタンス化
        mStadium = ResourceManager.Instance.LoadDraftStadium().GetComponent<DraftStadium>();

        // 使用画像のロード
        if (mIsOpening)
        {
            // オープニング

            // 球場ロード
            yield return StartCoroutine(mStadium.Initial(mStadiumSpawn, isUseOriginScreen: false, textureId: Scroll.TEXTURE_ID.MELTANIA, originTeamId: Singleton<GameStateManager>.Instance.User.Value.original_team_id, isChampionsWin: false));
            // The opening and ending branches differ only in the stadium texture id and in which
            // texture file names are loaded.
            yield return StartCoroutine(LoadingPlayerTextureForOP());
        }
        else
        {
            // エンディング

            // 球場ロード
            yield return StartCoroutine(mStadium.Initial(mStadiumSpawn, isUseOriginScreen: false, textureId: Scroll.TEXTURE_ID.CLUTCH_TIME, originTeamId: Singleton<GameStateManager>.Instance.User.Value.original_team_id, isChampionsWin: false));
            yield return StartCoroutine(LoadingPlayerTextureForED());
        }

        // 切り替え
        ChangeScreenTexture();

        // 流れる速度を遅くする
        mStadium.ChangeScrollMoveSpeed(0.1f);

        // Runs after the first texture set is applied and the scroll speed is lowered, so the
        // stadium is ready before the loading object goes.
        LoadingManager.Instance.DestroyForceObj();

        // 使用シーンのスタート
        StartScene();
    }

    /// <summary>
    /// 最初のシーン開始
    /// </summary>
    private void StartScene()
    {
        // ChangeState also sets mStep to 0, so Update starts at the fade-in step.
        if (mIsOpening)
        {
            // オープニング
            ChangeState(STATE_OPENING);
        }
        else
        {
            // エンディング
            ChangeState(STATE_ENDING);
        }
    }

    /// <summary>
    /// mCurrentState starts at 0, which is STATE_NONE, so Update does nothing until StartScene runs
    /// at the end of Initial.
    /// </summary>
    private void Update()
    {
        // 1フレームの経過時間
        float deltaTime = Time.deltaTime;

        // 状態遷移 
        switch (mCurrentState)
        {
            case STATE_NONE:
                break;

            case STATE_OPENING:

                // 球場に移動
                if (mStep == 0)
                {
                    // Step 0 lasts a single frame: it starts the fade, resets the camera and moves
                    // on to step 1. The tutorial starts in the fade callback only when
                    // IsFinishTutorial is false.
                    Singleton<FadeManager>.Instance.FadeIn(1, () =>
                    {
                        // すでにチュートリアルを完了していたらスキップ
                        if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false)
                        {
                            Singleton<TutorialManager>.Instance.Initial(Tutorial.STATE.OPENING);
                            Singleton<TutorialManager>.Instance.ShowOpeningTutorial();
                        }
                    });

                    // カメラ位置のリセット
                    mStadiumCamera.transform.localPosition = mCameraInitPosition;

                    // 次のフェーズに
                    mStep = 1;
                }
                else if (mStep == 1)
                {
                    // カメラ更新
                    mStadiumCamera.transform.LookAt(mScreenPosition.transform.position);
                    // Turns by 2 × deltaTime × mCameraDirection degrees about the Y axis.
                    // mCameraDirection switches between -2 and 2, so that is 4 degrees per second,
                    // and each 4-second sweep turns about 16 degrees.
                    mStadiumCameraParent.transform.Rotate(Vector3.up, 2f * deltaTime * mCameraDirection);
                }

                // The timer runs during both steps. At the limit it is reset to zero rather than
                // reduced, so any overshoot is dropped.
                mTime += deltaTime;

                // 方向転換
                if (mTime >= mChangeCameraDirectionTime)
                {
                    // 角度変更
                    mCameraDirection *= -1;
                    mTime = 0f;
                }

                // 一定時間経過したら切り替え
                mChangeScreenTime += deltaTime;
                // Resetting to zero rather than subtracting three seconds means each interval runs
                // slightly longer than three seconds.
                if (mChangeScreenTime > CHANGE_SCREEN_RATE_SECONDS)
                {
                    ChangeScreenTexture();
                    mChangeScreenTime = 0f;
                }

                break;

            // 研修エンディング
            case STATE_ENDING:

                // 球場に移動
                if (mStep == 0)
                {
                    // Same sequence as the opening case, except that it initializes and shows the
                    // ENDING tutorial.
                    Singleton<FadeManager>.Instance.FadeIn(1, () =>
                    {
                        // すでにチュートリアルを完了していたらスキップ
                        if (Singleton<GameStateManager>.Instance.IsFinishTutorial == false)
                        {
                            Singleton<TutorialManager>.Instance.Initial(Tutorial.STATE.ENDING);
                            Singleton<TutorialManager>.Instance.ShowEndingTutorial();
                        }
                    });

                    // カメラ位置のリセット
                    mStadiumCamera.transform.localPosition = mCameraInitPosition;

                    // 次のフェーズに
                    mStep = 1;
                }
                else if (mStep == 1)
                {
                    // カメラ更新
                    mStadiumCamera.transform.LookAt(mScreenPosition.transform.position);
                    mStadiumCameraParent.transform.Rotate(Vector3.up, 2f * deltaTime * mCameraDirection);
                }

                mTime += deltaTime;

                // 方向転換
                if (mTime >= mChangeCameraDirectionTime)
                {
                    // 角度変更
                    mCameraDirection *= -1;
                    mTime = 0f;
                }

                // 一定時間経過したら切り替え
                mChangeScreenTime += deltaTime;
                if (mChangeScreenTime > CHANGE_SCREEN_RATE_SECONDS)
                {
                    ChangeScreenTexture();
                    mChangeScreenTime = 0f;
                }

                break;

        }
    }

    /// <summary>
    /// 球場のスクリーンの画像を切り替える
    /// </summary>
    private void ChangeScreenTexture()
    {
        // スクリーンに表示する画像の入れ替え
        for (int i = 0; i < TEXTURE_MAX_COUNT; i++)
        {
            // For example, on the second call mChangeScreenCount is 1, so slots 0 to 3 receive
            // textures 1, 2, 3 and 0. Each call shifts the textures by one slot. mTextureList must
            // hold at least TEXTURE_MAX_COUNT entries.
            int index = (i + mChangeScreenCount) % TEXTURE_MAX_COUNT;
            mStadium.SetScreenTextureByIndex(i, mTextureList[index]);
        }
        // The counter only grows; the modulo above keeps each index in range.
        mChangeScreenCount++;
    }

    /// <summary>
    /// オープニングに使う画像を読み込む
    /// </summary>
    private IEnumerator LoadingPlayerTextureForOP()
    {
        string path = "2DAssets/Tutorial";
        mBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
        yield return StartCoroutine(mBundleLoader.Load(path, (bundle) =>
        {
            try
            {
                for (int i = 0; i < TEXTURE_MAX_COUNT; i++)
                {

                    // Names are 1-based with two digits, player_01.png to player_04.png. A missing
                    // texture is logged and skipped, which leaves the list shorter.
                    Texture2D texture = bundle.Load(string.Format("player_{0:D2}.png", i + 1)) as Texture2D;
                    if (texture != null)
                    {
                        mTextureList.Add(texture);
                    }
                    else
                    {
                        Debug.LogWarning("Texture is Null!!! : " + string.Format("player_{0:D2}.png", i + 1));
                    }
                }

                // Unloading the bundle with false keeps the textures that are already held in
                // mTextureList.
                Resources.UnloadUnusedAssets();
                bundle.Unload(false);

            }
            catch (Exception e)
            {
                // Any exception in the callback is logged as a warning and not rethrown, so
                // Initial still continues to the next step.
                Debug.LogWarning(e);
            }

        }));
    }


    /// <summary>
    /// 研修後のデモプレーに使う画像を読み込む
    /// </summary>
    private IEnumerator LoadingPlayerTextureForED()
    {
        string path = "2DAssets/Tutorial";
        mBundleLoader = gameObject.AddComponent<AssetBundleLoader>();
        yield return StartCoroutine(mBundleLoader.Load(path, (bundle) =>
        {
            try
            {
                for (int i = 0; i < TEXTURE_MAX_COUNT; i++)
                {

                    // Same as the opening loader, but with the l_player_ file prefix.
                    Texture2D texture = bundle.Load(string.Format("l_player_{0:D2}.png", i + 1)) as Texture2D;
                    if (texture != null)
                    {
                        mTextureList.Add(texture);
                    }
                    else
                    {
                        Debug.LogWarning("Texture is Null!!! : " + string.Format("l_player_{0:D2}.png", i + 1));
                    }
                }

                Resources.UnloadUnusedAssets();
                bundle.Unload(false);

            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }

        }));
    }

    /// <summary>
    /// On Destroy
    /// </summary>
    private void OnDestroy()
    {
        // 抽の中身があったら
        if (mTextureList == null)
            return;

        // Sets every entry to null, then empties the list and drops it, releasing this object's
        // references to the textures.
        for (int i = 0; i < mTextureList.Count; i++)
        {
            if (mTextureList[i] != null)
            {
                mTextureList[i] = null;
            }
        }
        mTextureList.Clear();
        mTextureList = null;
    }

    #endregion

    #region Private Function
    /// <summary>
    /// Change status
    /// </summary>
    /// <param name="state"></param>
    private void ChangeState(int state)
    {
        // Set each status values
        mCurrentState = state;
        // Each state change restarts the step at 0, so the fade-in runs again, and restarts the
        // direction timer. mCameraDirection and mChangeScreenTime keep their values.
        mStep = 0;
        mTime = 0f;
    }

    #endregion

}
