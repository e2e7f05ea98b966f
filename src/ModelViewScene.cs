/*
 * Views player 3D models. It lists distinct players and builds the current one with a chosen
 * uniform team and a home or road kit. The user can rotate the model by dragging, zoom with a
 * two-finger pinch, freeze an animation frame and save screenshots. Every model change goes
 * through RefreshModel, which destroys the old model, waits for model data, generates the new
 * model and rewrites the labels; isRefreshing blocks further change requests until it ends.
 * Capture draws through a capture camera raised above the main one and writes PNG files into a
 * per-player folder beside the data folder. AllCapture repeats this for every player.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using RENLEZA;
using UnityEngine;

public class ModelViewScene : MonoBehaviour
{
    #region Constants

    private const string TEXTURES_PATH = "3DAssets/Court/bg_{0:00}";
    private const string TEXTURE_COURT_NAME = "court_{0:000}.png";
    private const string TEXTURE_LOGO_NAME = "logo_256_{0:000}";
    //Capture
    private const string CaptureDirectory = "Capture/";
    private const string CaptureFormat = "{0}.png";

    #endregion

    #region Fields

    // 初期化実行済みか
    private bool m_isInitialized;
    // プレイヤーモデル
    private GameObject m_viewModel;
    // プレイヤーデータ配列
    private DataBase.PlayerData[] m_players;
    // プレイヤーインデックス
    private int m_idx;
    // モデルの裏面を表示するかどうか
    private bool revealBackfaces;

    /// <summary>
    /// Finger spacing from the previous pinch frame. A value of 0 means there was no earlier frame,
    /// so the first two-finger frame only records the spacing.
    /// </summary>
    private float m_fTouchesDistance;       // 2点中心との距離
    private bool m_isTouches;

    [Header("プレイヤー名ラベル")][SerializeField] private UILabel m_labelName;
    [SerializeField] private UILabel enNameLabel;
    [SerializeField] private UILabel playerIdLabel;
    [SerializeField] private UILabel uniformNumberLabel;
    [Header("ホーム及びロード表記ラベル")][SerializeField] private UILabel m_labelHome;
    [Header("チームロゴテクスチャ")][SerializeField] private UISprite teamLogo;

    [Header("UIRoot")][SerializeField] private UIRoot m_uiRoot;
    [Header("法線チェックに使うシェーダー")][SerializeField] private Shader shader;
    [SerializeField] private GameObject playerPosition;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private Camera[] captureCameras;
    [SerializeField] private Camera captureCamera;
    [SerializeField] private UISprite button;
    [SerializeField] private GameObject sampleModel;

    [SerializeField] private CTPopupList typePopup;
    [SerializeField] private CTPopupList clipPopup;
    [SerializeField] private CTPopupList cameraPopup;

    private Dictionary<string, List<string>> animations;
    private Dictionary<string, Camera> cameras;

    /// <summary>
    /// Normalized animation time used when a clip is played frozen; ChangeFrameInput sets it from a
    /// frame number divided by 60.
    /// </summary>
    private float CaptureTiming;    // キャプチャフレーム
    private bool isAllCapture;
    private bool isRefreshing;
    private bool isFrameSelect;
    private bool isOriginalTeam;    // 各オリジナルチームアニメーションチェック
    private bool isAllCamera;       // 全てのカメラ処理

    private Animator playerAnimator;
    /// <summary>
    /// Team number for the uniform and the logo, kept between 1 and 31 by the arrow buttons.
    /// </summary>
    private int m_uniIdx = 1;       // 現在のユニホーム番号
    private bool m_isHome = true;   // ホームか、ロードか
    private float m_fScaleSpeed = 0.5f; // カメラズーム倍率

    #endregion

    #region methods

    /// <summary>
    /// The main camera gets depth 0 and each capture camera gets -1, so only the main view is seen
    /// until Capture raises one.
    /// </summary>
    private void Awake()
    {
        Singleton<GameStateManager>.Instance.StartGame(InitModelViewScene);
        Singleton<GrandMenuManager>.Instance.BackCallback = CallBackMenuBack;
        DebugManager.GetInstance();
        sampleModel.SetActive(false);

        mainCamera.depth = 0.0f;
        foreach (var cam in captureCameras)
        {
            cam.depth = -1.0f;
        }

        button.gameObject.SetActive(false);
    }

    private void InitModelViewScene()
    {
        // Keeps one entry per same_player_id, namely the first one Distinct meets, and sorts by
        // that id so m_idx walks the players in id order.
        m_players = DataBase.Players.AllDataToArray
            .Distinct(new DistinctPlayerDataComparer())
            .OrderBy(n => n.same_player_id)
            .ToArray();

        //リロードしないとライトがおかしくなる
        StartCoroutine(RefreshModel());

        //チームロゴをセット
        ChangeTeamTexture();

        //UIRootからボタンスクリプト取得（追々）
        ButtonState[] buttons = m_uiRoot.GetComponentsInChildren<ButtonState>();

        //ボタンのコールバックを登録
        foreach (var v in buttons)
        {
            // Every ButtonState under the UI root reports to CallBackButtons, which tells them
            // apart by name.
            v.callback = CallBackButtons;
        }
        //初期化処理完了
        m_isInitialized = true;

        //背景タップ時に処理が飛ぶように設定
        UICamera.fallThrough = gameObject;
    }

    /// <summary>
    /// ロビーに戻る
    /// </summary>
    private void CallBackMenuBack()
    {
        Singleton<GameStateManager>.Instance.GotoPrevScene();
    }

    private void Update()
    {
        if (!m_isInitialized)
        {
            return;
        }
        CheckPinch();
    }

    /// <summary>
    /// ズーム処理
    /// </summary>
    private void CheckPinch()
    {
        if (Input.touchCount == 2)
        {
            m_isTouches = true;
            Touch[] touches = Input.touches;

            // 以前の座標を記憶
            var pre = m_fTouchesDistance;

            // 現在の座標位置を記憶
            m_fTouchesDistance = Vector2.Distance(touches[0].position, touches[1].position);

            if (pre > 0.0f)
            {
                // Spreading the fingers lowers the field of view, which zooms in. For example,
                // going from 300 to 320 pixels gives (300-320)*0.5 = -10 degrees; the result is
                // clamped to 0–100.
                var fzoom = mainCamera.fieldOfView + (pre - m_fTouchesDistance) * m_fScaleSpeed;
                mainCamera.fieldOfView = Mathf.Clamp(fzoom, 0, 100);
            }
        }
        else
        {
            m_isTouches = false;
            m_fTouchesDistance = 0;
        }
    }

    //モデルリロードに使用するボタンのコールバック内容を記述
    private void CallBackButtons(int _id, string _name)
    {
        // isRefreshing is cleared at the end of RefreshModel, so presses made during a reload are
        // dropped.
        if (isRefreshing)
        {
            return;
        }
        isRefreshing = true;

        switch (_name)
        {
            case "ToLeft":
                // The player index wraps: left from 0 goes to the last player, and right from the
                // last player goes to 0.
                m_idx--;
                if (m_idx < 0)
                {
                    m_idx = m_players.Length - 1;
                }
                break;

            case "ToRight":
                m_idx++;
                if (m_idx >= m_players.Length)
                {
                    m_idx = 0;
                }
                break;

            case "UniformLeft":
                // The uniform buttons step through a home and a road kit per team. From team 5
                // home, left gives team 4 road, then team 4 home. From team 5 road, right gives
                // team 6 home. Team 0 wraps to 31 and team 32 wraps to 1.
                if (m_isHome)
                {
                    //ホーム時に左に行くと主-1
                    m_uniIdx--;
                    if (m_uniIdx < 1)
                    {
                        m_uniIdx = 31;
                    }
                }
                m_isHome = !m_isHome;
                break;

            case "UniformRight":
                if (!m_isHome)
                {
                    //アウェイ時に右に行くと主+1
                    m_uniIdx++;
                    if (m_uniIdx > 31)
                    {
                        m_uniIdx = 1;
                    }
                }
                m_isHome = !m_isHome;
                break;

            default:
                // Unknown names clear the busy flag and return before any reload.
                isRefreshing = false;
                Debug.LogWarning(string.Format("コールバックに id:{0} name:{1} の処理が存在しません", _id, name));
                return;
        }

        //各オリジナルでの表示状態チェック
        if (isOriginalTeam == true)
        {
            // With the original-team toggle on, the player's own team overrides any uniform
            // choice.
            m_uniIdx = m_players[m_idx].original_team_id;
        }

        if (m_isHome)
        {
            m_labelHome.text = "Home";
        }
        else
        {
            m_labelHome.text = "Road";
        }

        // ローディング画像描画
        LoadingManager.Instance.ShortLoadingDraw(true);

        //リロード
        StartCoroutine(RefreshModel());
    }

    //モデルリロード
    private IEnumerator RefreshModel()
    {
        //取り込まれた子オブジェクトをバサバサ切って回る
        DestroyObject(m_viewModel);

        //データ取得
        yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(m_players[m_idx].player_id, m_uniIdx));

        //ユニフォーム背番号生成
        m_viewModel = CT_ModelManager.Generate(m_players[m_idx].player_id, m_uniIdx, m_players[m_idx].uniform_number, m_isHome);

        //座標をセットアップ
        m_viewModel.transform.parent = playerPosition.transform;
        // The model is parented to playerPosition, so rotation from dragging the holder carries
        // over between models.
        m_viewModel.transform.localRotation = Quaternion.identity;
        // Hides the generated shadow object under the model's first child.
        m_viewModel.transform.GetChild(0).FindChild("shadow(Clone)").gameObject.SetActive(false);

        playerAnimator = m_viewModel.GetComponentInChildren<Animator>();

        //モデルの裏面表示
        if (revealBackfaces)
        {
            // Applies the normal-check shader again to the freshly built model's materials.
            ChangeShader();
        }

        //チームロゴをセット
        ChangeTeamTexture();

        //ローディング画像削除
        LoadingManager.Instance.DestroyObj();

        //リフレッシュ終了
        isRefreshing = false;

        //プレイヤーネームをセットする
        playerIdLabel.text = string.Format("PlayerID : {0:0000}", m_players[m_idx].same_player_id);
        m_labelName.text = string.Format("{0} : {1}",
            MasterDataManager.RegionString,
            DataBase.PlayerNames.ChangeFromSamePlayerId(m_players[m_idx].same_player_id));

          // Uses an "en" region when the Region enum defines one; otherwise the second name label
          // falls back to zh_TW_en.
          if (Enum.IsDefined(typeof(DataBase.Region), "en"))
        {
            enNameLabel.text = string.Format("en : {0}",
                DataBase.PlayerNames.ChangeFromSamePlayerId(m_players[m_idx].same_player_id,(DataBase.Region)Enum.Parse(typeof(DataBase.Region), "en")));
        }else
        {
            enNameLabel.text = string.Format("{0} : {1}",
                DataBase.Region.zh_TW_en.ToString(),
                DataBase.PlayerNames.ChangeFromSamePlayerId(m_players[m_idx].same_player_id, DataBase.Region.zh_TW_en));
        }

        //背番号をセットする
        uniformNumberLabel.text = string.Format("背番号 : {0}", m_players[m_idx].uniform_number);
        // A negative uniform number is wrapped in NGUI red colour tags.
        if (m_players[m_idx].uniform_number < 0)
        {
            uniformNumberLabel.text = "[ff0000]" + uniformNumberLabel.text + "[-]";
        }
    }

    /// <summary>
    /// チームロゴ更新
    /// </summary>
    private void ChangeTeamTexture()
    {
        // For example, team 7 gives the sprite name logo_256_007.
        teamLogo.spriteName =string.Format(TEXTURE_LOGO_NAME, m_uniIdx);
    }

    /// <summary>
    /// プレイヤーの回転
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        //ピンチ操作中は回転をかけない
        if (m_isTouches)
        {
            return;
        }

        // A horizontal drag turns the holder about the vertical axis by delta.x degrees per event.
        playerPosition.transform.Rotate(Vector3.down, delta.x);
    }

    public void ChangeToggle(GameObject toggle)
    {
        isAllCamera = toggle.GetComponent<UIToggle>().value;
    }

    public void ChangeModelInput(GameObject _input)
    {
        if (isRefreshing)
        {
            return;
        }

        int playerNum;
        // A failed parse leaves 0. The lookup returns null when no player has that same_player_id,
        // and then nothing changes.
        int.TryParse(_input.GetComponent<UIInput>().value, out playerNum);

        var p = m_players.Select((n, index) => new { index, n.same_player_id })
            .Where(n => n.same_player_id == playerNum)
            .FirstOrDefault();

        if (p == null) return;
        isRefreshing = true;
        m_idx = p.index;

        // ローディング画像描画
        LoadingManager.Instance.ShortLoadingDraw(true);

        //リロード
        StartCoroutine(RefreshModel());
    }

    public void ScreenCapture()
    {
        StartCoroutine(CheckAllCamera());
    }

    public void AllPlayerCapture()
    {
        isAllCapture = true;

        if (m_viewModel)
        {
            // Keeps the current animation time so that every player is captured at the same point
            // in the clip.
            CaptureTiming = playerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }

        StartCoroutine(AllCapture());
    }

    IEnumerator AllCapture()
    {
        // Goes through every player in order: reload, freeze at CaptureTiming, capture. Afterwards
        // it returns to player 0 at normal speed and opens the capture folder.
        m_idx = 0;

        while (m_idx < m_players.Length)
        {
            if (isOriginalTeam == true)
            {
                m_uniIdx = m_players[m_idx].original_team_id;
            }

            yield return StartCoroutine(RefreshModel());
            playerAnimator.speed = 0;
            AnimtionPlay();
            yield return StartCoroutine(CheckAllCamera());

            m_idx++;
        }

        m_idx = 0;
        yield return StartCoroutine(RefreshModel());
        playerAnimator.speed = 1;

        isAllCapture = false;
        Process.Start(GetFullPath(CaptureDirectory));
    }

    IEnumerator CheckAllCamera()
    {
        // With the all-camera toggle on, each capture camera takes a shot in turn; otherwise only
        // the current captureCamera does.
        if (isAllCamera)
        {
            foreach (var cam in captureCameras)
            {
                captureCamera = cam;
                yield return StartCoroutine(Capture());
            }
        }
        else
        {
            yield return StartCoroutine(Capture());
        }
    }

    IEnumerator Capture()
    {
        // The folder name is the four-digit same_player_id, an underscore, and the player's name
        // in the current region, placed under Capture/ next to the data folder.
        var saveFolder = GetFullPath(CaptureDirectory + m_players[m_idx].same_player_id.ToString("0000") + "_" +
                                     DataBase.PlayerNames.ChangeFromSamePlayerId(m_players[m_idx].same_player_id, MasterDataManager.Region) + "/");

        // CreateDirectory leaves an existing folder as it is.
        if (!File.Exists(saveFolder))
            Directory.CreateDirectory(saveFolder);

        // Depth 100 draws this camera on top. Waiting for the end of the frame lets ReadPixels
        // copy the finished image, and the depth then goes back to -1.
        captureCamera.depth = 100.0f;
        yield return new WaitForEndOfFrame();
        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        var bytes = tex.EncodeToPNG();
        Destroy(tex);
        // One PNG per camera, named after the camera, inside the player's folder.
        File.WriteAllBytes(saveFolder + string.Format(CaptureFormat, captureCamera.name), bytes);

        captureCamera.depth = -1.0f;
    }

    public void ChangeAnimationToggle(GameObject toggle)
    {
        if (! playerAnimator)
        {
            return;
        }

        isFrameSelect = toggle.GetComponent<UIToggle>().value;

        // Frozen mode stops the animator and jumps to CaptureTiming.
        if (isFrameSelect)
        {
            playerAnimator.speed = 0;
            AnimtionPlay();
        }
        else
        {
            playerAnimator.speed = 1;
        }
    }

    public void OnOriginalTeamToggle(GameObject toggle)
    {
        isOriginalTeam = toggle.GetComponent<UIToggle>().value;

        if (isOriginalTeam == true)
        {
            m_uniIdx = m_players[m_idx].original_team_id;

            // ローディング画像描画
            LoadingManager.Instance.ShortLoadingDraw(true);

            StartCoroutine(RefreshModel());
        }
    }

    public void ChangeFrameInput(GameObject _input)
    {
        if (isFrameSelect)
        {
            float.TryParse(_input.GetComponent<UIInput>().value, out CaptureTiming);
            // The input is a frame number at 60 per unit, so 30 becomes 0.5, which is halfway
            // through the clip when passed as normalized time to Animator.Play.
            CaptureTiming /= 60;
            AnimtionPlay();
        }
    }

    public void ChangeTeamInput(GameObject _input)
    {
       // The typed team is ignored while original-team mode decides the uniform.
       if (isOriginalTeam) { return; }

       if (isRefreshing)
        {
            return;
        }
        isRefreshing = true;

        int.TryParse(_input.GetComponent<UIInput>().value, out m_uniIdx);
        // Unlike the arrow buttons, this range includes 0.
        m_uniIdx = Mathf.Clamp(m_uniIdx, 0, 31);

        // ローディング画像描画
        LoadingManager.Instance.ShortLoadingDraw(true);

        StartCoroutine(RefreshModel());
    }

    private void AnimtionPlay()
    {
        // Clip names without an underscore fall back to idle_01.
        if (clipPopup.value.Contains("_"))
        {
            playerAnimator.Play(clipPopup.value, 0, CaptureTiming);
        }
        else
        {
            playerAnimator.Play("idle_01", 0, CaptureTiming);
        }
    }

    public void ChangeShader()
    {
        var skinnedMesh = m_viewModel.GetComponentInChildren<SkinnedMeshRenderer>();
        foreach (var material in skinnedMesh.materials)
        {
            material.shader = shader;
        }
    }

    private string GetFullPath(string _path)
    {
        // Goes one folder up from Application.dataPath.
        return Application.dataPath + "/../" + _path;
    }

    #endregion
}

/// <summary>
/// 同じプレイヤーIDを削除するためのコンパレータ
/// </summary>
class DistinctPlayerDataComparer : IEqualityComparer<DataBase.PlayerData>
{
    /// <summary>
    /// Players count as equal when same_player_id matches, and the hash uses the same id, so
    /// Distinct keeps one entry per id.
    /// </summary>
    public bool Equals(DataBase.PlayerData x, DataBase.PlayerData y)
    {
        return x.same_player_id == y.same_player_id;
    }

    public int GetHashCode(DataBase.PlayerData obj)
    {
        return obj.same_player_id.GetHashCode();
    }
}
