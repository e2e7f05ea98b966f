/*
 * Builds the home screen once the scene has loaded. It hides the UI, starts the game session and
 * installs a quit-confirm back handler, then, unless the nickname must be changed, requests the
 * counts message. That callback optionally fetches special login bonuses and then starts Init,
 * which fills the unread badges, championship cards, marquee, stadium, five player models and
 * event banners, shows the UI and the login bonus or account-transfer reminder, and fades in.
 * Afterwards MoveBanner, UpdateCenterBanner and Update keep idxBanner and idxRank in step with the
 * Next/Prev button handlers.
 */
using RENLEZA.Championship;
using DataBase;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TopScene : MonoBehaviour
{
    #region フィールド

    [Header("ロード完了後に表示するUIRoot")]
    [SerializeField]
    private GameObject uiRoot;

    [Header("ログインボーナスビュー")]
    [SerializeField]
    private GameObject loginBonusView = null;

    [Header("モデル表示するカメラ")]
    [SerializeField]
    private Camera modelCamera = null;

	[SerializeField]
	[Header("現在のチャンピオンシップのランクを表示する")]
	private GameObject rankObjectBase = null;

	[SerializeField]
	private GameObject rankArrowsObject = null;

	[SerializeField]
	private UIGrid rankGrid = null;			

	[SerializeField]
	private UIPanel rankPanel = null;

	/// <summary>
	/// Index into m_ranks of the ranking shown; idxRankTransform is the rankGrid child used as its
	/// card, defaulting to 1.
	/// </summary>
	[SerializeField]
    private int idxRank = 0;

	[SerializeField]
	private int idxRankTransform = 1;

	[SerializeField]
	[Header("現在表示しているチャンピオンシップを示す丸")]
	private UIGrid rankPageIconGrid = null;

	[SerializeField]
	private UISprite rankPageIconBase = null;

	[Header("イベントバナー関連")]
	[SerializeField]
	private UIGrid bannerGrid = null;

	[SerializeField]
	private UIScrollView bannerScrollView;

	[SerializeField]
	private UITexture bannerBase = null;

	[SerializeField]
	private UICenterOnChild bannerCenterOnChild = null;

	[Header("現在表示しているバナーを示す丸")]
	[SerializeField]
	private UIGrid idxIconGrid = null;

	[SerializeField]
	private UISprite idxIconBase = null;

	/// <summary>
	/// Centred banner index: advanced by NextInformation/PrevInformation and overwritten by
	/// UpdateCenterBanner after a swipe, which is how MoveBanner detects manual scrolling.
	/// </summary>
	private int idxBanner = 0;

	/// <summary>
	/// Set at the end of Init; until then Update returns at once because m_ranks and m_competitions
	/// are not yet built.
	/// </summary>
	private bool isInitialized = false;

	/// <summary>
	/// Written by the counts response in Start and read throughout Init, which only starts after it
	/// is set.
	/// </summary>
	private Network.MessageGetCounts countsData;

	[Header("プレイヤーを表示する座標")]
	[SerializeField]
	private Transform[] playerPositions;

	[SerializeField]
	[Header("マーキー")]
	private TextScroll textScroll;

	[Header("ミッションボタン")]
	[SerializeField]
	private GameObject missionButton;

	[Header("未読用アイコン")]
	[SerializeField] UILabel deliveryCount;
	[SerializeField] UILabel friendCount;			//マネージャー登録数表記
	#endregion

	#region プロパティ

	private Network.SpecialLoginBonusData mSpecialBonusData;

    [SerializeField]
    private LoginBonusManager mLoginBounsManager;

    [SerializeField]
    private DailyLoginBonus dailylogin;

    #endregion

    #region メソッド

    private void Awake()
    {
        // Both stay hidden until Init has built the screen and turns them on.
        uiRoot.SetActive(false);
        modelCamera.gameObject.SetActive(false);
    }

    private IEnumerator Start()
    {
        Debug.Log("<color=lime>TopScene Start</color>");
        // The screen starts fully covered; Init ends with FadeIn.
        Singleton<FadeManager>.Instance.mFadeSprite.alpha = 1f;

		// Polled once per frame.
		while ( !Singleton<GameStateManager>.Instance.IsFinishSceneLoad ) {
            yield return 0;
        }
		
        LoadingManager.Instance.SceneChangeLoadingDraw(true);

        this.loginBonusView.SetActive(false);

        DebugManager.GetInstance();

		Singleton<GameStateManager>.Instance.StartGame( () =>
			{
				Singleton<GrandMenuManager>.Instance.BackCallback = () =>
					{
						// ログインボーナス画面を表示している時はバックボタン効かなくする
						if ( this.loginBonusView.activeSelf ) {
							return;
						}

						SimpleDialogManager.Instance.PopUp(
							DialogParam.BUTTON_NUM.TWO,
							TextDataManager.Change( "COMMON_DIALOG_APPLICATION_QUIT" ),
							() => Application.Quit(),
							() => { SimpleDialogManager.Instance.Exit(); }
						);
					};
				// With an invalid nickname, the dialog's only button goes to the name-change
				// scene, and the early return means the counts request and Init never run.
				if ( !Singleton<GameStateManager>.Instance.ValidNickname ) {
					SimpleDialogManager.Instance.PopUp(
						DialogParam.BUTTON_NUM.ONE,
						TextDataManager.Change( "NGword_REWRITE" ),
						() =>
						{
							Singleton<GameStateManager>.Instance.GotoScene( GameScene.NameChange );
							SimpleDialogManager.Instance.Exit();
						},
						null
					);
					return;
				}
				// The callback stores the counts, then either fetches special login bonuses first
				// or starts Init at once; each branch starts Init exactly once.
				var newMessage = new MessageGetCounts(result =>
				{
					countsData = result as MessageGetCounts;

					if (Singleton<GameStateManager>.Instance.SpecialLoginBonusId > 0)
					{
						var m = new MessageUserGetSpecialLoginBonuses(ret =>
						{
							var msg = ret as MessageUserGetSpecialLoginBonuses;
							// The local copy and the view's copy come from the same lookup, so
							// GetSpecialLoginBonusData and the view use one bonus entry.
							mSpecialBonusData = msg.SpecialLoginBonuses.FirstOrDefault(n => n.special_login_bonus_id == Singleton<GameStateManager>.Instance.SpecialLoginBonusId);
							this.loginBonusView.GetComponent<LoginBonusView>().spBonusData = msg.SpecialLoginBonuses.FirstOrDefault(n => n.special_login_bonus_id == Singleton<GameStateManager>.Instance.SpecialLoginBonusId);
							// A bonus the login named that the list no longer holds is treated as none, so Init does not wait for it.
							if (mSpecialBonusData == null) Singleton<GameStateManager>.Instance.SpecialLoginBonusId = 0;
							StartCoroutine(this.Init());

							return true;
						}, null);
						m.Send();
						return true;
					}
					else
					{
						StartCoroutine(this.Init());
					}
					return true;
				}, null);
				newMessage.Send();
				// Logged right after sending, before the response arrives.
				UnityEngine.Debug.Log("<color=red>Total " + Singleton<GameStateManager>.Instance.StopTimer() + " [msec]</color>");
			}, false, false
		);
    }

	/// <summary>
	/// 初期化
	/// </summary>
	IEnumerator Init()
    {
		yield return 0;

        LoadingManager.Instance.ShortLoadingDraw(true);
        // Stays true until the end of Init, where it is reset just before DestroyObj is called.
        LoadingManager.mIgnoreDestroy = true;

		yield return 0;

		//未読保管箱アイテム数
		int totalItems = countsData.user_delivery_box_item_cnt + countsData.user_delivery_box_player_cnt;
		deliveryCount.parent.gameObject.SetActive(totalItems > 0);
		deliveryCount.text = totalItems.ToString();

		//マネージャー登録数
		friendCount.parent.gameObject.SetActive(countsData.proposed_cnt > 0);
		friendCount.text = countsData.proposed_cnt.ToString();

		Network.UserChampionshipRankData[] ranks = null;
		// Prefers the list field; when it is null, the single-rank field is wrapped in a
		// one-element array so SetupCompetitionRankings sees the same shape.
		if ( countsData.user_championship_ranks != null ) {
			ranks = countsData.user_championship_ranks.ToArray();
		}
		else {
			ranks = new Network.UserChampionshipRankData[] { countsData.user_championship_rank };
			Debug.LogWarning( "<color=yellow>古いプロパティを使用します: user_championship_rank</color>" );
		}

		SetupCompetitionRankings(ranks);

		textScroll.SetMarquee(countsData);

        yield return 0;

        int currentTeamId = Singleton<GameStateManager>.Instance.User.Value.original_team_id;
        // Only the first user team is used; its five user_player_id fields fill playerPositions 0
        // to 4 below.
        Network.UserTeamData playersData = Singleton<GameStateManager>.Instance.UserTeams.Value[0];

        Stadium stadiumBase = ResourceManager.Instance.LoadStadium(1).GetComponent<Stadium>();
        stadiumBase.Initial(new GameObject(), 101, currentTeamId, true, 1);
        stadiumBase.ChangeAdvertisementScrollSpeed(0.1f);
        yield return 0;

        // Models are created one after another, each waiting for its data check, so Init continues
        // only once all five are placed.
        yield return StartCoroutine(PlayerCreate(DataBase.Players.Get(TeamUtility.GetUserPlayerData(playersData.user_player_id1).player_id), currentTeamId, true, 0));
        yield return StartCoroutine(PlayerCreate(DataBase.Players.Get(TeamUtility.GetUserPlayerData(playersData.user_player_id2).player_id), currentTeamId, true, 1));
        yield return StartCoroutine(PlayerCreate(DataBase.Players.Get(TeamUtility.GetUserPlayerData(playersData.user_player_id3).player_id), currentTeamId, true, 2));
        yield return StartCoroutine(PlayerCreate(DataBase.Players.Get(TeamUtility.GetUserPlayerData(playersData.user_player_id4).player_id), currentTeamId, true, 3));
        yield return StartCoroutine(PlayerCreate(DataBase.Players.Get(TeamUtility.GetUserPlayerData(playersData.user_player_id5).player_id), currentTeamId, true, 4));

		yield return StartCoroutine(BannerSetup());

        // Start's bonus callback assigns spBonusData before starting Init, and resets the id to 0
        // when nothing matches, so on that path the data is already present here.
        if (Singleton<GameStateManager>.Instance.SpecialLoginBonusId > 0)
        {
            while (this.loginBonusView.GetComponent<LoginBonusView>().spBonusData == null)
            {
                yield return 0;
            }
        }

        // モデル表示可
        this.modelCamera.gameObject.SetActive(true);

        Debug.Log("clearmission : " +
            Singleton<GameStateManager>.Instance.CompleteMissionIds.Count + " ,missions :" +
            DataBase.Missions.Count);
        // The mission button stays visible only while fewer missions are complete than exist in
        // DataBase.Missions.
        missionButton.SetActive(Singleton<GameStateManager>.Instance.CompleteMissionIds.Count < DataBase.Missions.Count);
        uiRoot.SetActive(true);

        isInitialized = true;

		// Started only after banners and isInitialized are in place; it ends at once when there
		// are no banners.
		StartCoroutine( UpdateCenterBanner() );

        var isLoginChange = GameConstants.Get("LOGIN_BONUS_CHANGE").stringValue;
        // A value of "0" hands bonus display to mLoginBounsManager and skips the reminder; any
        // other value uses loginBonusView.
        if (isLoginChange == "0")
        {
            mLoginBounsManager.Initial(this);
        }
        else
        {
            // デイリーボーナス/スペシャルボーナスが存在する時は、ボーナス表示
            // ボーナスが存在しなくても、ボーナス受取フラグが未登録ならフラグを登録する必要があるので表示する
            this.loginBonusView.SetActive(
                Singleton<GameStateManager>.Instance.SpecialLoginBonusId > 0 ||
                Singleton<GameStateManager>.Instance.DailyLoginBonusId > 0);

            // リマインド未設定フラグがオンで、アカウント引き継ぎ未登録ならポップアップを出す
            if (GameConstants.ContainsId("REMIND_ACCOUNT_TRANSFER") &&
                GameConstants.Get("REMIND_ACCOUNT_TRANSFER").intValue > 0 &&
                !Singleton<GameStateManager>.Instance.RegisteredAccountTransfer)
            {
                if (this.loginBonusView.activeSelf)
                {
                    // ログインボーナスがある場合、閉じられるタイミングでポップアップを表示する
                    var view = this.loginBonusView.GetComponent<LoginBonusView>();
                    // OnLoginBonusViewFinish removes itself from FinishCallback, so the reminder
                    // is shown once.
                    view.FinishCallback += OnLoginBonusViewFinish;
                }
                else
                {
                    // ログインボーナスがない場合、ここでポップアップを表示する
                    ShowAccountTransferReminderPopup();
                }
            }
        }

        LoadingManager.mIgnoreDestroy = false;
        LoadingManager.Instance.DestroyObj();
		Singleton<FadeManager>.Instance.FadeIn( 0.7f, null, false, true );
		Singleton<MetapsManager>.Instance.Initial();
		yield return true;
    }

    private IEnumerator BannerSetup()
    {
		// Indexed by each banner's jump_id, which must lie within these 15 entries (0 to 14). The
		// label chosen becomes the clone's name, which OnClickBanner later matches against
		// GameScene labels.
		string[] actions = new string[]{
			"none",
			GameScene.Quest.GetLabel(),
			GameScene.PlayOff.GetLabel(),
			GameScene.Draft.GetLabel(),
			GameScene.Training.GetLabel(),
			GameScene.Breakthrough.GetLabel(),
			GameScene.Item.GetLabel(),
			GameScene.Shop.GetLabel(),
			GameScene.FriendlyMatch.GetLabel(),
			string.Empty,
			GameScene.Transfer.GetLabel(),
			GameScene.Mission.GetLabel(),
			GameScene.DeliveryBox.GetLabel(),
			GameScene.Owner.GetLabel(),
			string.Empty,
		};

		DataBase.BannerData[] bannerDatas = DataBase.Banners.AllDataToArray;
		foreach ( var banner in bannerDatas ) {
			var start_at = DateTime.Parse( banner.start_at );
			var end_at = DateTime.Parse( banner.end_at );
			// Only banners whose window strictly contains the current local time are shown. One
			// that started an hour ago and ends tomorrow passes; one starting exactly now is
			// skipped. Both strings are parsed with the current culture.
			if ( DateTime.Now <= start_at || end_at <= DateTime.Now ) {
				continue;
			}

			GameObject clone = Instantiate(bannerBase.gameObject) as GameObject;
			clone.transform.parent = bannerGrid.transform;
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localScale = Vector3.one;
            clone.name = actions[banner.jump_id];
			// Waits for this banner's texture before the next banner is processed.
			yield return StartCoroutine(SetupTexture(banner.assetbundle, banner.image, clone.GetComponent<UITexture>()));

            GameObject iconClone = Instantiate(idxIconBase.gameObject) as GameObject;
			iconClone.transform.parent = idxIconGrid.transform;
			iconClone.transform.localPosition = Vector3.zero;
			iconClone.transform.localScale = Vector3.one;
            // Taking banners.Count before insertion gives indices 0, 1, 2 in display order. The
            // key is the clone, so OnClickBanner and UpdateCenterBanner can look the item up by
            // the clicked or centred object.
            banners[clone] = new TopBannerItem(banners.Count, banner, iconClone.GetComponent<UISprite>());
		}
		// Templates are removed so the grids hold only clones; Destroy takes effect after the
		// frame, hence the yield before Reposition.
		Destroy(bannerBase.gameObject);
		Destroy(idxIconBase.gameObject);
		yield return 0;

		idxIconGrid.Reposition();
		bannerGrid.Reposition();

        // Not awaited; the banner rotation keeps running alongside the scene.
        StartCoroutine(MoveBanner());
    }

    /// <summary>
    /// 定期的にスクロールしていく処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator MoveBanner()
    {
        while (true)
        {
            int prev = this.idxBanner;
            // If idxBanner changed during the 10-second wait, the user moved the banners, so this
            // round is skipped and the timer restarts.
            yield return new WaitForSeconds(10f);
            if (prev != this.idxBanner)
            {
                continue;
            }
            // Advances only after any drag in progress has ended, checking every 0.2 seconds.
            while (bannerScrollView.isDragging)
            {
                yield return new WaitForSeconds(0.2f);
            }
            NextInformation();
        }
    }

    public void OnClickBanner(GameObject _button)
    {
        var enumList = Enum.GetValues(typeof(GameScene)) as GameScene[];
        // バナージャンプ時に使うドラフトID
        Singleton<GameStateManager>.Instance.initDraftId = banners[_button].bannerData.draft_group_id;
        // Walks GameScene values in declaration order up to MenuKind and opens the first whose
        // label equals the banner's name; a name that matches none leaves the scene unchanged.
        foreach (var def in enumList)
        {
            // ゲームシーン以下の定義で終わるので。
            if (def == GameScene.MenuKind)
            {
                break;
            }

            var label = def.GetLabel();
            if (label == _button.name)
            {
                Singleton<GameStateManager>.Instance.GotoScene(def, true);
                break;
            }
        }
    }

    private IEnumerator PlayerCreate(PlayerData _player, int _teamId, bool _isHome, int _posIdx)
    {
        // The model data check must finish before Generate creates the model.
        yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(_player.player_id, _teamId));
        GameObject model = null;

        model = CT_ModelManager.Generate(_player.player_id, _teamId, _player.uniform_number, _isHome);
        // _posIdx selects the slot, and the local transform is reset so the model sits exactly at
        // that slot.
        model.transform.parent = playerPositions[_posIdx];
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = Vector3.one;
        model.transform.localRotation = Quaternion.identity;
        TeamUtility.ChangeLayersChildlen(model, "Model");
    }

	private void Update()
	{
		if ( !this.isInitialized ) {
			return;
		}

		// Fetches the centring component lazily. It then finds the first card in m_competitions
		// whose Data.open_number equals the centred card's. When that position differs from
		// idxRank, it stores the position and reloads the centred card with m_ranks at that index.
		if ( 0 < this.m_ranks.Length ) {
			if ( this.m_rankCenterOnChild == null ) {
				this.m_rankCenterOnChild = this.rankGrid.GetComponent<UICenterOnChild>();
			}

			var centeredObject = this.m_rankCenterOnChild.centeredObject;
			if ( centeredObject != null ) {
				this.centerCompetition = centeredObject.GetComponent<Competition>();
				// This local hides the field of the same name; the this. prefix below reaches the
				// field.
				int idxRank = 0;
				for ( int i = 0; i < this.m_competitions.Length; i++ ) {
					var c = this.m_competitions[i];
					if ( c.Data.open_number == this.centerCompetition.Data.open_number ) {
						idxRank = i;
						break;
					}
				}

				if ( this.idxRank != idxRank ) {
					this.idxRank = idxRank;
					this.centerCompetition.Setup( this.m_ranks[this.idxRank] );
				}
			}
		}
	}

	private IEnumerator UpdateCenterBanner()
	{
		// With no banners there is nothing to recolour, so the coroutine ends.
		if ( this.banners.Count <= 0 ) {
			yield break;
		}

		while ( true ) {
			var prevCenter = this.bannerCenterOnChild.centeredObject;
			// Waits a frame at a time until the centred banner changes. The previous banner is
			// then greyed, the new one whitened, and its index stored for MoveBanner and the
			// arrows.
			while ( prevCenter == this.bannerCenterOnChild.centeredObject ) {
				yield return 0;
			}

			var center = this.bannerCenterOnChild.centeredObject;
			// Nothing changes while no banner is centred.
			if ( center ) {
				this.banners[prevCenter].icon.color = Color.gray;
				this.banners[center].icon.color = Color.white;
				this.idxBanner = this.banners[center].index;
			}
			yield return 0;
		}
	}

	private void SetupCompetitionRankings(Network.UserChampionshipRankData[] rankDatas)
	{
		// Entried rankings go to both lists and all others only to newRankings, with finished ones
		// of rank 0 dropped. Union then puts Entried ones first and removes their second copies.
		// Example: [A finished rank 3, B entried, C finished rank 0] becomes [B, A].
		var newRankings = new List<Network.UserChampionshipRankData>(rankDatas.Length);
		var entriedRankings = new List<Network.UserChampionshipRankData>(rankDatas.Length);
		for ( int i = 0; i < rankDatas.Length; i++ ) {
			var r = rankDatas[i];
			if ( r.entry_status == Network.EntryStatus.Entried ) {
				entriedRankings.Add( r );
			}
			else if ( r.entry_status == Network.EntryStatus.Finished && r.rank == 0 ) {
				// 進出ルールに合わない大会の場合、ランキング表示しない
				continue;
			} 
			newRankings.Add( r );
		}

		entriedRankings = entriedRankings.Union( newRankings ).ToList();

		this.m_ranks = entriedRankings.ToArray();
		// Shares the count with ChampionshipScene through a static field.
		ChampionshipScene.CompetitionCount = this.m_ranks.Length;

		this.rankArrowsObject.SetActive( 1 < this.m_ranks.Length );

		var rankObjectBaseTransform = this.rankObjectBase.transform.parent;
		var competitions = new List<Competition>( m_competitionPoolSize );
		Network.UserChampionshipRankData r2 = null;
		// Builds one card per rank up to m_competitionPoolSize, but always builds the first, which
		// gets null data when there are no ranks. With 5 ranks and a pool of 3, only three cards
		// exist and ChangeRanking reuses them.
		for (int i = 0; i < m_competitionPoolSize; i++) {
			r2 = i < m_ranks.Length ? m_ranks[i] : null;
			if ( i == 0 || r2 != null ) {
				var obj = Instantiate( this.rankObjectBase ) as GameObject;
				var comp = obj.GetComponent<Competition>();
				Utility.SetParent( obj, rankObjectBaseTransform );
				comp.Setup( r2 );
				obj.SetActive( true );

				competitions.Add( comp );
			}
		}
		this.m_competitions = competitions.ToArray();
		// The template is destroyed after cloning and its field cleared, leaving only the clones
		// as cards.
		GameObject.Destroy( this.rankObjectBase );
		this.rankObjectBase = null;
	}

	private void ChangeInformation()
	{
		// Centres the banner grid child at position idxBanner.
		bannerCenterOnChild.CenterOn(bannerGrid.GetChild( idxBanner ) );
	}

	private void ChangeRanking()
	{
		// Reuses the card at idxRankTransform: loads the current rank into it, then scrolls it to
		// the centre.
		var centerCompetitionTransform = rankGrid.GetChild( idxRankTransform );
		var competition = centerCompetitionTransform.GetComponent<Competition>();
		competition.Setup( m_ranks[idxRank] );
		rankGrid.GetComponent<UICenterOnChild>().CenterOn( centerCompetitionTransform );
	}


	/// <summary>
	/// 特別ログインボーナス用のアイテムデータを作る
	/// </summary>	
	public List<BonusItemData> GetSpecialLoginBonusData()
	{
		// Returns the four numbered item/player/count slots of mSpecialBonusData, or null when no
		// special bonus id is set.
		if (Singleton<GameStateManager>.Instance.SpecialLoginBonusId > 0)
		{
			return new List<BonusItemData>	
			{
				new BonusItemData(mSpecialBonusData.item_id1, mSpecialBonusData.player_id1, mSpecialBonusData.cnt1),
				new BonusItemData(mSpecialBonusData.item_id2, mSpecialBonusData.player_id2, mSpecialBonusData.cnt2),
				new BonusItemData(mSpecialBonusData.item_id3, mSpecialBonusData.player_id3, mSpecialBonusData.cnt3),
				new BonusItemData(mSpecialBonusData.item_id4, mSpecialBonusData.player_id4, mSpecialBonusData.cnt4),
			};
		}
		return null;
	}

	public void NextInformation()
	{
		// The icon grid's child count serves as the banner count, and with fewer than two there is
		// nothing to rotate. Mathf.Repeat wraps the index: with 3 banners, 2 advances to 0.
		var children = this.idxIconGrid.GetChildList();
		if ( children.size < 2 ) {
			return;
		}

		this.idxBanner++;
		this.idxBanner = (int)Mathf.Repeat( this.idxBanner, children.size );

		ChangeInformation();
	}

	public void PrevInformation()
	{
		var children = this.idxIconGrid.GetChildList();
		if ( children.size < 2 ) {
			return;
		}

		// Wraps backwards: with 3 banners, 0 becomes -1 and then 2.
		this.idxBanner--;
		this.idxBanner = (int)Mathf.Repeat( this.idxBanner, children.size );

		ChangeInformation();
	}

	public void NextRanking()
	{
		// Needs at least two ranks. idxRank wraps over all ranks and idxRankTransform over the
		// cards; with 5 ranks and 3 cards, rank 4 returns to 0 while the card index cycles 0, 1,
		// 2.
		if ( this.m_ranks.Length < 2 ) {
			return;
		}

		this.idxRank++;
		this.idxRank = (int)Mathf.Repeat( this.idxRank, this.m_ranks.Length );

		this.idxRankTransform++;
		this.idxRankTransform = (int)Mathf.Repeat( this.idxRankTransform, this.m_competitions.Length );
		ChangeRanking();
	}

	public void PrevRanking()
	{
		if ( this.m_ranks.Length < 2 ) {
			return;
		}

		this.idxRank--;
		this.idxRank = (int)Mathf.Repeat( this.idxRank, this.m_ranks.Length );

		this.idxRankTransform--;
		this.idxRankTransform = (int)Mathf.Repeat( this.idxRankTransform, this.m_competitions.Length );
		ChangeRanking();
	}

	public void OnClickRanking()
	{
		// Opens the championship view for the open_number of the rank at idxRank.
		var r = this.m_ranks[this.idxRank];
		ChampionshipScene.GotoTopView( r.open_number );
	}

	private IEnumerator SetupTexture(string _path, string _file, UITexture _target)
    {
		// A new AssetBundleLoader component is added per call. When CheckFile is false, the bundle
		// comes through Load and is awaited; otherwise LocalLoad is called without waiting. Each
		// callback takes "<_file>.png" from the bundle, sets it as the texture if found, unloads
		// the bundle while keeping loaded assets, and removes the loader.
		AssetBundleLoader loader = gameObject.AddComponent<AssetBundleLoader>();
        if (!loader.CheckFile(_path))
        {
            yield return StartCoroutine(loader.Load(_path, (bundle) =>
            {
                if (bundle == null)
                {
                    return;
                }

                Texture t = bundle.Load(_file + ".png") as Texture;
                if (t)
                {
                    _target.mainTexture = t;
                }

                bundle.Unload(false);
                Destroy(loader);

                loader = null;
            }));
        }
        else
        {
            loader.LocalLoad(_path, (bundle) =>
            {
                if (bundle == null)
                {
                    return;
                }
                Texture t = bundle.Load(_file + ".png") as Texture;
                if (t)
                {
                    _target.mainTexture = t;
                }

                bundle.Unload(false);
                Destroy(loader);

                loader = null;
            });
        }
    }

    /// <summary>
    /// おしらせボタン
    /// </summary>
    public void ShowNews()
    {
        // Opens the page at NetworkDefine.UrlNews in the in-app web view.
        CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlNews);
        CTWebView.Instance.Show(null);
    }

    public void GotoQuestScene()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.Quest);
	}

	public void GotoPlayOffScene()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.PlayOff);
	}

	public void GotoFriendScene()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.Friend);
	}

	public void GotoDeliveryBoxScene()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.DeliveryBox);
	}

	public void GotoOwnerScene()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.Owner);
	}

	public void GotoMissionScene()
	{
		Singleton<GameStateManager>.Instance.GotoScene(GameScene.Mission);
	}

	/// <summary>
	/// Maximum number of ranking cards; when there are more ranks, ChangeRanking reuses these
	/// cards.
	/// </summary>
	[SerializeField]
	private int m_competitionPoolSize = 3;
	[SerializeField]
	private Network.UserChampionshipRankData[] m_ranks;
	[SerializeField]
	private Competition[] m_competitions;
	[SerializeField]
	private UICenterOnChild m_rankCenterOnChild;
	[SerializeField]
	private Competition centerCompetition;

	/// <summary>
	/// ログインボーナス画面表示の終了
	/// </summary>
	void OnLoginBonusViewFinish()
	{
		var view = this.loginBonusView.GetComponent<LoginBonusView>();
		// Unsubscribes first, so the reminder is shown once per subscription.
		view.FinishCallback -= OnLoginBonusViewFinish;

		ShowAccountTransferReminderPopup();
	}

	/// <summary>
	/// アカウント引き継ぎリマインド表示
	/// </summary>
	void ShowAccountTransferReminderPopup()
	{
		// Set before the dialog, so the reminder check in Init stays false while this flag remains
		// true.
		Singleton<GameStateManager>.Instance.RegisteredAccountTransfer = true;

		SimpleDialogManager.Instance.PopUp(
			DialogParam.BUTTON_NUM.ONE,
			TextDataManager.Change( "NX_ACCOUNT_TRANSFER_REMINDER" ),
			() => { SimpleDialogManager.Instance.Exit(); },
			null
		);
	}

	/// <summary>
	/// Per-banner state, keyed by its clone in banners: display order, source data and page icon.
	/// </summary>
	private class TopBannerItem
	{
		public int index;
		public DataBase.BannerData bannerData;
		public UISprite icon;

		public TopBannerItem( int _index, DataBase.BannerData _bannerData, UISprite _icon )
		{
			this.index = _index;
			this.bannerData = _bannerData;
			this.icon = _icon;

			// Only the first page icon starts white; UpdateCenterBanner recolours the icons as the
			// centre moves.
			if ( this.index > 0 ) {
				this.icon.color = Color.gray;
			}
		}
	}

	private static System.Action ask;
	/// <summary>
	/// Maps each banner clone to its item; filled in BannerSetup.
	/// </summary>
	private Dictionary<GameObject, TopBannerItem> banners = new Dictionary<GameObject, TopBannerItem>();
	#endregion
}
