/*
 * Runs the training scene. Start waits for scene loading, creates the Personal state and the
 * player detail controller, picks the first view, hides every view and asks GameStateManager to
 * start the game, whose callback starts Initialize. Initialize shows the chosen view, sets up a
 * player and the mini game while the tutorial is unfinished, registers the back and popup handlers
 * and loads the training gym, then waits for the view (and the mini game) before fading in and
 * clearing the static start request. Setting ActiveViewType switches views through ChangeView;
 * other methods tween the camera, route the menu back button and check points and player level
 * before training.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Network;
using DataBase;
using ItemData = Network.ItemData;

namespace Training
{
    public class TrainingScene : MonoBehaviour 
	{
        /// <summary>
        /// Targets used by ResetCameraPosition and ResetCameraRotation.
        /// </summary>
        private static readonly Vector3 MAIN_CAMERA_POSITION = new Vector3(6f, 0.6f, 2.43f);
        private static readonly Quaternion MAIN_CAMERA_ROTATION = Quaternion.Euler(0f, -65f, 0f);

        /// <summary>
        /// Indexed by the integer value of ViewType, so element order must match the enum.
        /// </summary>
        [Header("--- 切り替える2D View")]
        [SerializeField]
        private GameObject[] m_goViews;

        private AbstractView m_activeView;
        public AbstractView ActiveView { get { return m_activeView; } }

        [SerializeField]
        private ViewType m_activeViewType = ViewType.PersonalTrainingSelect;


        /// <summary>
        /// Static so a request made through SetInitialTrainingMethod before the scene loads is
        /// still there in Start; Initialize resets both once the scene is ready.
        /// </summary>
        private static ViewType InitialViewType { get; set; }
        private static Method InitialMethod { get; set; }
        public static void SetInitialTrainingMethod(Method method){
            InitialViewType = ViewType.PlayerSelect;
            InitialMethod = method;
        }
        public ViewType ActiveViewType
        {
            get { return m_activeViewType; }
            // Every set re-runs ChangeView, even with an unchanged value; view hooks still fire
            // only for objects whose active state actually flips.
            set
            {
                m_activeViewType = value;
                m_activeView = ChangeView();
            }
        }
                
        //********** UI **********
        [SerializeField, Header("--- UI")]
        private UIPanel m_guiPanel;
        public UIPanel GuiPanel { get { return m_guiPanel; } }

        [SerializeField, Tooltip("背景オブジェクトを指定します。")]
        private Background m_background;
        public Background Background { get { return m_background; } }

        //********** Popup **********
        [Header("--- ポップアップ")]
        [SerializeField]
        private Popups.SelectItemToUse.Popup m_selectItemPopup;
        
        [SerializeField]
        private Popups.PlayerLevelUpPopup m_playerLevelUpPopup;
        public Popups.PlayerLevelUpPopup PlayerLevelUpPopup { get { return m_playerLevelUpPopup;  } }
        
        [SerializeField]
        private Popups.TeamLevelUpPopup m_teamLevelUpPopup;
        public Popups.TeamLevelUpPopup TeamLevelUpPopup { get { return m_teamLevelUpPopup; } }

        [SerializeField]
        private SearchPopupGroup m_searchPopup;

        [SerializeField]
        private PlayerDetailController m_playerDetailController;
        public PlayerDetailController PlayerDetailController { get { return m_playerDetailController; } }


        //********** Variables **********
        [Header("--- 個人練習のパラメータ")]
        [SerializeField]
        private Personal m_personal;
        public Personal Personal { get { return m_personal; } }


        //********** Miniゲーム(TrainingGym) **********
        [Header("--- TrainingGymのパラメータ")]
        [SerializeField]
        private GameObject m_trainingGymSpawn;

        [SerializeField]
        private Camera m_TrainingCamera;

        [SerializeField]
        private Camera m_MiniGameCamera;

        private TrainingGym m_trainingGym;

        
        
        
        
        //***** アルゴリズム *****

        //******************** Scene 一連の流れ ********************
        private IEnumerator Start()
        {
            // Fades out at once, then polls each frame until the scene load finishes.
            Singleton<FadeManager>.Instance.FadeOut(0.0f, null, false, true);
            while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad) {
                yield return 0;
            }
            LoadingManager.Instance.SceneChangeLoadingDraw();

            m_personal = new Personal(this);
            m_playerDetailController = new PlayerDetailController(GuiPanel);

            // While the tutorial is unfinished the scene always opens the mini game with special
            // training, whatever was requested; otherwise an unset request or AllTraining falls
            // back to the personal training select view.
            if (!Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                InitialViewType = ViewType.MiniGame;
                InitialMethod = Method.SpecialTraining;
            } else if (InitialViewType == default(ViewType) || InitialViewType == ViewType.AllTraining || InitialViewType == ViewType.PersonalTrainingSelect) {
                InitialViewType = ViewType.PersonalTrainingSelect;
            }

            Personal.SetMethod(InitialMethod);

            Debug.Log("<color=gray>最初に表示する画面は " + InitialViewType + "</color>");




            // Every view starts inactive so ChangeView sees the chosen one switch on and calls its
            // Initialize.
            foreach (GameObject View in m_goViews)
            {
                View.SetActive(false);
            }

            // Initialize runs only from StartGame's completion callback.
            Singleton<GameStateManager>.Instance.StartGame(() => { StartCoroutine(Initialize()); }, false, false);
            Background.IsWhiteShadowVisible = true;
        }
        
        private void OnDestroy() 
        {
            TeamUtility.DataClear();
        }

        public string GetTrainingTitle()
        {
            return GetTrainingTitle(Personal.ActiveMethod);
        }

        /// <summary>
        /// Special and normal training have their own text keys; any other method uses the training
        /// scene's key.
        /// </summary>
        public static string GetTrainingTitle(Method method)
        {
            string trainingName = GameScene.Training.GetTextResourceKey();
            switch (method)
            {
                case Method.SpecialTraining: trainingName = "COMMON_TRAINING_MINIGAME"; break;
                case Method.NormalTraining: trainingName = "COMMON_TRAINING_AUTO"; break;
            }
            
            return TextResources.Change(trainingName);
        }

        private IEnumerator Initialize()
		{
            // 初期化処理開始
            ActiveViewType = InitialViewType;


            // In the tutorial the selected player is the first of rarity 4, or else the first user
            // player, so the player list must not be empty.
            if (!Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                LoadingManager.Instance.SceneChangeLoadingDraw(true);

                Personal.CreateMultipleInfos();

                List<UserPlayerData> allUserPlayer = Singleton<GameStateManager>.Instance.UserPlayers.Value;
                UserPlayerData trainingPlayer = null;
                var rarity4 = allUserPlayer.ExtractPlayers(n => Rarities.Get(n.rarity_id).rarity == 4).ToArray();
                if (rarity4 != null && 0 < rarity4.Length) {
                    trainingPlayer = rarity4[0];
                } else {
                    trainingPlayer = allUserPlayer[0];
                }
                Personal.SelectedPlayer = trainingPlayer;
            }

            // From here on the menu back button goes through OnGrandMenuBack.
            Singleton<GrandMenuManager>.Instance.BackCallback = OnGrandMenuBack;

            DebugManager.GetInstance();
            
            // These handlers pass popup results back to the callbacks stored by ShowSearchPopup
            // and to the item-use request.
            m_searchPopup.OnClose += OnCloseSearchPopup;
            m_selectItemPopup.OnClose += OnCloseSelectItemPopup;

            Personal.StatusAnalyzer.Analyze(Singleton<GameStateManager>.Instance.UserPlayers.Value);


            // Loads training gym 1 and waits for its Initial coroutine to place it at the spawn
            // object before any view work continues.
            m_trainingGym = ResourceManager.Instance.LoadTrainingGym(1).GetComponent<TrainingGym>();
            yield return StartCoroutine(m_trainingGym.Initial(m_trainingGymSpawn));

            // The chosen view is already active from the ActiveViewType set above, so its hooks
            // don't fire again here; the title, menu icons and cameras are refreshed.
            m_activeView = ChangeView();

            // Polls each frame until the active view reports it has initialized.
            while (!m_activeView.HasInitialized) {
                yield return 0;
            }


            //初期シーンに応じてリソースをロード、シーンに表示する。
            if (!Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                //ミニゲーム開始
                LoadMiniGame();

                // In the tutorial the loading screen stays until the mini game reports it has
                // loaded, and no fade-in is started here.
                MiniGameView miniGame = GetViewObject(ViewType.MiniGame).GetComponent<MiniGameView>();
                while (!miniGame.HasLoaded) {
                    yield return 0;
                }
            } else {
                //ロードが終わったらフェードインを始める
                Singleton<FadeManager>.Instance.FadeIn(1f, null, false, true);
            }

            LoadingManager.Instance.LoadingDraw(false);
            LoadingManager.Instance.DestroyObj();

            // Clears the static request so a later visit opens personal training select unless a
            // new request is set.
            InitialViewType = ViewType.PersonalTrainingSelect;
            InitialMethod = Method.None;
        }

        /// <summary>
        /// Back closes one open item per press in a fixed order: player detail, item popup, search
        /// popup, team level-up, player level-up. With none open, it switches to the active view's
        /// PreviousView, and Unknown (the base default) leaves for the top scene.
        /// </summary>
        private void OnGrandMenuBack()
        {
            if (PlayerDetailController.IsOpened) {
                PlayerDetailController.Close();
                return;
            }

            if (m_selectItemPopup.IsOpened) {
                m_selectItemPopup.Close();
                return;
            }

            if (IsShowingSearchPopup) {
                m_searchPopup.Close();
                return;
            }

            if (IsShowingTeamLevelUpPopup) {
                m_teamLevelUpPopup.Close();
                return;
            }

            if (IsShowingPlayerLevelUpPopup) {
                m_playerLevelUpPopup.Close();
                return;
            }

            AbstractView prev = GetViewObject(ActiveViewType).GetComponent<AbstractView>();
            if (prev != null) {
                ViewType prevView = prev.PreviousView;
                if (prevView != ViewType.Unknown) {
                    ActiveViewType = prevView;
                    return;
                }
            }

            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, true);
        }

        /// <summary>
        /// Walks every view; only the entry whose index equals ActiveViewType stays active.
        /// Switching from 2 to 3 turns object 2 off and calls its Uninitialize, turns object 3 on,
        /// calls its Initialize and takes the title from it. Returns the view left active, or the
        /// old m_activeView when that object has no AbstractView.
        /// </summary>
        private AbstractView ChangeView()
        {
            AbstractView prevView = m_activeView;

            for (int i = 0; i < m_goViews.Length; ++i)
            {
                bool view_active = (i == (int)ActiveViewType);

                GameObject obj = m_goViews[i];
                bool prev_active = obj.activeSelf;

                obj.SetActive(view_active);
                
                AbstractView view = obj.GetComponent<AbstractView>();
                if (view != null) {
                    if (prev_active != view_active) {
                        if (view_active) {
                            view.Initialize();
                        } else {
                            view.Uninitialize();
                        }
                    }
                    if (view_active) {
                        prevView = view;

                        Singleton<GrandMenuManager>.Instance.TopTitleText = prevView.Title;
                    }
                }
            }

            // ミニゲームの場合はトレーニング中のキャラクタアイコンを出さない
            Singleton<GrandMenuManager>.Instance.SetAllActive(ActiveViewType != ViewType.MiniGame);

            ChangeCamera();

            return prevView;
        }

        /// <summary>
        /// Uses the same enum-to-index mapping as ChangeView.
        /// </summary>
        public GameObject GetViewObject(ViewType viewType)
        {
            return m_goViews[(int)viewType];
        }

        public void ChangeCamera()
        {
             SetActiveTrainingCamera(ActiveViewType != ViewType.MiniGame);
        }

        public Camera GetMiniGameCamera()
        {
            return m_MiniGameCamera;
        }

        public GameObject GetTrainingGymSpawn()
        {
            return m_trainingGymSpawn;
        }


        /// <summary>
        /// Exactly one of the two cameras is active: the training camera for every view except
        /// MiniGame.
        /// </summary>
        private void SetActiveTrainingCamera(bool isForMenu)
        {
            m_TrainingCamera.gameObject.SetActive(isForMenu);
            m_MiniGameCamera.gameObject.SetActive(isForMenu == false);


        }



        //------------------------------------------ MiniGameシーンのキャッシュ制御パート ------------------------------------------
        // ミニゲームシーンを削除
        public void DestroyMiniGameScene()
        {
            // Does nothing while the AutoTraining view is active; otherwise calls Destroy on the
            // MiniGameView at index 5 of m_goViews.
            if (ActiveViewType == ViewType.AutoTraining) {
                return;
            }
            m_goViews[5].GetComponent<MiniGameView>().Destroy();
        }

        public TrainingGym GetTrainingGym()
        {
            return m_trainingGym;
        }



        //------------------------------------------ オートローテーションのパート ------------------------------------------
        public void SetAutorotation(bool enable)
        {
            // Any exception from reaching the camera or its tween is logged as a warning instead
            // of propagating.
            try
            {
                TweenRotation twrot = m_TrainingCamera.GetComponent<TweenRotation>();
                if (twrot != null)
                {
                    twrot.enabled = enable;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("" + e);
            }
        }

        private GameObject GetCameraObject()
        {
            GameObject cameraObject = null;
            // Returns null when reading the camera's GameObject throws, which lets the move and
            // rotate methods return without doing anything.
            try
            {
                cameraObject = m_TrainingCamera.gameObject;
            }
            catch
            {
                cameraObject = null;
            }
            return cameraObject;
        }

        public void MoveToCamera(Vector3 afterPosition, Action onFinish = null)
        {
            GameObject cameraObject = GetCameraObject();
            if (cameraObject == null) { return; }

            // Each call adds a new half-second ease-in TweenPosition from the current local
            // position; it removes itself after running onFinish, and a call made while one is
            // running adds a second tween to the same object.
            TweenPosition twpos = cameraObject.AddComponent<TweenPosition>();
            twpos.style = UITweener.Style.Once;
            twpos.method = UITweener.Method.EaseIn;
            twpos.duration = 0.5f;
            twpos.delay = 0f;

            twpos.from = cameraObject.transform.localPosition;
            twpos.to = afterPosition;
            twpos.AddOnFinished(() =>
            {
                if (onFinish != null) {
                    onFinish();
                }
                Destroy(twpos);
            });
        }

        public void RotateToCamera(Vector3 afterRotation, Action onFinish = null)
        {
            GameObject cameraObject = GetCameraObject();
            if (cameraObject == null) { return; }
            TweenRotation twrot = cameraObject.AddComponent<TweenRotation>();
            twrot.style = UITweener.Style.Once;
            twrot.method = UITweener.Method.EaseIn;
            twrot.duration = 0.5f;
            twrot.delay = 0f;

            // Starts from the current local Euler angles, so the tween moves between numeric angle
            // values.
            twrot.from = cameraObject.transform.localEulerAngles;
            twrot.to = afterRotation;
            twrot.AddOnFinished(()=>
            {
                if (onFinish != null) {
                    onFinish();
                }
                Destroy(twrot);
            });
        }

        public void ResetCameraPosition(Action onFinish = null)
        {
            MoveToCamera(MAIN_CAMERA_POSITION, onFinish);
        }

        public void ResetCameraRotation(Action onFinish = null)
        {
            // eulerAngles of the stored rotation yields (0, 295, 0) rather than (0, -65, 0).
            RotateToCamera(MAIN_CAMERA_ROTATION.eulerAngles, onFinish);
        }



        //**********  Viewのコールバック  **********
        public void OnPressPersonalTraining()
        {
            ActiveViewType = ViewType.PersonalTrainingSelect;
        }

        // ミニゲームの読み込み	
        public void LoadMiniGame()
        {
            Debug.Log("<color=gray>ミニゲームシーン読み込み</color>");
            // Activates the mini game object directly and starts its Initial coroutine with this
            // scene; ActiveViewType is unchanged, so ChangeView and the view hooks don't run here.
            MiniGameView minigameView = GetViewObject(ViewType.MiniGame).GetComponent<MiniGameView>();
            minigameView.gameObject.SetActive(true);

            StartCoroutine(minigameView.Initial(this));
        }

        public void ShowMiniGameResult(int score, bool interrupted)
        {
            // The score and interruption flag are stored on Personal before switching to the
            // result view, with the back button pointed at this scene's handler again.
            Personal.MiniGame.Score = score;
            Personal.MiniGame.IsInterrupted = interrupted;
            Singleton<GrandMenuManager>.Instance.BackCallback = null;
            Singleton<GrandMenuManager>.Instance.BackCallback = OnGrandMenuBack;
            ActiveViewType = ViewType.Result;
        }


        /// <summary>
        /// チームのトレーニングポイントが足りているか調べる。
        /// </summary>
        /// <returns>足りていれば <c>true</c></returns>
        public bool CheckTrainingPoint()
        {
            // Returns false when points are short. With items that raise training points, it opens
            // the select popup with them in ascending order; with none, a two-button dialog whose
            // right button goes to the shop. Using an item then goes through
            // OnCloseSelectItemPopup.
            if (Personal.IsTrainingPointLack()) {
                // 不足している場合、アイテムを利用できるかを調べて、ダイアログを表示する

                var items = Singleton<GameStateManager>.Instance.UserItemStacks.Value;
                ItemData[] sorted = items.ExtractByEffectId(ItemEffectId.IncreaseTrainingPoint).SortByDefault(SortOrder.Ascending);
                if (0 < sorted.Length) {
                    // ダイアログ わざわざトレーニングポイント獲得アイテム使う？
                    m_selectItemPopup.SetupItems(sorted);
                    m_selectItemPopup.Open();
                    m_selectItemPopup.MessageText = TextResources.Change("TRAINING_COST_LACK_MESSAGE_USE_ITEM");
                } else {
                    // ショップを案内する
                    SimpleDialogManager dialog = SimpleDialogManager.Instance;
                    string message = null;
                    message = TextResources.Change("TRAINING_COST_LACK_MESSAGE_GO_SHOP");
                    dialog.PopUp(DialogParam.BUTTON_NUM.TWO, message,
                        _rightCallback: () =>
                        {
                            dialog.Exit();
                            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Shop, false); 
                        },
                        _leftCallback: () => { dialog.Exit(); });
                }
                return false;
            }

            return true;
        }

        public bool CheckPlayerLevel()
        {
            // Needs a selected player; when that player can't train, a one-button dialog is shown
            // and false is returned.
            if (Personal.SelectedPlayer.CanTraining() == false) {
                // すでにレベルが最大に達しているというダイアログ
                SimpleDialogManager dialog = SimpleDialogManager.Instance;
                string message = TextResources.Change("TRAINING_MESSAGE_ERROR_PLAYERS_LEVEL_MAX");
                dialog.PopUp(DialogParam.BUTTON_NUM.ONE, message,
                    _rightCallback: () =>
                    {
                        dialog.Exit();
                    },
                    _leftCallback: null);
                
                return false;
            }

            return true;
        }


        /// <summary>
        /// Callback for the current search, called once on close and then cleared; opening again
        /// before a close replaces it.
        /// </summary>
        private Popups.OnCloseHandler m_searchPopupClosed;
        public void ShowSearchPopup(Popups.OnCloseHandler onCloseCallback)
        {
            m_searchPopupClosed = onCloseCallback;
            m_searchPopup.OpenWithPlayers(Singleton<GameStateManager>.Instance.UserPlayers.Value);
        }

        private void OnCloseSearchPopup(bool isPositive)
        {
            if (m_searchPopupClosed != null) {
                m_searchPopupClosed(isPositive);
            }
            m_searchPopupClosed = null;
        }

        public bool IsShowingSearchPopup
        {
            // Open state comes from the popup object's active flag, while the other popups report
            // IsOpened.
            get { return m_searchPopup.gameObject.activeSelf; }
        }


        public void ShowPlayerLevelUpPopup(UserPlayerData before, UserPlayerData after, bool playJingle)
        {
            m_playerLevelUpPopup.Open(before, after, playJingle);
        }

        public bool IsShowingPlayerLevelUpPopup
        {
            get { return m_playerLevelUpPopup.IsOpened; }
        }

        public void ShowTeamLevelUpPopup(UserData before, UserData after, bool playJingle)
        {
            m_teamLevelUpPopup.Open(before, after, playJingle);
        }

        public bool IsShowingTeamLevelUpPopup
        {
            get { return m_teamLevelUpPopup.IsOpened; }
        }


        private void OnCloseSelectItemPopup(bool useItem)
        {
            // Only a positive close with an item selected starts the item-use request through
            // Personal; a cancel does nothing.
            if (useItem) {
                ItemData selected = m_selectItemPopup.SelectedItem;
                if (selected == null) {
                    Debug.LogWarning("<color=yellow>アイテムが選択されていないよ！？</color>");
                    return;
                }
                Personal.CommunicateToUseItem(selected);
            }
        }

    }
}
