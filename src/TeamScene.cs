/*
 * Drives a team-lineup editing screen built on Unity and NGUI. Start waits for the scene load and
 * then calls GameStateManager.StartGame; its callback creates the save-slot rows, loads the user's
 * first team into TeamUtility, applies tutorial adjustments and then starts InitialScene.
 * InitialScene picks one of three setup routines (normal edit, raid from a special match, or
 * in-match) and wires the member list and the chosen organization object (m_teamBase) to this
 * class. Later, handlers open sub-windows and record the open one in m_eStep, and BackStep reads
 * m_eStep to close it. Most shared state lives in static TeamUtility fields and the
 * GameStateManager singleton, and OnDestroy clears them again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TextDataManager = DataBase.TextDataManager;

/// <summary>
/// Most public handlers first ask m_teamBase.IsOnDragPlayerModel() and return at once when it is
/// true, so taps while a player model is being dragged have no effect.
/// </summary>
public class TeamScene : MonoBehaviour 
{
	#region SerializeField Field

	/// <summary>編成対象（チーム編成）</summary>
	[SerializeField]
	private TeamOrganization m_teamOrganization;
	
	/// <summary>編成対象（他チーム情報）</summary>
	[SerializeField]
	private GameOrganization m_gameOrganization;

	/// <summary>編成メンバー選択リスト</summary>
	[SerializeField]
	private CListPoolCreator m_memberList;

	/// <summary>TeamScene 全体 Panel</summary>
	[SerializeField]
	private UIPanel	MainPanel;

	/// <summary> ゲームの下に残すUI用のUIRootのスケール</summary>
	[SerializeField]
	private UIRootScale backScale;
	
	#region ObjectControl

	/// <summary>
	/// Hidden in InitialScene and shown by OnTeamSaveLoadDraw. It is hidden again only after the
	/// slide-out tween finishes, in BackStep or ResetUpTeamData.
	/// </summary>
	[Space,SerializeField]
	[Header("セーブロード用オブジェクト")]
	private GameObject		TeamSaveLoadGroup;

	[SerializeField]
	[Header("メイン表示用Parentオブジェクト")]
	private GameObject		TeamMemberGroup;

	/// <summary>
	/// Shown and hidden together with TeamMemberGroup and FrontObject through
	/// MainGroupActiveControl whenever a full-screen sub-window opens or closes.
	/// </summary>
	[SerializeField]
	[Header("戦術、ヘルプ、セーブロード部分のボタンアクティブ制御")]
	private GameObject		ButtonGroup;

	[Header("選手の簡易情報や、選択時のサークルを管理しているPanelオブジェクト")]
	[SerializeField]
	private GameObject		FrontObject;

	[Header("戦術関連表示用Parentオブジェクト")]
	[SerializeField]
	private GameObject		TacticsWindowObject;

	[SerializeField]
	[Header("検索関連表示用Parentオブジェクト")]
	private GameObject		SearchWindowObject;

	[Header("おすすめ編成関連表示用Parentオブジェクト")]
	[SerializeField]
	private GameObject		RecommendWindowObject;

	/// <summary>
	/// Its visibility goes through the StatsWindow.Active property, not GameObject.SetActive.
	/// </summary>
	[SerializeField]
	[Header("スタッツ関連表示用Parentオブジェクト")]
	private StatsWindow		StatsWindowObject;
	#endregion

	#region Button
	/// <summary>
	/// The three bottom buttons get their handlers on onFinish from whichever setup routine runs.
	/// They are shown and hidden through their parent GameObject, not the button itself.
	/// </summary>
	[Header("画面下部右側に配置されているボタン")]
	[SerializeField]
	private TweenButtonCustom	RightButton;

	[Header("画面下部真ん中に配置されているボタン")]
	[SerializeField]
	private TweenButtonCustom	CenterButton;

	[SerializeField]
	[Header("画面下部左側に配置されているボタン")]
	private TweenButtonCustom	LeftButton;

	[Header("画面下部右側に配置されているボタンのテキスト")]
	[SerializeField]
	private UILabel				RightButtonLabel;

	[SerializeField]
	[Header("画面下部真ん中に配置されているボタンのテキスト")]
	private UILabel				CenterButtonLabel;

	[SerializeField]
	[Header("画面下部左側に配置されているボタンのテキスト")]
	private UILabel				LeftButtonLabel;
	#endregion

	#region UIObject

	/// <summary>
	/// Template row for the save/load list. Start keeps it as entry 0 of TeamDataAccessArray and
	/// clones it for the remaining slots.
	/// </summary>
	[Header("セーブ時のオブジェクト")]
	[SerializeField]
	private TeamDataAccess	teamDataAccessBase;

	/// <summary>
	/// Its onReposition is set in OnTeamSaveLoadDraw to reset teamDataView, so the slot list starts
	/// scrolled to its initial position.
	/// </summary>
	[SerializeField]
	private UIGrid			teamDataGrid;

	[SerializeField]
	private UIScrollView	teamDataView;

	/// <summary>
	/// Holds the template plus its clones. With MAX_TEAM_NUM = 5 the loop in Start runs for i = 2,
	/// 3, 4, so there are 3 clones plus the template, 4 rows in all, and they become slots 1 to 4
	/// in OnTeamSaveLoadDraw. With MAX_TEAM_NUM of 2 or less only the template exists.
	/// </summary>
	List<TeamDataAccess>	TeamDataAccessArray = new List<TeamDataAccess>();	
	
	#endregion

	[SerializeField]
	[Header("選手の簡易詳細オブジェクト")]
	private SimpleStatusGroup _SimpleStatusGroup;

	/// <summary>
	/// Played forward to slide the save/load group in from the left edge and reversed to slide it
	/// out. The close steps are queued on its onFinished.
	/// </summary>
	[SerializeField]
	[Header("セーブロードオブジェクトのアニメーション")]
	private TweenPosition TwSaveLoadObjPos;

	[Header("選手入れ替え確認用オブジェクト")]
	[SerializeField]
	private PopUpGroupAccess _PopUpGroupAccess;

	/// <summary>
	/// Indexed directly by SetKillerPlayerEffect's index argument. ResetKillerEffect hides all of
	/// them.
	/// </summary>
	[SerializeField]
	private GameObject[] mKillerPlayerEffects;

	#endregion

	
	#region Values

	/// <summary>
	/// 選手一覧の切り替えステップ
	/// </summary>
	public enum eTeamSceneStep
	{
		/// <summary>
		/// 基本画面
		/// </summary>
		Main = 0,

		/// <summary>
		/// セーブやロード画面
		/// </summary>
		SaveLoad,

		/// <summary>
		/// キーマン編集画面
		/// </summary>
		Keyman,

		/// <summary>
		/// 戦術編集
		/// </summary>
		Tactics,

		/// <summary>
		/// 検索
		/// </summary>
		MemberSort,

		/// <summary>
		/// スタッツ
		/// </summary>
		Stats,

		/// <summary>
		/// おすすめ
		/// </summary>	
		Recommendation,

		/// <summary>
		/// 選手一覧から選手を選択してきる状態の選手の詳細画面
		/// </summary>	
		PlayerDetail,

		/// <summary>
		/// スターターメンバーの簡易情報と特性詳細
		/// </summary>
		SimpleStatus,

		/// <summary>
		/// 選手の交代
		/// </summary>
		ChangePlayer,
	}

	/// <summary>
	/// 選手一覧の切り替えステップ
	/// </summary>
	eTeamSceneStep m_eStep;

	/// <summary>
	/// 基本画面の編成に使用するクラス。
	/// </summary>
	TeamOrganizationBase m_teamBase;

	/// <summary>
	/// 一度だけ走らせるため
	/// </summary>
	bool	m_isRun = false;

	/// <summary>
	/// 全部のセットアップが終わったかどうか
	/// </summary>
	bool	m_isRunEnd = false;

	/// <summary>
	/// 試合準備のキャンセルした場合、onFinishのCallbackに一度しか呼ばれない為の対策
	/// </summary>
	bool	m_isNextButtonpush = false;

	/// <summary>
	/// チュートリアル時に使用している。ユーザーの選手入れ替え後のモデルチェンジ用。
	/// </summary>
	int		m_count = 0;

	/// <summary>
	/// リストの区切り用。
	/// </summary>
	List<int> m_indicesList = new List<int>();



	#endregion



	#region Property

	/// <summary>
	/// 検索コンポーネント
	/// </summary>
	public SearchPopupGroup SearchWindowComponent
	{
		get
		{
			// Looked up on every access rather than cached. Both ListReset and BackStep's
			// MemberSort case read the current search settings through it.
			return SearchWindowObject.GetComponent<SearchPopupGroup>();
		}
	}

	/// <summary>
	/// Write-only, so outside code can relabel the left button without reaching the label itself.
	/// </summary>
	public string LeftButtonLabelText { set { LeftButtonLabel.text = value; } }

	public CListPoolCreator MemberList{ get{ return m_memberList; } }

	/// <summary>
	/// 簡易情報
	/// </summary>
	public SimpleStatusGroup SimpleStatusGroupAccess{ get{ return _SimpleStatusGroup; } }

	/// <summary>
	/// セクションの対策
	/// </summary>
	public List<int> IndicesList { get { return m_indicesList; } }

	// ベース
	public TeamOrganizationBase TeamBase { get { return m_teamBase; } }

	/// <summary>
	/// In the between-quarters layout, true makes the left button open the stats window and makes
	/// the Android back key do nothing. It is set to false while a sub-window is open (when the
	/// previous scene was PlayByPlay or Match) and set back to true when the screen returns to
	/// Main.
	/// </summary>
	bool m_isStatsDraw = true;

	/// <summary>
	/// Write-only setter for outside code that changes the left-button mode.
	/// </summary>
	public bool IsStatsDraw{ set{ m_isStatsDraw = value; } }

	#endregion

	#region Methods

	/// <summary>
	///  Scene Start
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start()
	{

		// Always false here and passed unchanged as StartGame's second argument.
		bool isCheck = false;

		//フェードの初期状態設定
		FadeManager.Instance.FadeOut(0.0f);

		// Waits one frame per pass until GameStateManager reports the scene load finished;
		// yielding a plain value makes Unity resume the coroutine on the next frame.
		while (!GameStateManager.Instance.IsFinishSceneLoad)
		{
			yield return (true);
		}

		// This loading display stays up until InitialScene (or UpdateTeamOrgan) calls DestroyObj.
		LoadingManager.Instance.SceneChangeLoadingDraw();

		//マスターとオペレーションの更新はストップしておく
		GameStateManager.Instance.NeedMasterDataUpdate = false;
		// Master and operation data updates are stopped for the whole scene. OnDestroy writes the
		// same false values again.
		GameStateManager.Instance.NeedOperationDataUpdate = false;

		// Stays true through the whole setup and is cleared at the end of InitialScene once
		// SetupPlayer has completed.
		GameStateManager.Instance.IsStartUpdateOrganization = true;
		
		// Everything that depends on the user data runs in this callback, including InitialScene,
		// so nothing in the scene is wired until StartGame invokes it.
		GameStateManager.Instance.StartGame(delegate()
		{				
			GrandMenuManager.Instance.SetTopInfo();
			// The top menu set stays hidden on this screen. The PlayerDetail case of BackStep
			// hides it again.
			GrandMenuManager.Instance.TopSet.SetActive(false);

			DebugManager.GetInstance();
			// The first user team is the one edited. Index 0 must exist, and SaveMatchTeamData and
			// OnOK write back to the same slot.
			Network.UserTeamData Temp = GameStateManager.Instance.UserTeams.Value[0];

			TeamDataAccessArray.Add(teamDataAccessBase);
			// Clones start at i = 2 because the template already fills the first row, giving
			// MAX_TEAM_NUM - 1 rows in total.
			for( int i = 2; i < DataBase.GameConstants.Get("MAX_TEAM_NUM").intValue; i++ )
			{
				GameObject Temporary = Instantiate( teamDataAccessBase.gameObject ) as GameObject;
				// Each clone is parented beside the template and its local transform is reset, so
				// the grid places every row from the same starting point.
				Temporary.transform.parent        = teamDataAccessBase.transform.parent;
				Temporary.transform.localPosition = Vector3.zero;
				Temporary.transform.localScale    = Vector3.one;
				Temporary.transform.localRotation = Quaternion.identity;
				TeamDataAccessArray.Add(Temporary.GetComponent<TeamDataAccess>());
			}

			// Loads the server team into TeamUtility._UserTeamData, which the rest of the scene
			// edits and eventually saves.
			TeamUtility.SetUserTeamData(Temp);

			#region RestartChack
			// Tutorial-only adjustments to the roster made before any setup routine runs.
			if(!GameStateManager.Instance.IsFinishTutorial)
			{

				// Runs only at quarter 0 and not when arriving from Match: tactics are forced to
				// 2, and the rarest player is held out while Recommend builds the lineup.
				if( GameStateManager.Instance.CurrentQuaterNumber == 0 && GameStateManager.Instance.PrevScene != GameScene.Match)
				{

				TeamUtility._UserTeamData.tactics_id = 2;
				
				List<Network.UserPlayerData> playersByRarity = new List<Network.UserPlayerData>( GameStateManager.Instance.UserPlayers.Value.ToArray() );

				playersByRarity.Sort
				(
				delegate(Network.UserPlayerData a, Network.UserPlayerData b) 
				{
				// The comparer subtracts a's rarity from b's, so the sort is descending by rarity.
				// playersByRarity[0] is then the rarest player.
				return DataBase.Rarities.Get(b.rarity_id).rarity - DataBase.Rarities.Get(a.rarity_id).rarity;
				}
				);
				
				// The rarest player is copied before RemoveAt, so its id survives after it leaves
				// the list that Recommend sees.
				Network.UserPlayerData temp = new Network.UserPlayerData();
				temp.CopyFrom(playersByRarity[0]);
				playersByRarity.RemoveAt(0);
				
				// Recommend works on this reduced roster, so the held-out player cannot be placed
				// among the recommended members.
				TeamUtility.SetAllUserPlayerData(playersByRarity.ToArray());

				RecommendWindowObject.GetComponent<RecommendMemberSetting>().RecommendClass.Recommend(true);

				// The held-out player goes to bench slot 1. TutorialListSetting later keeps only
				// this player's list row clickable.
				TeamUtility._UserTeamData.user_player_id_bench1 = temp.user_player_id;

				// Cleared after use. During the tutorial InitialScene always reaches
				// SetMatchingTeamOrganization, which sets the array again before
				// SortStartingMember reads it.
				TeamUtility._UserPlayerDataArray = null;

				}

				// On a tutorial jump, tiredness is reset and the lineup is re-recommended from the
				// full roster.
				if (TutorialManager.Instance.IsJump())
				{
					List<Network.UserPlayerData> Temporary = new List<Network.UserPlayerData>( GameStateManager.Instance.UserPlayers.Value.ToArray() );
					MatchGame.RestartTutorialTirednessSet();
					TeamUtility.SetAllUserPlayerData(Temporary.ToArray());
					RecommendWindowObject.GetComponent<RecommendMemberSetting>().RecommendClass.Recommend(true);
				}
			}
			#endregion

			// Quarter 0 marks the game as in a match before the first quarter is played.
			if (GameStateManager.Instance.CurrentQuaterNumber == 0)
			{
				GameStateManager.Instance.IsInMatch = true;
			}

			// The global menu's back action goes through BackStep, so it closes whichever
			// sub-window m_eStep names.
			GrandMenuManager.Instance.BackCallback = delegate { BackStep(); };

			TeamUtility.IsUserTeam = true;

			// Together with m_isRunEnd this gates InitialScene: it runs its body only after this
			// point and only once.
			m_isRun = true;

			StartCoroutine(InitialScene());

		}, isCheck,false);

		//この画面ではポップアップを使わないので、取り消す
		SimpleDialogManager.Active = false;
	}

	/// <summary>
	/// Nile/Lilyで試合前の編成時に行うOrganizationの初期化
	/// </summary>
	private void SetBeforeMatchTeamOrganization()
	{
		// Resetting the match type to NotMatch makes ButtonLabelChange show Cancel and makes
		// EndEdit's target depend only on the championship flag.
		TeamUtility._MatchType = GameDecisions.StateTypes.MatchType.NotMatch;
		// Tiredness is cleared before the roster is loaded, so the list and models start from a
		// rested state.
		GameDecisions.GamePlayerUtillity.ClearPlayersTiredness();

		// Starts BGM 2 with its loop flag set; the other two setup routines do the same.
		SoundManager.instance.PlayBgm(2,true);
		
		//base.Awakeより先に入った場合ObjectExceptionになるので、Activeは変えないように変更。
		//一度活性化だけして、後ですぐに無効化する。
		//Awake->OnEnableの順番がUnityの仕様で確定しているので、Organの初期化はOKのはず
		//※Framework.UI.OrganizationMaster.Addon.cs -> Updateは自分でEnableチェックしているからOK)
		//１．目的編集

		m_teamBase = m_teamOrganization;
		// In normal edit the lineup is handled by m_teamOrganization, so the other organization
		// object is switched off.
		m_gameOrganization.gameObject.SetActive(false);

		//２．ボタン制御（通常編成の場合は最初有効化,Callback登録）
		CenterButton.gameObject.transform.parent.gameObject.SetActive(false);

		// Decide leads to SaveChack, which validates rarity and asks for confirmation before
		// anything is sent.
		EventDelegate.Add(RightButton.onFinish, SaveChack);
		RightButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_DECIDE");
		
		// In the Main step BackStep ends editing through EndEdit, because the previous scene here
		// is neither PlayByPlay nor Match.
		EventDelegate.Add(LeftButton.onFinish, delegate { BackStep(); });	
		

		// Labelled Cancel here, unlike the raid setup, which labels it Back.
		LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_CANCEL");

		//AndroidBackKey
		GameStateManager.Instance.CallBackAndroidKey = delegate { BackStep(); };
		

		//４．データの初期化
		//パーティ編成メンバーの編成データ送付(All,  User or Partner)
		TeamUtility.SetAllUserPlayerData(GameStateManager.Instance.UserPlayers.Value.ToArray());

		//５．メンバー一覧の初期化 
		m_memberList.initTableView(new ArrayList(SortStartingMember()), m_indicesList, 0);
	}	

	/// <summary>
	/// Used for a raid reached from SpecialMatch. It edits through m_gameOrganization and loads the
	/// opponent team and players, so SortStartingMember can switch to the partner data when
	/// m_teamBase is not on the user side.
	/// </summary>
	private void SetBeforeRaidMatchTeamOrganization()
	{
		// Tiredness is cleared without checking the match type, unlike the in-match setup.
		GameDecisions.GamePlayerUtillity.ClearPlayersTiredness();

		SoundManager.instance.PlayBgm(2,true);
		//base.Awakeより先に入った場合ObjectExceptionになるので、Activeは変えないように変更。
		//一度活性化だけして、後ですぐに無効化する。
		//Awake->OnEnableの順番がUnityの仕様で確定しているので、Organの初期化はOKのはず
		//※Framework.UI.OrganizationMaster.Addon.cs -> Updateは自分でEnableチェックしているからOK)
		//１．目的編集
		m_teamBase = m_gameOrganization;
		// In raid mode the lineup is handled by m_gameOrganization, so the normal organization
		// object is switched off.
		m_teamOrganization.gameObject.SetActive(false);
		// The partner team must be set before SortStartingMember, which reads _PartnerTeamData
		// when m_teamBase is not on the user side.
		TeamUtility.SetPartnerTeamData(GameStateManager.Instance.OpponentTeam);

		//２．ボタン制御（通常編成の場合は最初有効化,Callback登録）
		CenterButton.gameObject.transform.parent.gameObject.SetActive(false);

		// 決定
		EventDelegate.Add(RightButton.onFinish, SaveChack);
		// Decide uses the same SaveChack flow as normal edit.
		RightButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_DECIDE");
		
		// 戻る
		LeftButtonLabel.gameObject.transform.parent.gameObject.SetActive(true);
		// The left button returns through BackStep. In the Main step this keeps the raid match
		// type and exits through EndEdit.
		EventDelegate.Add(LeftButton.onFinish, delegate { BackStep(); });
		// Labelled Back here, where normal edit labels it Cancel.
		LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_BACK");

		//AndroidBackKey
		GameStateManager.Instance.CallBackAndroidKey = delegate { BackStep(); };


		//４．データの初期化
		//パーティ編成メンバーの編成データ送付(All,  User or Partner)
		TeamUtility.TeamDataListClear();
		// The current quarter number is cast directly to QuarterType and stored as the previous
		// quarter type.
		TeamUtility.PrevQuarterType = (GameDecisions.StateTypes.QuarterType)GameStateManager.Instance.CurrentQuaterNumber;
		// Both rosters are loaded after the data lists are cleared, so neither keeps entries from
		// an earlier setup.
		TeamUtility.SetAllUserPlayerData(GameStateManager.Instance.UserPlayers.Value.ToArray());
		// The opponent roster comes from GameStateManager.OpponentPlayers.
		TeamUtility.SetAllOpponentPlayerData(GameStateManager.Instance.OpponentPlayers.ToArray());


		//５．メンバー一覧の初期化 
		m_memberList.initTableView(new ArrayList(SortStartingMember()), m_indicesList, 0);

		// Called once after the list is built; the same (false, true) pair is used when the
		// save/load and tactics windows close.
		m_teamBase.ChangeDrawSubWindow(false, true);
		Debug.LogWarning("Only Raid Team Organization Button");
	}

	/// <summary>
	/// Match時に呼ばれるSetup
	/// </summary>
	private void SetMatchingTeamOrganization()
	{
		//base.Awakeより先に入った場合ObjectExceptionになるので、Activeは変えないように変更。
		//一度活性化だけして、後ですぐに無効化する。
		//Awake->OnEnableの順番がUnityの仕様で確定しているので、Organの初期化はOKのはず
		//※Framework.UI.OrganizationMaster.Addon.cs -> Updateは自分でEnableチェックしているからOK)
		//１．目的編集
		m_teamBase = m_gameOrganization;
		// Match-time editing always goes through m_gameOrganization.
		m_teamOrganization.gameObject.SetActive(false);

		//２．ボタン制御（通常編成の場合は最初有効化,Callback登録）
		EventDelegate.Add(RightButton.onFinish, () => {
            // A drag in progress cancels the press completely, so no dialog appears.
            if (m_teamBase.IsOnDragPlayerModel())
            {
                return;
            }
            // Two checks: CheckRaritySinglePlayer must pass, and then either CheckRarity passes or
            // the tutorial is still running. If either fails, the same rarity-limit dialog is
            // shown.
            if (TeamUtility.CheckRaritySinglePlayer())
            {
                if (TeamUtility.CheckRarity() || !GameStateManager.Instance.IsFinishTutorial)
                {
                    // During the tutorial the press counts only while a tutorial is active, and it
                    // moves the tutorial on before the match starts.
                    if (!GameStateManager.Instance.IsFinishTutorial)
                    {
                        if (!TutorialManager.Instance.IsActiveTutorial()) { return; }
                        TutorialManager.Instance.ShowMatchTutorial();
                    }

                    // m_isNextButtonpush blocks a second start when onFinish fires again. Nothing
                    // in this class clears it, so it stays set for the rest of the scene.
                    if (m_isNextButtonpush) { return; }

                    m_isNextButtonpush = true;
                    // The edited team is written back and pushed to TeamUtility before the scene
                    // change starts.
                    SaveMatchTeamData();

                    // The Android back callback is cleared before the scene change starts.
                    GameStateManager.Instance.CallBackAndroidKey = null;
                    TeamUtility.IsUserTeam = true;
                    // MatchStart runs inside SceneChange's callback, using the match type still
                    // stored in TeamUtility.
                    m_teamBase.SceneChange(delegate () { MatchGame.Instance.MatchStart(TeamUtility._MatchType); });
                }
                else
                {
                    SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManager.Change("TEAM_SET_RARITY_MAX_MESSAGE"), delegate ()
                    {
                        SimpleDialogManager.Instance.Exit();
                    }, null);
                }
            }
            else
            {
                SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManager.Change("TEAM_SET_RARITY_MAX_MESSAGE"), delegate ()
                {
                    SimpleDialogManager.Instance.Exit();
                }, null);
            }
        });

		// The opponent team is set in both branches below, since the list and models may switch to
		// the partner side.
		TeamUtility.SetPartnerTeamData(GameStateManager.Instance.OpponentTeam);
		// The pre-match branch runs before the first quarter. The else branch handles editing
		// between quarters.
		if (TeamUtility.IsBeforeMatch)
		{
			//Nile/Lilyで試合前の編成時に行うOrganizationの初期化
			if (TeamUtility._MatchType != GameDecisions.StateTypes.MatchType.NotMatch)
			{
				// Tiredness is cleared only when a real match type is set. Plain edits reach this
				// method only during the tutorial.
				GameDecisions.GamePlayerUtillity.ClearPlayersTiredness();
			}
			// Clears the team data lists before they are refilled for this match.
			TeamUtility.TeamDataListClear();

			SoundManager.instance.PlayBgm(2,true);         

			// The decide button starts the match here.
			RightButtonLabel.text = DataBase.TextDataManager.Change("COMMON_GAME_START");

			CenterButton.gameObject.transform.parent.gameObject.SetActive(false);

			// Outside the tutorial the left button and the Android back key go back. During the
			// tutorial both are removed, so the player cannot leave.
			if(GameStateManager.Instance.IsFinishTutorial)
			{
				LeftButtonLabel.gameObject.transform.parent.gameObject.SetActive(true);
				EventDelegate.Add(LeftButton.onFinish, delegate { BackStep(); });
				LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_BACK");
				
				GameStateManager.Instance.CallBackAndroidKey = delegate { BackStep(); };
			}
			else
			{
				LeftButtonLabel.gameObject.transform.parent.gameObject.SetActive(false);
			}

			//４．データの初期化
			//パーティ編成メンバーの編成データ送付(All,  User or Partner)
			TeamUtility.PrevQuarterType = (GameDecisions.StateTypes.QuarterType)GameStateManager.Instance.CurrentQuaterNumber;
			// Fills the user roster again, which the tutorial path in Start had cleared.
			TeamUtility.SetAllUserPlayerData(GameStateManager.Instance.UserPlayers.Value.ToArray());
			// Loads the opponent roster for the match from GameStateManager.OpponentPlayers.
			TeamUtility.SetAllOpponentPlayerData(GameStateManager.Instance.OpponentPlayers.ToArray());

			//５．メンバー一覧の初期化 
			m_memberList.initTableView(new ArrayList(SortStartingMember()), m_indicesList, 0);
		}
		else
		{
			// Only a return from Match advances the quarter counter; a return from PlayByPlay
			// leaves it unchanged.
			if (GameStateManager.Instance.PrevScene == GameScene.Match)
			{
				++GameStateManager.Instance.CurrentQuaterNumber;
			}

			// The decide button moves on to the next quarter.
			RightButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_NEXT");

			//１と４クォーター間の編成時に行うOrganizationの初期化
			if (GameStateManager.Instance.IsFinishTutorial)
			{
				// Outside the tutorial the center button opens play-by-play, and the left button
				// switches between stats and back according to m_isStatsDraw.
				CenterButton.gameObject.transform.parent.gameObject.SetActive(true);
                

				EventDelegate.Add(CenterButton.onFinish, delegate
				{
                    if (m_teamBase.IsOnDragPlayerModel())
                    {
                        return;
                    }

                    // The fade finishes before the team is saved and the scene changes.
                    FadeManager.Instance.FadeOut(0.5f, delegate
					{
						SaveMatchTeamData();

						// The counter is stepped back one before PlayByPlay loads. Together with
						// the increment on entry from Match, this restores the value the Match
						// scene left.
						--GameStateManager.Instance.CurrentQuaterNumber;
						GameStateManager.Instance.GotoScene(GameScene.PlayByPlay, false);
					});
				});

				EventDelegate.Add(LeftButton.onFinish, delegate 
				{
					if(m_teamBase.IsOnDragPlayerModel())
					{
						return;
					}

					// While no sub-window is open the left button opens stats. Otherwise it acts
					// as back.
					if (m_isStatsDraw) { OnStatsWindowDraw();}
					else { BackStep();}
				});


				//AndroidBackKey
				GameStateManager.Instance.CallBackAndroidKey = delegate 
				{
					// The hardware back key is ignored while m_isStatsDraw is true, which is the
					// case when no sub-window opened from this screen is showing.
					if (!m_isStatsDraw)
					{
						BackStep();
					}
				};

				// Labels for the between-quarters layout: stats on the left, play-by-play in the
				// center.
				LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_STATS");
				CenterButtonLabel.text = DataBase.TextDataManager.Change("COMMON_CATEGORY_PLAYBYPLAY");
			}
			else
			{
				// In the tutorial only the decide button stays visible between quarters.
				CenterButton.gameObject.transform.parent.gameObject.SetActive(false);
				LeftButtonLabel.gameObject.transform.parent.gameObject.SetActive(false);
			}

			// The user roster is rebuilt from TeamUtility.SearchPlayerId(false), not from the full
			// server roster.
			TeamUtility.SetAllUserPlayerData(TeamUtility.SearchPlayerId(false));
			TeamUtility.SetAllOpponentPlayerData(GameStateManager.Instance.OpponentPlayers.ToArray());

			// Recommend(false) runs only outside the tutorial, so tutorial lineups stay as they
			// were set up.
			if( GameStateManager.Instance.IsFinishTutorial )
			{
				RecommendWindowObject.GetComponent<RecommendMemberSetting>().RecommendClass.Recommend(false);
			}

			// Only the tutorial's quarter 3 uses the alternate list mode (last argument 1) and
			// restricts taps with TutorialListSetting.
			if (GameStateManager.Instance.CurrentQuaterNumber == 3 && !GameStateManager.Instance.IsFinishTutorial)
			{
				//１－３間のみのセットアップ
				m_memberList.initTableView(new ArrayList(SortStartingMember()), m_indicesList, 1);
				// Must run after initTableView so that the pooled list items already exist when
				// their colliders are changed.
				TutorialListSetting();
			}
			else
			{
				//１－４間のみのセットアップ
				m_memberList.initTableView(new ArrayList(SortStartingMember()), m_indicesList, 0);
			}
		}
	}

	/// <summary>
	/// シーンの初期化
	/// </summary>
	/// <returns></returns>
	private IEnumerator InitialScene()
	{
		// m_isRun is set only inside the StartGame callback, and m_isRunEnd only at the end here,
		// so the body runs at most once.
		if(m_isRun && !m_isRunEnd)
		{
			//表示物オブジェクトのActive初期化
			TacticsWindowObject.SetActive(false);
			TeamSaveLoadGroup.SetActive(false);
			// The stats window is hidden through its Active property, like the other sub-windows
			// hidden above.
			StatsWindowObject.Active = false;

			// Sets up the UIRoot scale kept for the UI that stays under the game.
			backScale.Setup();

			//最初には必ず表示する
			if ((TeamUtility.IsBeforeChampionshipEntry || TeamUtility.IsNormalEdit) && GameStateManager.Instance.IsFinishTutorial)
			{
				// Normal or pre-championship edit outside the tutorial. The setup routine chooses
				// m_teamBase, so Init must follow it.
				SetBeforeMatchTeamOrganization();
				// Hands this scene to the chosen organization object once the setup routine has
				// assigned it.
				m_teamBase.Init(this);
			}
			else if (GameStateManager.Instance.IsFinishTutorial && TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.Raid && GameStateManager.Instance.PrevScene == GameScene.SpecialMatch)
			{
				// The raid path also sets the header and hides every skip button after Init.
				SetBeforeRaidMatchTeamOrganization();
				m_teamBase.Init(this);
				m_teamBase.SetHeader(true, false);

				// Skip buttons stay hidden for the rest of the raid edit.
				m_teamBase._TeamButtonAccess.SetActiveAllSkipButton(false);
			}
			else
			{
				//通常編成準備画面(Match時の編成時に呼ばれるSetup)
				SetMatchingTeamOrganization();
				// All remaining cases, including every tutorial run, go through the in-match
				// setup.
				m_teamBase.Init(this);
			}

			// Lets the organization object record the open sub-window in m_eStep, so BackStep
			// knows what to close.
			m_teamBase.StepChange = StepChange;
			// ListReset keeps the search order only when a position is selected, or when the sort
			// type is neither None nor Stamina_Bench. Otherwise it falls back to starters and
			// bench first. BackStep's MemberSort case uses the same rule.
			m_teamBase.ListReset = delegate
			{
				// Read once per reset, so both checks below use the same search state.
				SearchPopupGroup tempSearch = SearchWindowComponent;

				// For the opponent side the list always falls back to lineup-first order, whatever
				// the search settings are.
				if (m_teamBase.IsUser)
				{
					if (tempSearch.IsSelectPosition || (tempSearch.SearchConditionIndex != SearchPopupGroup.PlayerSortType.None && tempSearch.SearchConditionIndex != SearchPopupGroup.PlayerSortType.Stamina_Bench))
					{
						// Keeps the order the search left in _UserPlayerDataArray.
						m_memberList.setOriginalData(new ArrayList(TeamUtility._UserPlayerDataArray), true);
					}
					else
					{
						// SortStartingMember also writes its result back to TeamUtility as a side
						// effect.
						m_memberList.setOriginalData(new ArrayList(SortStartingMember()), true);
					}
				}
				else
				{
					// The opponent list is always rebuilt in lineup-first order.
					m_memberList.setOriginalData(new ArrayList(SortStartingMember()), true);
				}
				// setOriginalData only swaps the data; this call redraws the list.
				m_memberList.refreshTableView();
			};

			// OnPlayerDetail hides the main group and sets the PlayerDetail step when the
			// organization object opens a player's detail.
			m_teamBase.SetCallback(OnPlayerDetail);
			// These three subscriptions are removed in OnDestroy from the same m_teamBase.
			m_memberList.InfiniteItemItemIsClickedEvent += m_teamBase.OnClickListItem;
			m_memberList.InfiniteItemItemIsDragEvent += m_teamBase.OnDragList;
			m_memberList.InfiniteItemItemIsButtonPushEvent += OnPush;

			// Gives the organization object the list it drives.
			m_teamBase.SetListCreator(m_memberList);

			//MemberListのリフレッシュを待つ			
			while(m_memberList.IsFinishedRefresh)
			{
				// Loops one frame at a time for as long as IsFinishedRefresh stays true.
				yield return (true);
			}

			//バブリングを回避するためにLocalデータベースからサーバから送信して更新したPacketデータに改変する。　//TSボタンとリストのデータ再取得
			yield return StartCoroutine( m_teamBase.SetupPlayer(TeamUtility._UserTeamData, true) );


			// Marks setup as done, so this body never runs again.
			m_isRunEnd = true;//一回だけの処理

			// Setup is complete, so the organization-update flag set in Start is cleared.
			GameStateManager.Instance.IsStartUpdateOrganization = false;

			// Removes the loading display shown in Start.
			LoadingManager.Instance.DestroyObj();
		}
	}

	/// <summary>
	/// キラーの使われているUI初期化
	/// </summary>
	public void ResetKillerEffect()
	{
		// Hides every entry, whatever was shown before.
		int length = mKillerPlayerEffects.Length;
		for (int i = 0; i < length; i++)
		{
			mKillerPlayerEffects[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shows the effect for slot index only in a raid match, for a positive id that IsKillerPlayer
	/// accepts; if any check fails, that slot is hidden. The shown effect is offset from the given
	/// local position, for example (100, 0, 0) becomes (100, 20, 50).
	/// </summary>
	public void SetKillerPlayerEffect(int index, int userPlayerId, Vector3 position)
	{
		bool flag = false;

		if (TeamUtility.IsRaidMatch == false)
			flag = true;

		if (userPlayerId <= 0)
			flag = true;

		if (!PlayerDataUtility.IsKillerPlayer(userPlayerId))
			flag = true;

		if (flag)
		{
			mKillerPlayerEffects[index].SetActive(false);
			return;
		}

		// The offset is applied to the copy passed in, so the caller's vector is unchanged.
		position.y += 20.0f;
		position.z += 50.0f;
		mKillerPlayerEffects[index].SetActive(true);
		mKillerPlayerEffects[index].transform.localPosition = position;
	}

	public void CallTutorialModelActive()
	{
		// Each call switches on the next starter's model and animation, slots 1 to 5 in order.
		// After the fifth call m_count is 5 and further calls do nothing, because only this method
		// changes it.
		switch (m_count)
		{
			case 0:
				// Shows the slot 1 starter's model and changes its animation, then advances
				// m_count to the next slot.
				m_teamBase.TeamPlayerSetting.UserPlayerModdelAcitveControlOnec(true, TeamUtility._UserTeamData.user_player_id1);
				m_teamBase.TeamPlayerSetting.AnimationChangeOnec(TeamUtility._UserTeamData.user_player_id1, true);
				m_count++;
				break;
			case 1:
				m_teamBase.TeamPlayerSetting.UserPlayerModdelAcitveControlOnec(true, TeamUtility._UserTeamData.user_player_id2);
				m_teamBase.TeamPlayerSetting.AnimationChangeOnec(TeamUtility._UserTeamData.user_player_id2, true);
				m_count++;
				break;
			case 2:
				m_teamBase.TeamPlayerSetting.UserPlayerModdelAcitveControlOnec(true, TeamUtility._UserTeamData.user_player_id3);
				m_teamBase.TeamPlayerSetting.AnimationChangeOnec(TeamUtility._UserTeamData.user_player_id3, true);
				m_count++;
				break;
			case 3:
				m_teamBase.TeamPlayerSetting.UserPlayerModdelAcitveControlOnec(true, TeamUtility._UserTeamData.user_player_id4);
				m_teamBase.TeamPlayerSetting.AnimationChangeOnec(TeamUtility._UserTeamData.user_player_id4, true);
				m_count++;
				break;
			case 4:
				m_teamBase.TeamPlayerSetting.UserPlayerModdelAcitveControlOnec(true, TeamUtility._UserTeamData.user_player_id5);
				m_teamBase.TeamPlayerSetting.AnimationChangeOnec(TeamUtility._UserTeamData.user_player_id5, true);
				m_count++;
				break;
		}
	}

	/// <summary>
	/// Locks the member list in the tutorial's quarter 3, so only the bench-slot-1 player can be
	/// tapped and the list cannot scroll.
	/// </summary>
	public void TutorialListSetting()
	{
		// Repeats InitialScene's condition, so calls made at any other time do nothing.
		if (GameStateManager.Instance.CurrentQuaterNumber == 3 && !GameStateManager.Instance.IsFinishTutorial)
		{

			foreach (Transform itemTransform in m_memberList.ItemPool)
			{
				// Pooled items that are not in use are skipped.
				if (!itemTransform.gameObject.activeSelf) continue;

				MemberListItem memberItem = itemTransform.GetComponent<MemberListItem>();

				// Every collider is turned off first and then only the bench-slot-1 row is turned
				// back on.
				memberItem.setBoxColliderEnable(false);
				if (memberItem.UserPlayerID == TeamUtility._UserTeamData.user_player_id_bench1)
				{
					memberItem.setBoxColliderEnable(true);
				}
			}
			// Scrolling is disabled, so the one enabled row stays in view.
			m_memberList.ScrollView.enabled = false;
		}
	}

	/// <summary>
	/// Copies the edited team over the first GameStateManager team, keeping that team's id and
	/// forcing team number 1, and then passes it with the opponent to SetAllTeamData for the
	/// current quarter.
	/// </summary>
	private void SaveMatchTeamData()
	{
		// The server's team id is kept, so the copy below does not replace it with a different
		// one.
		TeamUtility._UserTeamData.user_team_id = GameStateManager.Instance.UserTeams.Value[0].user_team_id;
		TeamUtility._UserTeamData.team_no = 1;
		// GameStateManager's team is overwritten, so later scenes see the edited lineup and
		// tactics.
		GameStateManager.Instance.UserTeams.Value[0].CopyFrom(TeamUtility._UserTeamData);
		// The current quarter number is cast directly to QuarterType.
		TeamUtility.SetAllTeamData((GameDecisions.StateTypes.QuarterType)GameStateManager.Instance.CurrentQuaterNumber, GameStateManager.Instance.UserTeams.Value[0], GameStateManager.Instance.OpponentTeam);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// Skips the whole match after the single-player rarity check passes. Unlike the start button,
	/// CheckRarity is not consulted.
	/// </summary>
	public void OnAllSkip()
	{
        if (m_teamBase.IsOnDragPlayerModel())
        {
            return;
        }

        if (TeamUtility.CheckRaritySinglePlayer())
        {
            // Called here with the old first team; SaveMatchTeamData then calls it again with the
            // edited one.
            TeamUtility.SetAllTeamData((GameDecisions.StateTypes.QuarterType)GameStateManager.Instance.CurrentQuaterNumber, GameStateManager.Instance.UserTeams.Value[0], GameStateManager.Instance.OpponentTeam);

            SaveMatchTeamData();

            FadeManager.Instance.FadeOut(0.5f, delegate
            {
                LoadingManager.Instance.SceneChangeLoadingDraw();
                // The quarter is reset to 0 before the skipped match starts.
                GameStateManager.Instance.CurrentQuaterNumber = 0;
                // Runs only after the 0.5 s fade has finished and the loading display is up.
                StartCoroutine(AllSkipCoroutine());
            });
        }
        else
        {
            SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManager.Change("TEAM_SET_RARITY_MAX_MESSAGE"), delegate ()
            {
                SimpleDialogManager.Instance.Exit();
            }, null);
        }

	}

	/// <summary>
	/// Waits one frame so the loading display can appear, then sets the global all-skip flag and
	/// starts the match.
	/// </summary>
	private IEnumerator AllSkipCoroutine()
	{
		yield return 0;
		// The flag is set before MatchStart, so the match starts with all-skip already on.
		GameDecisions.GameDecision.m_isAllSkip = true;
		MatchGame.Instance.MatchStart(TeamUtility._MatchType);
		yield return true;
	}

	/// <summary>
	/// メンバーのスタメンベンチを先頭にし、残りをIDが若い順に並べるメソッド
	/// </summary>
	/// <returns>ソート済みNetwork.UserPlayerData[]で帰ってくる</returns>
	public Network.UserPlayerData[] SortStartingMember()
	{
		// Uses the user roster or the opponent roster, depending on which side the organization
		// object shows.
		Network.UserPlayerData[] startingMember = m_teamBase.IsUser ? TeamUtility._UserPlayerDataArray : TeamUtility._OpponentPlayerDataArray;
		List<Network.UserPlayerData> SortMember = new List<Network.UserPlayerData>();

		// All player ids placed in the lineup, starters and bench, for the side being shown.
		int[] TotalList = m_teamBase.IsUser ? TeamUtility.GetTeamMemberArray(TeamUtility._UserTeamData, UserTeamCategory.All): TeamUtility.GetTeamMemberArray(TeamUtility._PartnerTeamData, UserTeamCategory.All);

		// Keeps only players not already in the lineup. Each player is checked against every
		// lineup id.
		for (int i = 0; i < startingMember.Length; ++i)
		{
			bool flag = false;
			for (int j = 0; j < TotalList.Length; ++j)
			{
				if(startingMember[i].user_player_id == TotalList[j])
				{
					flag = true;
					break;
				}
			}
			if (flag == false)
			{
				SortMember.Add(startingMember[i]);
			}
		}
		// Ascending by id through subtraction. For ids 12 and 7 the result is 5, so 7 comes first.
		SortMember.Sort(delegate (Network.UserPlayerData a, Network.UserPlayerData b) { return a.user_player_id - b.user_player_id; });
		// Lineup players go in front, in the order SearchPlayerId returns them.
		SortMember.InsertRange(0, m_teamBase.IsUser ? TeamUtility.SearchPlayerId(TeamUtility._UserTeamData, false, true) : TeamUtility.SearchPlayerId(TeamUtility._PartnerTeamData, false, false));
		// The sorted array is written back to TeamUtility, so later reads of the roster arrays see
		// this order.
		if (m_teamBase.IsUser)
		{
			TeamUtility.SetAllUserPlayerData(SortMember.ToArray());
		}
		else
		{
			TeamUtility.SetAllOpponentPlayerData(SortMember.ToArray());
		}

		return SortMember.ToArray();
	}

	/// <summary>
	/// リストの区切りを対策するメソッド
	/// </summary>
	public void SetListSectionData()
	{
		// Rebuilds the section start indices every time, starting with 0.
		m_indicesList.Clear();
		m_indicesList.Add(0);
		// Number of lineup players beyond five.
		int appendData = m_teamBase.IsUser ? TeamUtility.SearchPlayerId(TeamUtility._UserTeamData, false, true).Length - 5 : TeamUtility.SearchPlayerId(TeamUtility._PartnerTeamData, false, false).Length - 5;
		// For a lineup of 8: appendData is 3, giving [0, 4, 6]. For exactly 5: appendData is 0,
		// giving [0, 4].
		if (appendData != 0)
		{
			m_indicesList.Add(4);
		}
		m_indicesList.Add(4 +(appendData != 0 ? appendData - 1 : 0));
		// The new indices are handed to the list and then to the organization object.
		m_memberList.setSectionIndices(m_indicesList);
		m_teamBase.SetListCreator(m_memberList);
	}

	/// <summary>
	/// Resets static TeamUtility state and unsubscribes the list events, so the next entry to this
	/// scene starts clean.
	/// </summary>
	private void OnDestroy()
	{
		// Static TeamUtility flags outlive the scene, so they are reset here.
		TeamUtility.RarityLimit = 0;
		TeamUtility.IsBeforeChampionshipEntry = false;
		m_isRun = false;
		m_isRunEnd = false;
		TeamUtility.DataClear();
		// Removes the same handlers InitialScene added, through the same m_teamBase.
		m_memberList.InfiniteItemItemIsClickedEvent -= m_teamBase.OnClickListItem;
		m_memberList.InfiniteItemItemIsDragEvent -= m_teamBase.OnDragList;
		m_memberList.InfiniteItemItemIsButtonPushEvent -= OnPush;
		// The list is emptied and its reference dropped.
		if (m_indicesList != null)
		{
			m_indicesList.Clear();
			m_indicesList.TrimExcess();
			m_indicesList = null;
		}
		//一時保存したデータをリセットする
		if (GameStateManager.IsExists)
		{
			// Skipped when GameStateManager no longer exists during teardown.
			GameStateManager.Instance.NeedMasterDataUpdate = false;
			GameStateManager.Instance.NeedOperationDataUpdate = false;
		}
	}

	/// <summary>
	/// サーバーに保存したチームの出場メンバー、戦術が変更されたかどうかをチェックするメソッド
	/// </summary>
	/// <returns></returns>
	private bool IsChangeCheck()
	{
		// A tactics difference alone counts as a change.
		if (TeamUtility._UserTeamData.tactics_id != GameStateManager.Instance.UserTeams.Value[0].tactics_id)
		{
			return true;
		}

		// Compares slot by slot against the saved team, so the same players in different slots
		// also count as a change.
		int[] state = TeamUtility.GetTeamMemberArray(GameStateManager.Instance.UserTeams.Value[0],UserTeamCategory.All);
		int[] currentMembers = TeamUtility.GetTeamMemberArray(UserTeamCategory.All);
		for (int i = 0; i < state.Length; i++)
		{
			if (state[i] != currentMembers[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// このクラスの終了処理を行うメソッド。
	/// </summary>
	private void EndEdit()
	{       
		// Team data is reset before leaving, whichever scene comes next.
		GameStateManager.Instance.ResetCurrentTeamData();
		//前のシーンによって飛ばす状態を変更
		if (TeamUtility.IsBeforeChampionshipEntry || TeamUtility.IsBeforeMatch)
		{
			// Championship-entry and pre-match edits go back to the previous scene; other cases go
			// to Top.
			GameStateManager.Instance.GotoPrevScene();
		}
		else
		{
			GameStateManager.Instance.GotoScene(GameScene.Top, true);
		}
	}

	/// <summary>
	/// メインで表示している物のアクティブ制御のメソッド。他のパネルを表示している時に必要。
	/// </summary>
	/// <param name="in_isActive">制御するのがActiveならtrue、NotActiveならfalseを入れる。</param>
	private void MainGroupActiveControl(bool in_isActive)
	{
		// Toggles the member display, the tactics/help/save button row and the front panel
		// together.
		TeamMemberGroup.SetActive(in_isActive);
		ButtonGroup.SetActive(in_isActive);
		FrontObject.SetActive(in_isActive);
	}

	/// <summary>
	/// 編成パーティーを決定した際のメソッド
	/// </summary>
	public void SaveChack()
	{
        // A drag in progress cancels the press without a dialog.
        if (m_teamBase.IsOnDragPlayerModel())
        {
            return;
        }

        // When CheckRarity passes, a two-button confirmation appears; its right button saves
        // through OnOK and its left button cancels through OnCancel.
        if (TeamUtility.CheckRarity())
		{
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO, DataBase.TextDataManager.Change("TEAM_DATA_SAVE_MOVE_MESSAGE"), OnOK, OnCancel);
			// The default button labels are replaced with Cancel and Save.
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.LEFT, DataBase.TextDataManager.Change("COMMON_BUTTON_CANCEL"));
			SimpleDialogManager.Instance.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, DataBase.TextDataManager.Change("TEAM_DATA_SAVE"));
			// The (true, false) state stays in place while the dialog is open; OnCancel switches
			// to (false, true).
			m_teamBase.ChangeDrawSubWindow(true, false);

		}
		else
		{
			// A failed rarity check shows a single-button message and does nothing else.
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DataBase.TextDataManager.Change("TEAM_SET_RARITY_MAX_MESSAGE"), delegate () {
				SimpleDialogManager.Instance.Exit();
			}, null);
		}
	}

	private void particleDraw()
	{
		Debug.Log("***********************************************/n*******************************************ここ！");
		// The lineup in order: indices 0 to 4 are starters and the rest are bench.
		Network.UserPlayerData[] temporary = TeamUtility.SearchPlayerId(TeamUtility._UserTeamData, false);

		// Starters are 0 to 4; otherwise the range is index 5 to the end. With 8 lineup players
		// the bench range is 5 to 7.
		int i = m_teamBase.IsStartingMember ? 0 : 5;

		int count = m_teamBase.IsStartingMember ? 5 : temporary.Length;

		List<TweenAlpha> alpha = new List<TweenAlpha>();

		PlayerDrawData pDD = null;

		for (; i < count; i++)
		{
			Network.UserPlayerData userPlayer = temporary[i];

			DataBase.PlayerData temporaryPlayerData = DataBase.Players.Get(userPlayer.player_id);

			// Gets the draw data from the on-screen model of that player.
			pDD = m_teamBase.TeamPlayerSetting.GetDataObj(true, userPlayer.user_player_id).GetComponent<PlayerDrawData>();

			TweenAlpha tA = pDD.TacticsIconAlpha;

			// The tactics icon is shown when the player's type id equals the current team's
			// tactics id, or equals 6.
			if (temporaryPlayerData.player_type_id == (TeamUtility.IsUserTeam ? TeamUtility._UserTeamData.tactics_id : TeamUtility._PartnerTeamData.tactics_id) || temporaryPlayerData.player_type_id == 6)
			{
				tA.gameObject.SetActive(true);
				if (tA.gameObject.activeSelf)
				{
					alpha.Add(tA);
				}
			}
			else
			{
				tA.gameObject.SetActive(false);
			}
		}

		// Each collected fade tween is restarted from its beginning, so the icons fade in again.
		if (alpha.Count != 0)
		{
			foreach (TweenAlpha Temp in alpha)
			{
				Temp.enabled = true;
				Temp.ResetToBeginning();
				Temp.PlayForward();
			}
		}
	}

	/// <summary>
	/// 前のステップに戻るメソッド
	/// </summary>
	public void BackStep(bool in_isResetting = true)
	{
        // While a drag is in progress, back only works from player detail.
        if (m_teamBase.IsOnDragPlayerModel() && m_eStep != eTeamSceneStep.PlayerDetail)
        {
            return;
        }

		switch (m_eStep)
		{
			case eTeamSceneStep.SaveLoad:
				// Slides the save/load group out. The rest of the close runs when the tween
				// finishes, added as a one-shot handler so handlers do not pile up.
				TwSaveLoadObjPos.enabled = true;

				TwSaveLoadObjPos.PlayReverse();

				EventDelegate.Add(TwSaveLoadObjPos.onFinished, delegate
				{
					//子データの中身を消して、下にスクロールバーを初期化
					for (int i = 0; i < TeamDataAccessArray.Count; i++)
					{
						// Clears each save slot row before hiding the group.
						TeamDataAccessArray[i].Reset();
					}

					TeamSaveLoadGroup.SetActive(false);
					m_teamBase.ChangeDrawSubWindow(false, true);

					MainGroupActiveControl(true);
					RightButton.gameObject.transform.parent.gameObject.SetActive(true);
					// In the between-quarters layout the center button and the stats mode come
					// back; otherwise ButtonLabelChange restores the label.
					if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
					{
						CenterButton.gameObject.transform.parent.gameObject.SetActive(true);
						m_isStatsDraw = true;
						LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_STATS");
					}
					else
					{
						ButtonLabelChange(false);
					}

					AnimationSetting();
					// Main is set only when the tween finishes, so until then m_eStep still reads
					// SaveLoad.
					m_eStep = eTeamSceneStep.Main;
				}, true);
				break;
			// From Main, back leaves the scene only when not coming from PlayByPlay or Match.
			// In-match edits stay here.
			case eTeamSceneStep.Main:
				//前の画面をプレイバイプレイかメンバー一覧以外にしたら戻る
				if (GameStateManager.Instance.PrevScene != GameScene.PlayByPlay
					&& GameStateManager.Instance.PrevScene != GameScene.Match)
				{
					// A raid keeps its match type, so EndEdit and later scenes still see the raid.
					if (!TeamUtility.IsRaidMatch)
					{
						TeamUtility._MatchType = GameDecisions.StateTypes.MatchType.NotMatch;
					}
					EndEdit();
				}
				break;
			case eTeamSceneStep.MemberSort:

				// OnStatsWindowDraw and similar callers pass false, which keeps the current list
				// order.
				if (in_isResetting)
				{
					SearchPopupGroup tempSearch = SearchWindowComponent;

					if (tempSearch.IsSelectPosition || (tempSearch.SearchConditionIndex != SearchPopupGroup.PlayerSortType.None && tempSearch.SearchConditionIndex != SearchPopupGroup.PlayerSortType.Stamina_Bench))
					{
						m_memberList.setOriginalData(new ArrayList(TeamUtility._UserPlayerDataArray), true);
					}
					else
					{
						m_memberList.setOriginalData(new ArrayList(SortStartingMember()), true);
					}
					m_memberList.refreshTableView();
				}

				// Models and data are rebuilt from the team of whichever side is shown.
				m_teamBase.SetUpPlayerData(m_teamBase.IsUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData, m_teamBase.IsUser);

				SearchWindowObject.SetActive(false);
				// Closes with (false, false), unlike the windows that close with (false, true).
				m_teamBase.ChangeDrawSubWindow(false,false);

				MainGroupActiveControl(true);
				m_eStep = eTeamSceneStep.Main;
				break;
			// The tactics window runs its own cancel first; the main view is restored in its
			// callback.
			case eTeamSceneStep.Tactics:

				TacticsWindowObject.GetComponent<TacticsSetting>().Cancel(delegate ()
				{

					//戻った時は更新のみをかける
					TacticsWindowObject.GetComponent<TacticsSetting>().Kill();
					TacticsWindowObject.SetActive(false);
					m_teamBase.ChangeDrawSubWindow(false, true);
					MainGroupActiveControl(true);

					RightButton.gameObject.transform.parent.gameObject.SetActive(true);
					if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
					{
						CenterButton.gameObject.transform.parent.gameObject.SetActive(true);
						m_isStatsDraw = true;
						LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_STATS");
					}
					else
					{
						ButtonLabelChange(false);
					}
					//アニメーションを全て待機にして、alpha値を変動させて、再設置させる。
					AnimationSetting();

					// The tactics button shows the user's tactics id, which the window may have
					// changed.
					m_teamBase._TeamButtonAccess.SetTacticsId(true,TeamUtility._UserTeamData.tactics_id);

					// Replays the tactics icons for the players shown, matching the tactics now
					// set.
					particleDraw();
					m_eStep = eTeamSceneStep.Main;
					// During the tutorial, returning from tactics moves the tutorial on.
					if (!GameStateManager.Instance.IsFinishTutorial)
					{
						TutorialManager.Instance.ShowMatchTutorial();
					}
				});

				break;
			case eTeamSceneStep.Stats:
				// The stats window plays its close animation first; the step changes only when it
				// completes.
				StatsWindowObject.OnAnimReverse(delegate
				{
					StatsWindowObject.Active = false;
					m_teamBase.ChangeDrawSubWindow(false, true);
					// The left button goes back to opening stats.
					m_isStatsDraw = true;
					m_eStep = eTeamSceneStep.Main;
				});

				break;
			case eTeamSceneStep.Recommendation:

				// Rebuilds the list and models asynchronously to match the recommended lineup.
				if (in_isResetting)
				{
					StartCoroutine(UpdateTeamOrgan());
				}

				// Totals and the tactics icon are refreshed at once, before that rebuild finishes.
				m_teamBase._TeamButtonAccess.SetTotalData(true,false);
				m_teamBase._TeamButtonAccess.SetTacticsId(true,TeamUtility._UserTeamData.tactics_id);

				RecommendWindowObject.SetActive(false);
				m_teamBase.ChangeDrawSubWindow(false, false);
				m_eStep = eTeamSceneStep.Main;
				break;
			case eTeamSceneStep.PlayerDetail:

				// Restores the bottom buttons that OnPush hid.
				RightButton.gameObject.transform.parent.gameObject.SetActive(true);
				if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
				{
					CenterButton.gameObject.transform.parent.gameObject.SetActive(true);
					m_isStatsDraw = true;
					LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_STATS");
				}
				else
				{
					ButtonLabelChange(false);
				}
				//メニューボタンを非表示
				GrandMenuManager.Instance.TopSet.SetActive(false);
				m_teamBase.ChangeDrawSubWindow(false, true);

				ButtonLabelChange(false);
				// Called with null player data and false in the third argument, where OnPush
				// passes real data and true.
				StartCoroutine(m_teamBase.DrawPlayerDetail(null, null, false, true));
				MainGroupActiveControl(true);

				AnimationSetting();

				m_eStep = eTeamSceneStep.Main;
				break;
			// The step is not changed here; SimpleStatusGroup decides whether a selection popup or
			// the whole panel closes.
			case eTeamSceneStep.SimpleStatus:
				if (_SimpleStatusGroup.IsSelectItemOpen)
				{
					_SimpleStatusGroup.OnClosePopupCancel();
				}
				else
				{
					_SimpleStatusGroup.OnClose();
				}
				break;
			// Cancels the pending player change and returns to Main.
			case eTeamSceneStep.ChangePlayer:
				m_teamBase.OnClickCancel();
				m_eStep = eTeamSceneStep.Main;
				break;
		}

	}

	/// <summary>
	/// シーンの処理を更新する処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator UpdateTeamOrgan()
	{
		// Shows the short loading display, which is removed at the end through DestroyObj.
		LoadingManager.Instance.ShortLoadingDraw(true);

		GameStateManager.Instance.IsStartUpdateOrganization = true;

		//リストを更新
		m_memberList.setOriginalData(new ArrayList(SortStartingMember()), true);
		// The list is rebuilt in lineup-first order before the models are reset.
		m_memberList.refreshTableView();

		//モデルをリセット
		m_teamBase.TeamPlayerSetting.Reset(false, true);

		//MemberListのリフレッシュを待つ			
		while(m_memberList.IsFinishedRefresh)
		{
			yield return (true);
		}

		//バブリングを回避するためにLocalデータベースからサーバから送信して更新したPacketデータに改変する。　//TSボタンとリストのデータ再取得
		yield return StartCoroutine( m_teamBase.SetupPlayer(TeamUtility._UserTeamData, true) );

		GameStateManager.Instance.IsStartUpdateOrganization = false;

		// mIgnoreDestroy is set just before DestroyObj is called.
		LoadingManager.mIgnoreDestroy = true;
		LoadingManager.Instance.DestroyObj();
	}

	/// <summary>
	/// スタッフのアニメーションを編成パーティーのデータを元に待機、計算、移動に設定するメソッド。
	/// </summary>
	private void AnimationSetting()
	{
		// Applies animations from the shown side's team, restricted to starters or bench according
		// to IsStartingMember.
		m_teamBase.TeamPlayerSetting.AnimationChangeAll(m_teamBase.IsUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData, m_teamBase.IsStartingMember , m_teamBase.IsUser);
	}

	/// <summary>
	/// ボタンやStrから呼ばれるサブウィンドウ呼び出しメソッド
	/// </summary>
	public void StepChange(eTeamSceneStep in_eTeamSceneStep)
	{
		// Assigned to m_teamBase.StepChange in InitialScene, so the organization object can set
		// the step too.
		m_eStep = in_eTeamSceneStep;
	}

	/// <summary>
	/// セーブデータ呼び出しが成功した時に、呼ばれるメソッド
	/// </summary>
	/// <param name="in_msg">返してきたチームのMessage</param>
	/// <returns></returns>
	public bool CallbackTeamSaveUserTeam(Network.Message in_msg)
	{
		// Other message types fall through without changes. The method returns true in every case.
		Network.MessageTeamSaveUserTeam msg = in_msg as Network.MessageTeamSaveUserTeam;
		if (msg != null)
		{
			// Loads the server's saved team, then keeps its id, forces team number 1, and copies
			// it into GameStateManager and the newest-team backup.
			TeamUtility.SetUserTeamData(msg.UserTeams[0]);
			TeamUtility._UserTeamData.user_team_id = msg.UserTeams[0].user_team_id;
			TeamUtility._UserTeamData.team_no = 1;
			GameStateManager.Instance.UserTeams.Value[0].CopyFrom(TeamUtility._UserTeamData);
			GameStateManager.Instance.BackupNewestTeamData(msg.UserTeams[0]);

			// The sub-window state is reset before EndEdit leaves the scene.
			m_teamBase.ChangeDrawSubWindow(false, false);
			//終了処理
			EndEdit();
		}
		return true;
	}

	/// <summary>
	/// 選手詳細ウィンドウを表示する
	/// </summary>
	public void OnPlayerDetail()
	{
		// The main group is hidden, and BackStep's PlayerDetail case shows it again.
		MainGroupActiveControl(false);
		m_eStep = TeamScene.eTeamSceneStep.PlayerDetail;
	}

	/// <summary>
	/// 決定ボタンが押された場合に呼ばれるメソッド
	/// </summary>
	public void OnOK()
	{
		// The confirmation dialog closes before the request is built.
		SimpleDialogManager.Instance.Exit();

		//メッセージ作成
		Network.UserTeamData Temp = new Network.UserTeamData();
		// The edited team is copied, so forcing team_no below does not touch TeamUtility's data.
		Temp.CopyFrom(TeamUtility._UserTeamData);
		// The reply goes to CallbackTeamSaveUserTeam, which saves locally and leaves the scene.
		Network.MessageTeamSaveUserTeam msg = new Network.MessageTeamSaveUserTeam(CallbackTeamSaveUserTeam , null);
		msg.UserTeam = new Network.UserTeamData();

		//チーム数ここで制御
		Temp.team_no = 1;
		msg.UserTeam.CopyFrom(Temp);
		
		//送信
		msg.Send();
	}

	/// <summary>
	/// キャンセルが押された場合に呼ばれるメソッド
	/// </summary>
	public void OnCancel()
	{
		// Undoes the (true, false) state that SaveChack set while the dialog was open.
		m_teamBase.ChangeDrawSubWindow(false, true);
		SimpleDialogManager.Instance.Exit();
	}

	/// <summary>
	/// セーブ／ロードのサブウィンドウを呼び出す時に呼ばれるメソッド
	/// </summary>
	public void OnTeamSaveLoadDraw()
	{
        if (m_teamBase.IsOnDragPlayerModel())
        {
            return;
        }

        // Shows the group and hides the main view and the center and right buttons; the left
        // button becomes Back.
        TeamSaveLoadGroup.SetActive(true);
		m_teamBase.ChangeDrawSubWindow(true, true);
		MainGroupActiveControl(false);
		m_eStep = eTeamSceneStep.SaveLoad;
		CenterButton.gameObject.transform.parent.gameObject.SetActive(false);
		RightButton.gameObject.transform.parent.gameObject.SetActive(false);
		// Stats mode is switched off only in the between-quarters layout.
		if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
		{
			m_isStatsDraw = false;
		}
		LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_BACK");
		// Closes the status panel without running its callback.
		_SimpleStatusGroup.OnCloseNonCallBack(false);
		for (int i = 0; i < TeamDataAccessArray.Count; i++)
		{
			// Slots are numbered from 1, and each reports a finished save or load to
			// ResetUpTeamData.
			TeamDataAccessArray[i].Init(ResetUpTeamData, i + 1, false);
		}

		// Each time the grid repositions, the scroll view is reset.
		teamDataGrid.onReposition = delegate { teamDataView.ResetPosition(); };

		TwSaveLoadObjPos.enabled = true;

		// Starts one panel width to the left; for a 1136-wide panel, from (-1136, 0, 0) to the
		// origin.
		TwSaveLoadObjPos.from = new Vector3(-MainPanel.GetViewSize().x, 0.0f, 0.0f);
		TwSaveLoadObjPos.to = new Vector3(0.0f, 0.0f, 0.0f);

		TwSaveLoadObjPos.PlayForward();
	}

	/// <summary>
	/// 戦術のサブウィンドウを呼び出す時に呼ばれるメソッド
	/// </summary>
	public void OnSetupTacticsWindowDraw()
	{
		// The tutorial moves on before the drag check, so it moves on even when the press is then
		// ignored.
		if (GameStateManager.Instance.IsFinishTutorial == false)
		{
			TutorialManager.Instance.ShowMatchTutorial();
		}

        if (m_teamBase.IsOnDragPlayerModel())
		{
			return;
		}

		TacticsWindowObject.SetActive(true);
		
		m_teamBase.ChangeDrawSubWindow(true, true);
		MainGroupActiveControl(false);
		m_eStep = eTeamSceneStep.Tactics;
		CenterButton.gameObject.transform.parent.gameObject.SetActive(false);
		RightButton.gameObject.transform.parent.gameObject.SetActive(false);
		if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
		{
			m_isStatsDraw = false;
		}
		LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_BACK");
		_SimpleStatusGroup.OnCloseNonCallBack(false);
		// The window gets BackStep as its close action and the panel width for its own animation.
		TacticsWindowObject.GetComponent<TacticsSetting>().Init(delegate
		{
			//終了処理
			BackStep();

		}, MainPanel.GetViewSize().x);

	}

	/// <summary>
	/// 検索のサブウィンドウを呼び出した時に呼ばれるメソッド
	/// </summary>
	public void OnSetupMemberSortWindowDraw()
	{
		// A drag in progress cancels opening the search window.
		if (m_teamBase.IsOnDragPlayerModel())
		{
			return;
		}

		//Active処理
		SearchWindowObject.SetActive(true);
		// Opens with (true, false) and keeps the main group visible, unlike save/load and tactics.
		m_teamBase.ChangeDrawSubWindow(true, false);

		m_eStep = eTeamSceneStep.MemberSort;
		_SimpleStatusGroup.OnCloseNonCallBack(false);
		Network.UserPlayerData[] filteringData;
		// During a game only the saved team's lineup can be searched; otherwise the whole roster
		// can.
		if (GameStateManager.Instance.IsNowGame())
		{
			filteringData = TeamUtility.SearchPlayerId(GameStateManager.Instance.UserTeams.Value[0], false, true);
		}
		else
		{
			filteringData = GameStateManager.Instance.UserPlayers.Value.ToArray();
		}
		// BackStep is called with its default, so closing the search rebuilds the list.
		SearchWindowObject.GetComponent<SearchPopupGroup>().Init(BackStep, filteringData);
	}

	/// <summary>
	/// StatsBarが呼ばれた時に呼ばれるメソッド
	/// </summary>
	public void OnStatsWindowDraw()
	{
		// Pressing stats again while it is open does nothing.
		if (m_eStep == eTeamSceneStep.Stats)
		{
			return;
		}

        if (m_teamBase.IsOnDragPlayerModel())
        {
            return;
        }

        StatsWindowObject.Active = true;
		
		m_teamBase.ChangeDrawSubWindow(true, true);
		m_isStatsDraw = false;
		// On close BackStep(false) runs; the Stats case of BackStep ignores that flag.
		StatsWindowObject.Open(delegate { BackStep(false); });
		m_eStep = eTeamSceneStep.Stats;
	}

	/// <summary>
	/// おすすめのサブウィンドウを呼んだときの処理。　
	/// </summary>
	public void OnRecommendationWindowDraw()
	{
		// A drag in progress cancels opening recommendations.
		if (m_teamBase.IsOnDragPlayerModel())
		{
			return;
		}
		
		RecommendWindowObject.SetActive(true);
		m_teamBase.ChangeDrawSubWindow(true, false);

		m_eStep = eTeamSceneStep.Recommendation;
		_SimpleStatusGroup.OnCloseNonCallBack(false);
		// On close BackStep runs with its default true, which rebuilds through UpdateTeamOrgan.
		RecommendWindowObject.GetComponent<RecommendMemberSetting>().Init(BackStep);

	}

	/// <summary>
	/// セーブロード後の後処理に呼ばれるメソッド
	/// </summary>
	public void ResetUpTeamData()
	{
		// Slides the save/load group out; models, rows and list are rebuilt when the tween
		// finishes.
		TwSaveLoadObjPos.enabled = true;

		TwSaveLoadObjPos.PlayReverse();
		_SimpleStatusGroup.OnCloseNonCallBack(false);
		EventDelegate.Add(TwSaveLoadObjPos.onFinished, delegate
		{
			//モデルをリセット
			m_teamBase.TeamPlayerSetting.Reset(false, true);
			//子データの中身を消して、下にスクロールバーを初期化
			for (int i = 0; i < TeamDataAccessArray.Count; i++)
			{
				TeamDataAccessArray[i].Reset();
			}

			TeamSaveLoadGroup.SetActive(false);
			m_teamBase.ChangeDrawSubWindow(false, true);

			MainGroupActiveControl(true);
			RightButton.gameObject.transform.parent.gameObject.SetActive(true);
			if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
			{
				CenterButton.gameObject.transform.parent.gameObject.SetActive(true);
				m_isStatsDraw = true;
				LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_STATS");
			}

			//戦術のアイコン表示切替
			m_teamBase._TeamButtonAccess.SetTacticsId(true,TeamUtility._UserTeamData.tactics_id);

			// The step returns to Main before the list rebuild.
			m_eStep = eTeamSceneStep.Main;
			//リストを更新
			m_memberList.setOriginalData(new ArrayList(SortStartingMember()), true);
			m_memberList.refreshTableView();

			// With GameOrganization the side being shown decides the team; the partner side is set
			// up from a copy of _PartnerTeamData.
			if(m_teamBase as GameOrganization != null)
			{
				Network.UserTeamData temporary = new Network.UserTeamData();
				temporary.CopyFrom(TeamUtility._PartnerTeamData);

				if (m_teamBase.IsUser)
				{
					StartCoroutine( m_teamBase.SetupPlayer(TeamUtility._UserTeamData, true) );
				}
				else
				{
					StartCoroutine( m_teamBase.SetupPlayer(temporary,false) );
				}
			}
			else
			{
				// The normal organization always sets up the user team itself, not a copy.
				Network.UserTeamData EditTemp = TeamUtility._UserTeamData;
				StartCoroutine( m_teamBase.SetupPlayer(EditTemp, true) );
			}

			// Totals are refreshed for the side being shown.
			m_teamBase._TeamButtonAccess.SetTotalData(m_teamBase.IsUser,false);

		}, true);
	}

	/// <summary>
	/// ボタンのラベルを切り替えるメソッド
	/// </summary>
	public void ButtonLabelChange(bool in_isDrawPlayerDetail)
	{
		// In the between-quarters layout this flips m_isStatsDraw as well as the label.
		if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
		{
			m_isStatsDraw = !in_isDrawPlayerDetail;
			LeftButtonLabel.text = DataBase.TextDataManager.Change(in_isDrawPlayerDetail ? "COMMON_BUTTON_BACK" : "COMMON_STATS");
		}
		else
		{
			// Outside a match the label reads Cancel, inside one it reads Back.
			LeftButtonLabel.text = DataBase.TextDataManager.Change(TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.NotMatch ? "COMMON_BUTTON_CANCEL" : "COMMON_BUTTON_BACK");
		}
	}

	/// <summary>
	/// プレイヤー詳細を表示するメソッド
	/// </summary>
	public void OnPush()
	{
        // A drag in progress cancels opening player detail.
        if (m_teamBase.IsOnDragPlayerModel())
        {
            return;
        }
        Debug.Log("<color=lime>" + UIButton.current.name + "</color>");

		// Takes the part after the first underscore as the id, so "item_123" gives 123. A name
		// without an underscore or without a number there makes this throw.
		int currentUserPlayerId = int.Parse(UIButton.current.name.Split('_')[1]);

		Network.UserPlayerData[] userPlayerDataArray = null;

		bool isUser = true;

		if (m_teamBase.IsUser)
		{
			userPlayerDataArray = TeamUtility._UserPlayerDataArray;
			isUser = true;
		}
		else
		{
			// The opponent roster is read from GameStateManager, not from TeamUtility's sorted
			// array.
			userPlayerDataArray = GameStateManager.Instance.OpponentPlayers.ToArray();
			isUser = false;
		}


		Network.UserPlayerData targetUserPlayerData = null;
		// Linear search by id. If the id is not found, the target stays null and the Players.Get
		// call below would fail.
		for (int j = 0; j < userPlayerDataArray.Length; j++)
		{
			if (userPlayerDataArray[j].user_player_id == currentUserPlayerId)
			{
				targetUserPlayerData = userPlayerDataArray[j];
				break;
			}
		}
		
		// Hides the center and right buttons; the left button becomes Back, which BackStep's
		// PlayerDetail case undoes.
		m_teamBase.ChangeDrawSubWindow(true, true);
		CenterButton.gameObject.transform.parent.gameObject.SetActive(false);
		RightButton.gameObject.transform.parent.gameObject.SetActive(false);
		if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameStateManager.Instance.PrevScene == GameScene.Match)
		{
			m_isStatsDraw = false;
		}
		LeftButtonLabel.text = DataBase.TextDataManager.Change("COMMON_BUTTON_BACK");
		DataBase.PlayerData playerData = DataBase.Players.Get(targetUserPlayerData.player_id);
		// isUser tells the detail view which side the player belongs to.
		StartCoroutine(m_teamBase.DrawPlayerDetail(playerData, targetUserPlayerData, true, isUser));
	}


	public void OnHelp()
	{
        if (m_teamBase.IsOnDragPlayerModel())
        {
            return;
        }

		// The sub-window state is set while the web view is open and reset in its close callback.
		m_teamBase.ChangeDrawSubWindow(true, true);

        // Friendly matches get their own help page; every other case uses the team-organization
        // help.
        CTWebView.Instance.LoadUrl(TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.FriendlyMatch ? Network.NetworkDefine.UrlHelpFriendlyMatch : Network.NetworkDefine.UrlHelpTeamOrganization);
        CTWebView.Instance.Show(delegate { m_teamBase.ChangeDrawSubWindow(false, true); });

		return;

    }

	/// <summary>
	/// ゲーム編成ベンチ陣を抜きで戦うゲーム提供のメソッド。(RaidMatch)
	/// </summary>
	public void RemoveBetchPlayers()
	{
		// All five bench slots are set to 0.
		TeamUtility._UserTeamData.user_player_id_bench1 = 0;
		TeamUtility._UserTeamData.user_player_id_bench2 = 0;
		TeamUtility._UserTeamData.user_player_id_bench3 = 0;
		TeamUtility._UserTeamData.user_player_id_bench4 = 0;
		TeamUtility._UserTeamData.user_player_id_bench5 = 0;

		// Switches the view to starters, since the bench is now empty.
		m_teamBase.IsStartingMember = true;
		m_teamBase.SwitchCourt();

		// The list and models are rebuilt for the bench-less team.
		StartCoroutine(UpdateTeamOrgan());
		// Totals are refreshed at once, before that rebuild finishes.
		m_teamBase._TeamButtonAccess.SetTotalData( true, false);
	}

	#endregion
}
