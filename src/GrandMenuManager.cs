/*
 * Drives the shared top bar and bottom menu bar: title text, match and training point gauges,
 * level and exp gauge, point labels, bottom buttons, the team submenu and the shortcut menu. Start
 * waits until GameStateManager has user data, fills the bar, then wires every button to a handler
 * by its array index, which each handler casts to BottomMenuId, ShortcutMenuType or an index into
 * m_TeamMenuScenes, so array order must match those enums and that array. Handlers move between
 * scenes through GotoScene, and RefreshForSceneTransition then lights and locks the bottom button
 * that belongs to the current scene. Every click handler is guarded by m_OnButton, so a handler
 * reached while another one is still running returns without acting. Update refreshes point info
 * about once a second and refits the bottom buttons whenever the view width changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using System;
using System.Linq;
using RENLEZA;
using RENLEZA.GrandMenu;

[RequireComponent(typeof(UIRoot), typeof(UIRootScale), typeof(UIPanel))]
public class GrandMenuManager : Singleton<GrandMenuManager>
{
    /// <summary>
    /// Values from Top up to ShortcutMenu double as indices into m_GrandButtons; the GameScene
    /// attributes list which scenes count as belonging to each bottom button, and Non is both the
    /// "nothing selected" value and the upper bound of the scene search.
    /// </summary>
    public enum BottomMenuId
    {
        Unknown = -1,

        [Transition(GameScene.Top)]
        Top,

        [GameScene(GameScene.SpecialMatch)]
        [GameScene(GameScene.Quest)]
        Quest,

        [Transition(GameScene.PlayOff)]
        Championship,

        [GameScene(GameScene.FriendlyMatch)]
        [GameScene(GameScene.Training)]
        Training,

        [GameScene(GameScene.Transfer)]
        [GameScene(GameScene.Breakthrough)]
        [GameScene(GameScene.Team)]
        Team,

        [Transition(GameScene.Draft)]
        Draft,

        [Transition(GameScene.Shop)]
        Item,

        ShortcutMenu,

        Non,
    }

    /// <summary>
    /// Each value is the index of a shortcut button; a TransitionAttribute (or a subclass that adds
    /// setup for the target scene) gives the scene to open, and values without one are handled case
    /// by case in OnMenusButton.
    /// </summary>
    internal enum ShortcutMenuType
    {
        [Transition(GameScene.Quest)]
        Quest = 0,              // クエスト

        [Transition(GameScene.PlayOff)]
        Championship,           // 優勝劇場

        [TransitionUserMatchScene(RENLEZA.UserMatch.UserMatchType.FriendlyMatch)]
        FriendlyMatch,          // 練習試合

        [TransitionUserMatchScene(RENLEZA.UserMatch.UserMatchType.UnFriendlyMatch)]
        UnfriendlyMatch,        // 公式試合

        [Transition(GameScene.Draft)]
        Draft,                  // ドラフト選択画面

        [Transition(GameScene.DeliveryBox)]
        DeliveryBox,            // 受取ボックス

        [Transition(GameScene.Item)]
        ItemBox,                // アイテムボックス

        [Transition(GameScene.Shop)]
        Shop,                   // アイテム・コインの購入

        [Transition(GameScene.Team)]
        Team,                   // 所属チーム

        [TransitionTrainingScene(Training.Method.SpecialTraining)]
        SpecialTraining,        // 出動指示

        [TransitionTrainingScene(Training.Method.NormalTraining)]
        NormalTraining,         // 特別指示

        [Transition(GameScene.Breakthrough)]
        Breakthrough,           // 昇格降格

        [Transition(GameScene.Transfer)]
        Transfer,               // 課金ドラフト

        [Transition(GameScene.Friend)]
        Friend,                 // 友達

        Announcement,           // お知らせ

        [Transition(GameScene.Mission)]
        Mission,                // ミッション

        News,                   // 最新情報

        [Transition(GameScene.Owner)]
        Owner,                  // チームオーナー

        [Transition(GameScene.Option)]
        Options,                // 設定

        Sns,                    // SNS投稿

        Help,                   // 質問・相談

        [Transition(GameScene.Other)]
        Others,                 // その他

        [Transition(GameScene.Title)]
        GotoTitle,              // タイトルへ
    }

    public delegate void NextCallback();

    /** ゲージがMAXのときの幅 */
    const float MAX_GAUGE_WIDTH = 122;

    /// <summary>
    /// Set for the duration of a click handler and cleared at its end; every handler returns at
    /// once while it is set.
    /// </summary>
    [SerializeField]
    [Header("ボタンが押されているか")]
    bool m_OnButton = false;
    [SerializeField]
    [Header("現在の選択メニュー")]
    BottomMenuId m_CurrentBottomMenuId = BottomMenuId.Non;
    /// <summary>
    /// Holds the pressed bottom button only while OnGrandMenusButton runs
    /// RefreshForSceneTransition, and is Non the rest of the time.
    /// </summary>
    BottomMenuId m_pressedBottomMenuId = BottomMenuId.Non;
    /// <summary>
    /// Mirrors whether the team submenu is open; SetTeamMenuActive compares against it to skip
    /// repeat calls, and HideAllMenu clears it directly.
    /// </summary>
    bool m_TeamSubMenuActive = false;

    /// <summary>
    /// Seconds accumulated since the last point refresh; the starting value only shifts when the
    /// first refresh happens, since Update refreshes once it passes 1.
    /// </summary>
    [SerializeField]
    [Header("コスト表記更新頻度")]
    [Range(0, 1)]
    float m_UpdateTime = 0;

    /// <summary>
    /// Cached on first read of RootScale; RequireComponent keeps the component present on this
    /// object.
    /// </summary>
    UIRootScale m_rootScale;
    /// <summary>
    /// 自分自身に設定されている <see cref="UIRootScale"/> を外部に公開するプロパティ。
    /// 実体は <see cref="m_rootScale"/> が担う。
    /// </summary>
    public UIRootScale RootScale
    {
        get
        {
            if( m_rootScale == null )
            {
                m_rootScale = GetComponent<UIRootScale>();
            }

            return m_rootScale;
        }
    }

    /// <summary>
    /// Cached on first read of Panel, which FitToSize reads each frame for the view size.
    /// </summary>
    UIPanel m_panel;
    /// <summary>
    /// 自分自身に設定されている <see cref="UIPanel"/> を外部に公開するプロパティ。
    /// </summary>
    public UIPanel Panel
    {
        get
        {
            if( m_panel == null )
            {
                m_panel = GetComponent<UIPanel>();
            }

            return m_panel;
        }
    }

    public GameObject m_GrandMenu = null;
    [SerializeField]
    [Header("--------------箇所ごとのセット--------------")]
    GameObject m_TopSet = null;
    [SerializeField]
    GameObject m_ButtomSet = null;
    [SerializeField]
    [Header("--------------ポイント関連--------------")]
    UILabel m_TopTitle = null;
    [SerializeField]
    UILabel m_MatchCost = null;
    [SerializeField]
    UILabel m_TrainingCost = null;
    [SerializeField]
    UILabel m_MatchCostAt = null;
    [SerializeField]
    UILabel m_TrainingCostAt = null;
    [SerializeField]
    UILabel m_Level = null;
    [SerializeField]
    [Header("--- ゲージ ---")]
    UISprite m_MatchGauge = null;
    [SerializeField]
    UISprite m_TrainingGauge = null;
    [SerializeField]
    UISprite m_ExpGauge = null;
    [SerializeField]
    [Header("----タイトルロゴ---")]
    UISprite m_Logo = null;
    [Header("----各種ボタン---")]
    [SerializeField]
    GameObject m_BackButton = null;
    [SerializeField]
    GameObject[] m_GrandButtons = null;
    [SerializeField]
    GameObject m_NextButton = null;
    [SerializeField]
    UILabel m_NextLabel = null;
    [SerializeField]
    GameObject m_LongSpace = null;
    [SerializeField]
    GameObject m_ShortCutSpace = null;
    [Header("--------------チームメニュー--------------")]
    [SerializeField]
    GameObject m_TeamMenu = null;
    [SerializeField]
    GameObject[] m_TeamMenuButtons = null;

    /// <summary>
    /// Indexed by the team submenu button id, so m_TeamMenuButtons must be in the same order: 0
    /// Team, 1 Breakthrough, 2 Transfer.
    /// </summary>
    GameScene[] m_TeamMenuScenes = new GameScene[] { GameScene.Team, GameScene.Breakthrough, GameScene.Transfer };

    [Header("--------------ショートカットメニュー--------------")]
    [SerializeField]
    GameObject m_Menu = null;
    [SerializeField]
    GameObject[] m_ShortCutButtons = null;
    [SerializeField]
    [Header("--- 非タッチエリア ---")]
    GameObject m_DisabledArea = null;

    [SerializeField]
    ParameterIntLabel m_iapPointLabel;
    public int IapPoint { get; private set; }
    ParameterIntLabel IapPointLabel { get { return m_iapPointLabel; } }

    [SerializeField]
    ParameterIntLabel m_teamPointLabel;
    ParameterIntLabel TeamPointLabel { get { return m_teamPointLabel; } }


    [SerializeField]
    BoxCollider m_BoxCollider;

    /// <summary>
    /// Title saved when the team submenu opens, restored and then emptied when it closes.
    /// </summary>
    string m_backingTitleText = string.Empty;
    /// <summary>
    /// Last view width FitToSize laid out for; starting at 0 makes the first call do the layout.
    /// </summary>
    float m_previousPanelWidth = 0.0f;

    /// <summary>
    /// Called by OnBack when BackOneStep has nothing of its own to undo.
    /// </summary>
    System.Action m_backCallback = null;
    /// <summary>
    /// Setting this also hands the same action to GameStateManager as CallBackAndroidKey, so both
    /// take the same handler.
    /// </summary>
    public System.Action BackCallback{
        get{
            return m_backCallback;
        }
        set{
            m_backCallback = value;
            Singleton<GameStateManager>.Instance.CallBackAndroidKey = value;
        }
    }

    protected virtual void OnBack()
    {
        if (m_backCallback != null)
        {
            m_backCallback();
        }
    }
    /// <summary>
    /// Called only from OnClickNextButton and only while neither menu is open.
    /// </summary>
    public NextCallback nextCallback = null;
    protected virtual void OnNext()
    {
        if (nextCallback != null)
        {
            nextCallback();
        }
    }

    /// <summary>
    /// topの情報を返します
    /// </summary>
    /// <value>The top set.</value>
    public GameObject TopSet {
        get {
            return m_TopSet;
        }
    }

    /// <summary>
    /// buttonの情報を返します
    /// </summary>
    /// <value>The bottom set.</value>
    public GameObject BottomSet {
        get {
            return m_ButtomSet;
        }
    }
    /// <summary>
    /// ショートカットメニューが表示されているか
    /// </summary>
    public bool IsShortcutMenuActive
    {
        get
        {
            return m_Menu.activeSelf;
        }
    }

    /// <summary>
    /// Used by OnClickNextButton to ignore the next button while the shortcut menu or team submenu
    /// is showing.
    /// </summary>
    public bool IsAnyMenuActive
    {
        get
        {
            return m_Menu.activeSelf || m_TeamMenu.activeSelf;
        }
    }

    /// <summary>
    /// トップタイトルのテキスト
    /// </summary>
    /// <value>The title.</value>
    public string TopTitleText
    {
        get {
            return m_TopTitle != null ? m_TopTitle.text : null;
        }
        set {
            if( m_TopTitle != null )
            {
                m_TopTitle.text = value;
                Log( value );
            }
        }
    }

    /// <summary>
    /// Writes a teal, bold-tagged [GrandMenu] line to the Unity console; Unity's console renders
    /// these rich-text tags.
    /// </summary>
    public static void Log(object log)
    {
        Debug.Log( "<color=teal><b>[GrandMenu]</b> " + log + "</color>" );
    }

    // Use this for initialization
    void Awake()
    {
        // Lights the button of whatever scene is current before the first frame, and turns the
        // touch-blocking collider off.
        RefreshForSceneTransition();

        SetEnableTouchScreen(false);

    }

	/// <summary>
	/// Everything after the wait needs user data, so point labels and button wiring only happen
	/// once GameStateManager has it.
	/// </summary>
	IEnumerator Start()
    {
        Log( "Start()" );

        yield return StartCoroutine(WaitingForUserData());

        SetTopInfo();
        SetCostPointInfo();

        // The id given to each button is its array position, which OnGrandMenusButton casts to
        // BottomMenuId.
        for (int i = 0; i < m_GrandButtons.Length; i++)
        {
            ButtonState state = m_GrandButtons[i].GetComponent<ButtonState>();
            state.mId = i;
            state.mName = i.ToString();
            state.callbackSimple = OnGrandMenusButton;
        }

        for (int i = 0; i < m_TeamMenuButtons.Length; i++)
        {
            ButtonState state = m_TeamMenuButtons[i].GetComponent<ButtonState>();
            state.mId = i;
            state.mName = i.ToString();
            state.callbackSimple = OnTeamMenusButton;
        }

        for (int i = 0; i < m_ShortCutButtons.Length; i++)
        {
            ButtonState state = m_ShortCutButtons[i].GetComponent<ButtonState>();
            Log(m_ShortCutButtons[i].name);
            state.mId = i;
            state.mName = i.ToString();
            state.callbackSimple = OnMenusButton;
        }

        FitToSize();

	}

    /// <summary>
    /// Example: at 60 fps deltaTime is about 0.0167, so the point info is redrawn about every 61
    /// frames.
    /// </summary>
    void Update()
    {
        m_UpdateTime += Time.deltaTime;

        if (m_UpdateTime > 1)
        {
            SetCostPointInfo();
            m_UpdateTime = 0;
        }

        FitToSize();
    }

    /// <summary>
    /// Lays the back button and the bottom buttons side by side across the full view width, each
    /// with an equal share.
    /// </summary>
    [ContextMenu("メニューバーを画面サイズに合わせる")]
    void FitToSize()
    {
        //デバッグでサイズが変わる事があるので、ビュー幅が変わったら再計算する
        Vector2 viewSize = Panel.GetViewSize();
        // Only runs the layout when the width differs from the last laid-out width, so most frames
        // cost one comparison.
        if( m_previousPanelWidth != viewSize.x )
        {
            Log( "メニューバーを画面サイズに合わせる" );

            //下部メニューボタンの初期位置と割り当て幅
            List<GameObject> buttons = new List<GameObject>( m_GrandButtons );
            // The back button goes first, so it sits at the left edge.
            buttons.Insert( 0, m_BackButton );

            // Starts at the left edge and moves half a button width before and after placing each
            // center. Example: width 800 with 8 buttons gives 100 each, centers at -350, -250 and
            // so on up to 350.
            float worldX = viewSize.x / -2;
            float buttonWidth = viewSize.x / buttons.Count;
            foreach( GameObject obj in buttons )
            {
                RENLEZA.GrandMenu.BottomButton button = obj.GetComponent<RENLEZA.GrandMenu.BottomButton>();

                Vector2 baseSize = button.BackgroundSprite.localSize;
                button.BackgroundSprite.SetDimensions( (int)buttonWidth, (int)baseSize.y );
                button.GetComponent<BoxCollider>().size = new Vector3( buttonWidth, baseSize.y, 0 );

                worldX += buttonWidth * 0.5f;

                Vector3 pos = button.gameObject.transform.localPosition;
                pos.x = worldX;
                button.gameObject.transform.localPosition = pos;

                worldX += buttonWidth * 0.5f;
            }

            m_previousPanelWidth = viewSize.x;
        }
    }

    /// <summary>
    /// With checkSameScene true, a request for the scene already showing does nothing; with false,
    /// the transition runs even to the current scene.
    /// </summary>
    void GotoScene( GameScene nextScene, bool checkSameScene )
    {
        GameScene scene = Singleton<GameStateManager>.Instance.Scene;
        // The button highlight is refreshed only when a transition was actually requested.
        if( !(checkSameScene && (scene == nextScene)) )
        {
            Singleton<GameStateManager>.Instance.GotoSceneFromMenu( nextScene, true );

            RefreshForSceneTransition();
        }
    }

    /// <summary>
    /// Sets the lit and enabled state of every bottom button and updates m_CurrentBottomMenuId from
    /// the current scene, unless the team submenu is open and the pressed button differs from the
    /// scene's button.
    /// </summary>
    void RefreshForSceneTransition()
    {
        BottomMenuId menuId = GetBottomMenuIdFromGameScene( Singleton<GameStateManager>.Instance.Scene );

        bool isSubMenu = m_TeamSubMenuActive;
        // While the team submenu is open, the Team button stays lit and every button stays
        // pressable, and m_CurrentBottomMenuId keeps its old value.
        if( isSubMenu && (m_pressedBottomMenuId != menuId) )
        {
            BottomMenuId tgtMenuId = BottomMenuId.Non;
            if( m_TeamSubMenuActive )
            {
                tgtMenuId = BottomMenuId.Team;
            }

            // Index i is matched against BottomMenuId, so with tgtMenuId Team only the button at
            // index 4 stays lit.
            for( int i = 0; i < m_GrandButtons.Length; i++ )
            {
                RENLEZA.GrandMenu.BottomButton button = m_GrandButtons[i].GetComponent<RENLEZA.GrandMenu.BottomButton>();

                button.IsFixLighting = (i == (int)tgtMenuId);
                button.IsEnabled = true;
            }
        }
        else
        {
            // The button for the current scene is lit and disabled, so it cannot be pressed again.
            // Example: on the Quest scene, button 1 is lit and locked and m_CurrentBottomMenuId
            // becomes Quest.
            bool isFixed = false;
            for( int i = 0; i < m_GrandButtons.Length; i++ )
            {
                BottomMenuId btnId = (BottomMenuId)i;
                bool isActive = (menuId == btnId);

                RENLEZA.GrandMenu.BottomButton button = m_GrandButtons[i].GetComponent<RENLEZA.GrandMenu.BottomButton>();

                button.IsFixLighting = isActive;
                button.IsEnabled = !isActive;

                if( isActive )
                {
                    m_CurrentBottomMenuId = btnId;
                    isFixed = true;
                }
            }

            // A scene that maps to no bottom button leaves all buttons unlit and enabled.
            if( !isFixed )
            {
                m_CurrentBottomMenuId = BottomMenuId.Non;
            }
        }
    }

    /// <summary>
    /// ボタンを再度押した状態を再現する
    /// </summary>
    public void Refresh()
    {
        RefreshForSceneTransition();
    }

    /// <summary>
    /// ユーザーデータが作られるまで待機するコルーチン
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitingForUserData()
    {
        // Checked once per frame until the user value is set.
        while (Singleton<GameStateManager>.Instance.User.Value == null)
        {
            yield return null;
        }

        yield return true;
    }

    /// <summary>
    /// Does nothing if the back button object has no BottomButton.
    /// </summary>
    public void SetBackButtonEnabled( bool enabled )
    {
        RENLEZA.GrandMenu.BottomButton button = m_BackButton.GetComponent<RENLEZA.GrandMenu.BottomButton>();
        if( button != null )
        {
            button.IsEnabled = enabled;
        }
    }

    /// <summary>
    /// メニューを一段階戻ります。
    /// 戻らなかった場合は <c>false</c> が返ります。
    /// </summary>
    /// <returns><c>true</c>: GrandMenu 側で戻った; <c>false</c>: GrandMenu 側では何もしていない</returns>
    public bool BackOneStep()
    {
        // Undoes one menu level: the shortcut menu first, then the team submenu; the hidden bottom
        // bar or no open menu counts as nothing done.
        if( BottomSet.activeSelf )
        {
            if( IsShortcutMenuActive )
            {
                Log( "OnClickMenuBackButton" );

                SetShortcutMenuActive( false ); //ショートカットで開かれていたら閉じる
                RefreshForSceneTransition();
            }
            else if( m_TeamMenu.activeSelf )
            {
                Log( "SwitchDisplayTeamMenu" );

                SwitchDisplayTeamMenu(); //チームメニュー単体で開かれていたら閉じる
                // Called while OnClickBackButton has m_OnButton set, in which case this handler
                // returns straight away.
                OnGrandMenusButton(4); //下のボタンメニューも一緒に開かれていたら閉じる
            }
            else
            {
                Log( "BackOneStep: Nothing to do." );

                return false; //グランドメニューでは何もしていない
            }

            Log( "BackOneStep: Performed." );

            return true; //グランドメニューで戻った
        }
        else
        {
            Log( "BackOneStep: Nothing to do." );

            return false; //グランドメニューでは何もしていない
        }
    }

    /// <summary>
    /// Always closes the shortcut menu first. When the current scene already belongs to Team and
    /// the submenu is closed, it stays closed; otherwise the submenu is toggled.
    /// </summary>
    void SwitchDisplayTeamMenu()
    {
        SetShortcutMenuActive( false );

        if( (m_CurrentBottomMenuId == BottomMenuId.Team) && (!m_TeamSubMenuActive) )
        {
            return;
        }

        SetTeamMenuActive( !m_TeamMenu.activeSelf );
    }

    /// <summary>
    /// The parent back action runs only when the bar itself had no menu level to undo, so one press
    /// never does both.
    /// </summary>
    public void OnClickBackButton()
    {
        if( m_OnButton ) return;
        m_OnButton = true;
        if( !BackOneStep() )
        {
            OnBack();            // 親のBACKアクションが実行される
        }
        RefreshForSceneTransition();
        m_OnButton = false;
    }

    /// <summary>
    /// Each navigation handler closes any open menu before GotoScene, and with checkSameScene true
    /// pressing the button of the current scene does not reload it.
    /// </summary>
    public void OnClickTopButton()
    {
        if( m_OnButton ) return;
        SetTopInfo();

        m_OnButton = true;
        HideAllMenu();
        GotoScene(GameScene.Top, true);
        m_OnButton = false;
    }

    public void OnClickQuestButton()
    {
        if( m_OnButton ) return;
        SetTopInfo();

        m_OnButton = true;
        HideAllMenu();
        GotoScene(GameScene.Quest, true);
        m_OnButton = false;
    }

    public void OnClickChampionshipButton()
    {
        if( m_OnButton ) return;
        SetTopInfo();

        m_OnButton = true;
        HideAllMenu();
        // Assigned before GotoScene, so the value is already in place when the transition is
        // requested.
        RENLEZA.Championship.ChampionshipScene.InitialViewType = RENLEZA.Championship.Views.ViewType.CompetitionSelect;
        GotoScene( GameScene.PlayOff, true );
        m_OnButton = false;
    }

    public void OnClickTrainingButton()
    {
        if( m_OnButton ) return;
        m_OnButton = true;
        HideAllMenu();
        GotoScene( GameScene.Training, true );
        m_OnButton = false;
    }

    public void OnClickTeamButton()
    {
        if( m_OnButton ) return;
        m_OnButton = true;

        SwitchDisplayTeamMenu();

        m_OnButton = false;
    }

    public void OnClickDraftButton()
    {
        if( m_OnButton ) return;
        SetTopInfo();

        m_OnButton = true;
        HideAllMenu();
        GotoScene( GameScene.Draft, true );
        m_OnButton = false;
    }

    public void OnClickShopButton()
    {
        if( m_OnButton ) return;
        SetTopInfo();

        m_OnButton = true;
        HideAllMenu();
        GotoScene( GameScene.Shop, true );
        m_OnButton = false;
    }

    /// <summary>
    /// The next button acts only while no menu is open.
    /// </summary>
    public void OnClickNextButton()
    {
        if(m_OnButton) return;
        m_OnButton = true;
        if (!IsAnyMenuActive)
        {
            OnNext();
        }
        m_OnButton = false;
    }

    /// <summary>
    /// Closing the team submenu first keeps the two menus from showing at once.
    /// </summary>
    public void OnClickMenuButton()
    {
        if( m_OnButton ) return;
        m_OnButton = true;
        SetTeamMenuActive(false);
        SetShortcutMenuActive(!m_Menu.activeSelf);
        m_OnButton = false;
    }

    public void OnClickMenuBackButton()
    {
        if( m_OnButton ) return;

        Log( "Shortcut Menu: BACK" );

        m_OnButton = true;
        SetShortcutMenuActive( false );
        RefreshForSceneTransition();
        m_OnButton = false;
    }

    /// <summary>
    /// Marks the pressed button only for this refresh, so RefreshForSceneTransition can tell it
    /// apart from the scene's own button.
    /// </summary>
    public void OnGrandMenusButton( int _id )
    {
        if( m_OnButton ) return;
        m_OnButton = true;
        m_pressedBottomMenuId = (BottomMenuId)_id;
        RefreshForSceneTransition();
        m_pressedBottomMenuId = BottomMenuId.Non;
        m_OnButton = false;
    }

    /// <summary>
    /// The submenu is closed through SetTeamMenuActive first so the saved title comes back before
    /// the scene change.
    /// </summary>
    public void OnTeamMenusButton( int _id )
    {
        if( m_OnButton ) return;
        m_OnButton = true;
        SetTeamMenuActive( false );

        // An id past the end of m_TeamMenuScenes throws here.
        GameScene tgtScene = m_TeamMenuScenes[_id];
        GotoScene( tgtScene, true );

        HideAllMenu();

        m_OnButton = false;
    }

    /// <summary>
    /// Opens the scene named by the button's TransitionAttribute, or runs a special action for
    /// News, Announcement, Sns and Help.
    /// </summary>
    public void OnMenusButton( int _id )
    {
        Log( "OnMenusButton: id " + _id );

        // The log above runs even when the guard ignores the click.
        if( m_OnButton ) return;
        m_OnButton = true;
        // Relies on m_ShortCutButtons being in ShortcutMenuType order, since the button id is its
        // array index.
        ShortcutMenuType menuType = (ShortcutMenuType)_id;
        TransitionAttribute transAttr = menuType.GetAttribute<TransitionAttribute>();
        if( transAttr != null )
        {
            // 指定限定シーンへの遷移以外
            GameScene tgtScene = transAttr.GameScene;

            // The subclass attributes set the target scene's starting training method or match
            // type before the transition, which runs even to the current scene (checkSameScene
            // false) so that a shortcut to the scene already showing is not ignored.
            if( transAttr is TransitionTrainingSceneAttribute )
            {
                TransitionTrainingSceneAttribute attr = transAttr as TransitionTrainingSceneAttribute;
                Training.TrainingScene.SetInitialTrainingMethod( attr.Method );
            }
            else if( transAttr is TransitionUserMatchSceneAttribute )
            {
                TransitionUserMatchSceneAttribute attr = transAttr as TransitionUserMatchSceneAttribute;
                RENLEZA.UserMatch.FriendlyMatchScene.InitialUserMatchType = attr.MatchType;
            }

            // 遷移する
            GotoScene( tgtScene, false );

            HideAllMenu();
        }
        else
        {
            // Values with no TransitionAttribute land here; one outside the four listed cases is
            // only logged.
            switch( menuType )
            {
                    case ShortcutMenuType.News :          // 最新情報
                    {
                        OnShortcutNews();
                        break;
                    }

                    case ShortcutMenuType.Announcement :  // おしらせ
                    {
                        OnShortcutAnnouncement();
                        break;
                    }

                    case ShortcutMenuType.Sns :           // SNS
                    {
                        OnShortcutSns();
                        break;
                    }

                    case ShortcutMenuType.Help :          // ヘルプ
                    {
                        OnShortcutHelp();
                        break;
                    }

                default :
                {
                    Debug.Log( "未定義。（menuId: " + menuType + "）" );
                    break;
                }
            }
        }

        m_OnButton = false;
    }

    public void OnShortcutNews() {
        CTWebView.Instance.LoadUrl( Network.NetworkDefine.UrlNews );
        CTWebView.Instance.Show( null );
    }

    public void OnShortcutAnnouncement() {
        CTWebView.Instance.LoadUrl( Network.NetworkDefine.UrlAnnounce );
        CTWebView.Instance.Show( null );
    }

    public void OnShortcutSns() {
        // Fills the SNS_INVITE_POP text with the number 1, the DELIVERYBOX_NARROWING_TEAMPOINT
        // text and the SNS_SHARE_BONUS_TEAM_POINT constant, then opens the share flow with the
        // official URL.
        string msg = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("SNS_INVITE_POP"), 1, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_NARROWING_TEAMPOINT"), DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("SNS_SHARE_BONUS_TEAM_POINT").intValue);
        SNSLinkManager.ForceOpen(msg, string.Empty, Network.NetworkDefine.UrlOfficial);
    }

    public void OnShortcutHelp() {
        CTWebView.Instance.LoadUrl( Network.NetworkDefine.UrlHelp );
        CTWebView.Instance.Show( null );
    }

    /// <summary>
    /// Called from Update as well as at start, so it returns quietly while user data is not yet
    /// loaded.
    /// </summary>
    public void SetCostPointInfo()
    {
        Network.UserData userData = Singleton<GameStateManager>.Instance.User.Value;
        if (userData == null)
        {
            return;
        }

        // The team point label counts up from its current value to team_point with step 0.1, and
        // the callback writes each new value back into the label.
        SetMatchCostInfo(userData);

        SetTrainingCostInfo(userData);

        SetExpGaugeInfo(userData);

        // 現在値 => 設定値へ掛け上げる
        TeamPointLabel.SetValueToCountup( userData.team_point, 0.1f, (from, to) => { TeamPointLabel.Value = to; } );
    }

    /// <summary>
    /// ポイント表示を更新
    /// </summary>
    /// <param name="_point">更新のポイント</param>
    public void UpdateCtPoint(int _point)
    {
        // The value is stored both in GameStateManager and in IapPoint, so SetTopInfo can later
        // reapply it from GameStateManager.
        Singleton<GameStateManager>.Instance.IapPoint = _point;
        IapPoint = _point;

        Log("ポイント表示更新" + _point);

        // 現在値 => 設定値へ掛け上げる
        IapPointLabel.SetValueToCountup( IapPoint, 0.1f, (from, to) => { IapPointLabel.Value = to; } );
    }

    /// <summary>
    /// Text shows "current/max"; the countdown text comes from GameStateManager's remaining time
    /// for match points.
    /// </summary>
    private void SetMatchCostInfo(Network.UserData _user)
    {
        m_MatchCost.text = _user.match_point.ToString() + "/" + _user.max_match_point.ToString();
        m_MatchCostAt.text = Singleton<GameStateManager>.Instance.remainingTimeMatchPoint.ToString();

        // A gauge with no points is hidden rather than drawn at zero or negative width.
        if (_user.match_point <= 0)
        {
            m_MatchGauge.gameObject.SetActive(false);
        }
        else
        {
            m_MatchGauge.gameObject.SetActive(true);
            m_MatchGauge.width = GaugeWidthCalc(_user.max_match_point, _user.match_point);
        }
    }

    private void SetTrainingCostInfo(Network.UserData _user)
    {
        m_TrainingCost.text = _user.training_point.ToString() + "/" + _user.max_training_point.ToString();
        m_TrainingCostAt.text = Singleton<GameStateManager>.Instance.remainingTimeTrainingPoint.ToString();

        if (_user.training_point <= 0)
        {
            m_TrainingGauge.gameObject.SetActive(false);
        }
        else
        {
            m_TrainingGauge.gameObject.SetActive(true);
            m_TrainingGauge.width = GaugeWidthCalc(_user.max_training_point, _user.training_point);
        }
    }

    /// <summary>
    /// The exp gauge's maximum is the exp value of the current level's TeamLevels row; if that row
    /// is missing, the gauge stays visible at whatever width it had.
    /// </summary>
    private void SetExpGaugeInfo(Network.UserData _user)
    {
        m_Level.text = _user.level.ToString();

        if (_user.exp <= 0)
        {
            m_ExpGauge.gameObject.SetActive(false);
        }
        else
        {
            m_ExpGauge.gameObject.SetActive(true);
            DataBase.TeamLevelData teamLevelDat = DataBase.ManagerBase<DataBase.TeamLevels, TeamLevelData>.Get(_user.level);
            if (teamLevelDat != null)
            {
                m_ExpGauge.width = GaugeWidthCalc(teamLevelDat.exp, _user.exp);
            }
        }
    }

    /// <summary>
    /// Scales the current value to the 122-wide full gauge; the float math is cut to int at the
    /// end. Example: max 10, now 3 gives 122 - 122 * 7 / 10 = 36.6, so 36.
    /// </summary>
    public int GaugeWidthCalc(int _max, int _now)
    {
        return (int)(MAX_GAUGE_WIDTH - MAX_GAUGE_WIDTH * (_max - _now) / _max);
    }

    /// <summary>
    /// Sets the title from the current scene's text key and reapplies the stored point value to the
    /// point label.
    /// </summary>
    public void SetTopInfo()
    {
        GameScene scene = Singleton<GameStateManager>.Instance.Scene;
        string tgtKey = scene.GetTextResourceKey();

        // A scene with no text key leaves the current title in place.
        if( !string.IsNullOrEmpty(tgtKey) )
        {
            TopTitleText = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( tgtKey );
        }

        UpdateCtPoint( Singleton<GameStateManager>.Instance.IapPoint );
    }

    /// <summary>
    /// Saves the current title so ResetTitleText can put it back later.
    /// </summary>
    void BackupTitleText()
    {
        m_backingTitleText = TopTitleText;

        Log( "BackupTitleText: " + m_backingTitleText );
    }

    /// <summary>
    /// Restores the saved title once and then empties the backup, so a second call finds nothing to
    /// restore.
    /// </summary>
    void ResetTitleText()
    {
        if( !string.IsNullOrEmpty( m_backingTitleText ) )
        {
            Log( "ResetTitleText: " + m_backingTitleText );

            TopTitleText = m_backingTitleText;
            m_backingTitleText = string.Empty;
        }
    }

    /// <summary>
    /// Hides and disables the next button, empties its label and drops nextCallback.
    /// </summary>
    [Obsolete("This method will be discontinued.")]
    public void ClearNextButton()
    {
        m_NextButton.GetComponent<UIButton>().enabled = false;
        m_NextButton.gameObject.SetActive(false);
        m_NextLabel.text = string.Empty;

        nextCallback = null;
    }

    /// <summary>
    /// Shows the next button with the text plus a fixed suffix and stores the callback; with _flg
    /// false it shows both spacer objects and hides every bottom button, and nothing in this class
    /// shows them again.
    /// </summary>
    [Obsolete("This method will be discontinued.")]
    public void ChangeButtonSet(bool _flg = true, string _text = "", NextCallback _callback = null)
    {
        m_NextButton.GetComponent<UIButton>().enabled = true;
        m_NextButton.gameObject.SetActive(true);

        m_NextLabel.text = _text + "\n（仮ボタン）";
        
        nextCallback = _callback;

        if (!_flg)
        {
            m_LongSpace.SetActive(true);
            m_ShortCutSpace.SetActive(true);

            for (int i = 0; i < m_GrandButtons.Length; i++)
            {
                m_GrandButtons[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returning on an unchanged value keeps a second open from overwriting the saved title with
    /// the team title.
    /// </summary>
    void SetTeamMenuActive( bool _active )
    {
        if( m_TeamSubMenuActive == _active )
        {
            return;
        }

        m_TeamSubMenuActive = _active;

        m_TeamMenu.SetActive(_active);
        m_DisabledArea.SetActive(_active);

        if (_active)
        {
            BackupTitleText();
            TopTitleText = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_TEAM");
        }
        else
        {
            // SetTopInfo sets the scene title and then ResetTitleText overwrites it with the saved
            // title, if one was saved.
            SetTopInfo();
            ResetTitleText();
        }

        UIPlayTween tween = m_TeamMenu.GetComponent<UIPlayTween>();
        // The submenu tween plays only for a UIPlayTween whose tweenGroup is 1.
        if( (tween != null) && (tween.tweenGroup == 1) )
        {
            tween.Play( true );
        }
    }

    void SetShortcutMenuActive( bool _active )
    {
        m_Menu.SetActive( _active );
    }

    /// <summary>
    /// Clears the menu state directly rather than through SetTeamMenuActive, so the title and its
    /// backup stay as they are and no tween plays.
    /// </summary>
    public void HideAllMenu()
    {
        m_TeamSubMenuActive = false;
        m_TeamMenu.SetActive(false);
        m_Menu.SetActive(false);
        m_DisabledArea.SetActive(false);
    }

    /// <summary>
    /// 全ての表示OFF/ONすメソッド
    /// </summary>
    /// <param name="_active">If set to <c>true</c> active.</param>
    public void SetAllActive(bool _active)
    {
        TopSet.SetActive(_active);
        BottomSet.SetActive(_active);
    }

    /// <summary>
    /// Walks BottomMenuId from Top to ShortcutMenu and returns the first whose GameSceneAttribute
    /// list holds the scene, for example Breakthrough gives Team; no match gives Non, and Unknown
    /// is never returned.
    /// </summary>
    static BottomMenuId GetBottomMenuIdFromGameScene( GameScene scene )
    {
        for( int i = 0; i < (int)BottomMenuId.Non; i++ )
        {
            BottomMenuId menuId = (BottomMenuId)i;

            // 複数取得するが、その中に game scene が含まれているか否か
            IEnumerable<GameSceneAttribute> tgtAttrs = menuId.GetAttributes<GameSceneAttribute>();
            // Values without such attributes are skipped.
            if( tgtAttrs == null )
            {
                continue;
            }

            foreach( GameSceneAttribute tgtAttr in tgtAttrs )
            {
                if( scene == tgtAttr.GameScene )
                {
                    return menuId;
                }
            }
        }

        return BottomMenuId.Non;
    }

    /// <summary>
    /// タッチ操作を許可する
    /// </summary>
    /// <param name="enable"></param>
    public void SetEnableTouchScreen(bool enable)
    {
        // The collider on this object is turned off in Awake and only enabled through this method.
        m_BoxCollider.enabled = enable;
    }
}
