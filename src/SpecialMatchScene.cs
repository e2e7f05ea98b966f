/*
 * Drives the special match scene, where a fixed set of views slides horizontally. isMove is set by
 * JumpView and cleared only when centering finishes; while it is set, navigation and group
 * selection are blocked. Start waits for the scene to load, then takes one of three paths: it
 * saves a just-finished raid or special match and opens the result view, or it reuses the stored
 * save response when the match view was skipped, or it fetches special match data and runs
 * Initialize. Initialize picks the selected group and the first view from that data and
 * SpecialMatchId. Closing the result view clears match state and fetches again, which re-runs
 * Initialize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using Network;

public class SpecialMatchScene : MonoBehaviour
{
	#region Editor Param
	/// <summary>
	/// These are all the views the scene can navigate to. NextView, PrevView and GetView find a
	/// view by type and take the first element of that type.
	/// </summary>
	[SerializeField]
	private MatchViewBase[] views;

	[SerializeField]
	private UIPanel rootPanel;

	[SerializeField]
	private UIPanel matchMain;

	/// <summary>
	/// This slides the scroll area to the current view; its onFinished hook is what ends a
	/// transition.
	/// </summary>
	[SerializeField]
	private UICenterOnChild centerOnChild;

	[SerializeField]
	private ResultView resultview;

	[SerializeField]
	private QuestAwardInfo awardView;

	[SerializeField]
	private SceneBackground background;

	[SerializeField]
	private RaidMarquee raidMarquee;
	#endregion Editor Param

	#region Variable
	/// <summary>選択中のマッチグループ</summary>
	private MatchGroupData selectGroup;
	/// <summary>選択中のガチャ情報</summary>
	private GachaData gacha1;
	/// <summary>選択中のガチャ情報</summary>
	private GachaData gacha2;
	#endregion Variable

	#region Variable
	/// <summary>現在表示しているビュー</summary>
	[SerializeField]
	private MatchViewBase currentView;

	/// <summary>画面移動中フラグ</summary>
	private bool isMove = false;
	#endregion Variable

	#region MessageData
	/// <summary>スペシャルマッチ取得メッセージの代入</summary>
	private MessageSpecialMatchGet SpecialMatchGet
	{
		set
		{
			// Missing lists are replaced by empty ones, so the LINQ lookups in Initialize run on a
			// list even when the response omitted it. PreviousUserRaidGroupResult is copied as is,
			// with no default.
			Gachas = value.Gachas ?? new List<GachaData>();
			ItemStack = value.UserItemStacks ?? new List<ItemData>();
			Groups = value.Groups ?? new List<MatchGroupData>();
			UserGroups = value.UserGroups ?? new List<UserSpecialMatchGroupData>();
			UserMatches = value.UserMatches ?? new List<UserSpecialMatchData>();
			UserRaidBosses = value.UserRaidBosses ?? new List<UserRaidBossData>();
			UserRaidGroupResults = value.UserRaidGroupResults ?? new List<UserRaidGroupResultData>();
			PreviousUserRaidGroupResult = value.PreviousUserRaidGroupResult;
		}
	}

	/// <summary>ユーザー挑戦記録用変数</summary>
	public List<UserSpecialMatchGroupData> UserGroups { get; set; }

	/// <summary>ユーザーマッチ一覧</summary>
	public List<UserSpecialMatchData> UserMatches { get; set; }

	/// <summary>ユーザーレイドグループ成果情報</summary>
	public List<UserRaidGroupResultData> UserRaidGroupResults { get; private set; }

	/// <summary>前回ユーザーレイド成果情報</summary>
	public UserRaidGroupPreviousResultData PreviousUserRaidGroupResult { get; set; }

	/// <summary>ガチャ一覧</summary>
	public List<GachaData> Gachas { get; set; }

	/// <summary>マッチグループ一覧</summary>
	public List<MatchGroupData> Groups { get; set; }

	/// <summary>設定するマッチ用選択マッチグループデータ</summary>
	public MatchGroupData SelectGroup
	{
		get { return this.selectGroup; }
		set
		{
			// Assignments are ignored during a transition, so a group has to be selected before
			// NextView is called. Once JumpView sets isMove, any later assignment in the same pass
			// is lost.
			if (this.isMove) return;
			this.selectGroup = value;
		}
	}

	/// <summary>設定用ガチャ情報</summary>
	public GachaData Gacha1
	{
		set
		{
			// Setting one gacha clears the other, so at most one is held and SelectGacha returns
			// it. IsSpecialGacha is true whenever gacha1 is empty, including when neither is set.
			this.gacha1 = value;
			this.gacha2 = null;
		}
	}

	/// <summary>設定用ガチャ情報</summary>
	public GachaData Gacha2
	{
		set
		{
			this.gacha1 = null;
			this.gacha2 = value;
		}
	}

	/// <summary>選択しているガチャ情報を一つ取得</summary>
	public GachaData SelectGacha
	{
		get { return this.gacha1 ?? this.gacha2; }
	}

	/// <summary>特別ガチャかどうか</summary>
	public bool IsSpecialGacha { get { return this.gacha1 == null; } }

	/// <summary>背景の表示状態を設定可能に</summary>
	public bool ShowBackground { set { this.background.gameObject.SetActive(value); } }

	/// <summary>レイド演出の表示設定</summary>
	public bool ShowRaidEffect
	{
		set { this.raidMarquee.SetEnabled(value); }
	}

	/// <summary>ユーザー取得対象情報</summary>
	public List<UserGetTargetData> UserGetTargets { get; set; }

	/// <summary>所持アイテム一覧</summary>
	public List<ItemData> ItemStack { get; set; }

	/// <summary>ユーザーレイドボス一覧</summary>
	public List<UserRaidBossData> UserRaidBosses { get; private set; }

	/// <summary>ユーザーレイドボス情報</summary>
	public UserRaidBossResultData UserRaidBossResult { get; private set; }

	/// <summary>次のユーザーレイドボス情報</summary>
	public UserRaidBossData UserRaidBossNext { get; private set; }

	/// <summary>ユーザーレイドグループ成果情報</summary>
	public UserRaidGroupResultData UserRaidGroupResult { get; private set; }

	/// <summary>レイド報酬</summary>
	public AwardData[] RaidAwards { get; private set; }

	/// <summary>レイドポイント報酬</summary>
	public AwardData[] RaidPointAwards { get; private set; }

	/// <summary>逃走したレイドボス情報</summary>
	public UserRaidBossData EscapeBossData { get; private set; }

	/// <summary>レイドボスが逃走したか</summary>
	public bool IsRaidBossEscaped
	{
		// This is true only after Initialize has found a user raid boss with raid_status 2; before
		// that EscapeBossData is null.
		get { return EscapeBossData != null; }
	}

	/// <summary>ユーザー統計</summary>
	public List<StatsData> Stats { get; private set; }
	#endregion MessageData

	#region MonoBehaviour methods
	/// <summary>開始処理</summary>
	private IEnumerator Start()
	{
		// A zero-length fade out starts first, then the loop waits a frame at a time until scene
		// loading has finished.
		FadeManager.Instance.FadeOut(0.0f, null, false);
		while (!GameStateManager.Instance.IsFinishSceneLoad)
		{
			yield return true;
		}

		GameStateManager.Instance.StartGame(() =>
		{
			//一括で切り替えを無効にする
			foreach (var v in this.views)
			{
				// Every view gets its back-reference to this scene and starts hidden. Only the
				// current view is activated later, by Initialize or by SetupView.
				v.scene = this;
				v.gameObject.SetActive(false);
			}
			
			//試合終了後か?
			if (GameDecision.EndGameCheck())
			{
				//レイドだったら処理を分ける
				if (TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.Raid)
				{
					// A raid result comes back as MessageRaidSaveMatch. The boss result, next
					// boss, group result, both award lists and the stats are stored here before
					// the result view reads them.
					MatchGame.Instance.EndRaid(
						(Message recv) =>
						{
							// The response is kept on GameStateManager, which is where the skip
							// branch below reads it from.
							GameStateManager.Instance.SaveMatchResponse = recv;
							var message = recv as MessageRaidSaveMatch;
							this.UserRaidBossResult = message.UserRaidBossResult;
							this.UserRaidBossNext = message.NextUserRaidBoss;
							this.UserRaidGroupResult = message.UserRaidGroupResult;
							this.RaidAwards = message.RaidAwards.ToArray();
							this.Stats = GameStateManager.Instance.Stats;
							this.RaidPointAwards = message.RaidPointAwards.ToArray();
							this.ShowResultView();
						}
					);
				}
				else
				{
					MatchGame.Instance.EndSpecialMatch(
						(Message recv) =>
						{
							GameStateManager.Instance.SaveMatchResponse = recv;
							var message = recv as MessageSpecialMatchSaveMatch;
							// A special match response carries only the next raid boss, which a
							// later Initialize uses to open RaidAppearView.
							this.UserRaidBossNext = message.UserRaidboss;
							this.ShowResultView();
						}
					);
				}
			}
			//Is試合ビューを飛ばし来た?
			else if (GameStateManager.Instance.PrevScene == GameScene.PlayByPlay || GameDecision.m_isAllSkip)
			{
				// The stored response may be either message type, so each type is tested
				// separately, and the raid fields are filled only for a raid response.
				var raidData = GameStateManager.Instance.SaveMatchResponse as MessageRaidSaveMatch;
				if (raidData != null)
				{
					this.UserRaidBossResult = raidData.UserRaidBossResult;
					this.UserRaidBossNext = raidData.NextUserRaidBoss;
					this.UserRaidGroupResult = raidData.UserRaidGroupResult;
					this.RaidAwards = raidData.RaidAwards.ToArray();
					this.Stats = GameStateManager.Instance.Stats;
					this.RaidPointAwards = raidData.RaidPointAwards.ToArray();
				}

				var specialData = GameStateManager.Instance.SaveMatchResponse as MessageSpecialMatchSaveMatch;
				if (GameStateManager.Instance.SaveMatchResponse is MessageSpecialMatchSaveMatch)
					this.UserRaidBossNext = specialData.UserRaidboss;

				this.ShowResultView();
			}
			else
			{
				// This is a normal entry. The special match data is fetched, and the handler
				// stores it through SpecialMatchGet before Initialize reads it.
				var ms = new MessageSpecialMatchGet(
					(Message _response) =>
					{
						this.SpecialMatchGet = _response as MessageSpecialMatchGet;
						this.StartCoroutine(this.Initialize());
						return true;
					},
					null
				);
				ms.Send();
			}
		});
	}

	/// <summary>初期化処理</summary>
	private IEnumerator Initialize()
	{
		GrandMenuManager.Instance.SetAllActive(true);

		// The first user raid boss with raid_status 2 becomes EscapeBossData. Its raid group is
		// preselected so the RaidAppearView branches below already have a group.
		this.EscapeBossData = this.UserRaidBosses.FirstOrDefault(
			(UserRaidBossData n) =>
			{
				return n.raid_status == 2;
			}
		);

		if (this.IsRaidBossEscaped)
		{
			this.SelectGroup = this.Groups
				.Where((MatchGroupData n) => n as RaidGroupData != null).FirstOrDefault(
				(MatchGroupData n) =>
				{
					return n.group_id == this.EscapeBossData.raid_group_id;
				}
			);
		}

		// When SpecialMatchId is set, raid data or a raid match type sends control down the raid
		// branch; otherwise the id is looked up as a special match.
		if (GameStateManager.Instance.SpecialMatchId > 0)
		{
			if (this.UserRaidBossResult != null || this.UserRaidBossNext != null || TeamUtility.IsRaidMatch)
			{
				var raidGroups = this.Groups
					.Where((MatchGroupData n) => n as RaidGroupData != null);

				if (this.UserRaidBossResult != null)
				{
					// The group is matched by UserRaidGroupResult.raid_group_id, so RaidResultView
					// opens only if that id is among the raid groups.
					this.SelectGroup = raidGroups.FirstOrDefault
					(
						(n) =>
						{
							return n.group_id == this.UserRaidGroupResult.raid_group_id;
						}
					);

					if (this.SelectGroup != null)
					{
						this.NextView<RaidResultView>();
					}
				}

				else
				if (this.UserRaidBossNext != null)
				{
					this.SelectGroup = raidGroups.FirstOrDefault
					(
						(n) =>
						{
							return n.group_id == this.UserRaidBossNext.raid_group_id;
						}
					);

					if (this.SelectGroup != null)
					{
						this.NextView<RaidAppearView>();
					}
				}
				else
				if (this.IsRaidBossEscaped)
				{
					this.NextView<RaidAppearView>();
				}

				else
				{
					// In this branch SpecialMatchId is treated as a user raid boss id. That boss's
					// raid group selects MatchDetailView, and if no group is found no transition
					// starts.
					var userRaidBoss = this.UserRaidBosses.FirstOrDefault
					(
						(n) =>
						{
							return n.user_raid_boss_id == GameStateManager.Instance.SpecialMatchId;
						}
					);

					if (userRaidBoss != null)
					{
						this.SelectGroup = raidGroups.FirstOrDefault
						(
							(n) =>
							{
								return n.group_id == userRaidBoss.raid_group_id;
							}
						);
					}

					if (this.SelectGroup != null)
					{
						this.NextView<MatchDetailView>();
					}
				}
			}

			else
			if (this.IsRaidBossEscaped)
			{
				this.NextView<RaidAppearView>();
			}

			else
			{
				// Here the id is a special match id, and its group id picks the
				// SpecialMatchGroupData to open in MatchDetailView.
				var matchData = DataBase.ManagerBase<DataBase.SpecialMatches, DataBase.SpecialMatchData>.Get(GameStateManager.Instance.SpecialMatchId);

				if (matchData != null)
				{
					this.SelectGroup = this.Groups
					.Where((MatchGroupData n) => n as SpecialMatchGroupData != null)
					.FirstOrDefault(
						(n) =>
						{
							return n.group_id == matchData.special_match_group_id;
						}
					);

					if (this.SelectGroup != null)
					{
						this.NextView<MatchDetailView>();
					}
				}
			}
		}
		else
		if (this.IsRaidBossEscaped)
		{
			this.NextView<RaidAppearView>();
		}

		// No transition started, so the current view is activated and set up directly instead of
		// through SetupView. That view is either the serialized default or the last one shown.
		if (!this.isMove)
		{
			this.currentView.gameObject.SetActive(true);
			yield return this.StartCoroutine(this.currentView.Setup());
		}

		// These are cleared after use so that a later Initialize in the same scene does not
		// redirect again.
		GameStateManager.Instance.SpecialMatchId = 0;
		TeamUtility._MatchType = StateTypes.MatchType.NotMatch;

		//移動完了まで待機
		while (isMove)
			yield return 0;
		// This runs only after centering has finished, because isMove is cleared in
		// centerOnChild.onFinished.
		this.OnInitialized();
	}

	/// <summary>結果一覧画面表示</summary>
	private void ShowResultView()
	{

		//結果画面を表示
		this.resultview.gameObject.SetActive(true);

		// Fills the result view from the stats and quarter scores stored in GameStateManager.
		this.SetResultDraw();


		// After the result effect, any awards are shown first and LevelUpCheck runs when the award
		// window ends; with no awards, LevelUpCheck runs at once. SpecialMatchAwards is cleared so
		// the awards appear only once.
		this.resultview.effectCallback = () =>
		{
			//報酬があれば報酬画面を表示
			var awardList = GameStateManager.Instance.SpecialMatchAwards ?? new List<AwardData>();
			if (awardList.Count > 0)
			{
				//報酬出す
				this.awardView.SetAwardWindow(GameStateManager.Instance.SpecialMatchAwards, () => this.awardView.StartScale());
				this.awardView.endCallback = this.resultview.LevelUpCheck;
				GameStateManager.Instance.SpecialMatchAwards = null;
			}
			else
			{
				this.resultview.LevelUpCheck();
			}
		};


		// While the result view is up, the Android back key goes through CloseResultView.
		GameStateManager.Instance.CallBackAndroidKey = CloseResultView;

		FadeManager.Instance.FadeIn(
			0.5f
			);
	}

	/// <summary>初期化完了時処理</summary>
	private void OnInitialized()
	{
		GrandMenuManager.Instance.BackCallback = () =>
		{
			// The menu's back button is forwarded to the current view, but it is ignored during a
			// slide.
			if (!this.isMove) this.currentView.Back();
		};

		FadeManager.Instance.FadeIn(
			1.0f
			, () =>
			{
				this.centerOnChild.CenterOn(this.currentView.transform);
			}
			);
	}

	/// <summary>result画面を閉じる</summary>
	public void CloseResultView()
	{
		// Each back press removes one layer at a time: first an open award window, then a running
		// effect (which is skipped), then a popup. Only when none of these is open does the scene
		// leave the result view.
		if (awardView.m_isCreateEnd)
		{
			awardView.OnClickButton();
			return;
		}
		else if (resultview.m_effect.gameObject.activeSelf)
		{
			resultview.OnSkipEffet();
			return;
		}
		else
			if (resultview.PopuOpenCheck())
		{
			resultview.ClosePopup();
			return;
		}

		// Match state is cleared before the fade out, so the data fetched afterwards starts from a
		// non-match state.
		GrandMenuManager.Instance.BackCallback = null;

		TextureManager.ClearFaceTextures();

		ResultView.IsLevelUpCheck = false;

		GameDecision.Clear();
		GameStateManager.Instance.SaveMatchResponse = null;

		//コスト情報を反映
		GrandMenuManager.Instance.SetCostPointInfo();

		TeamUtility._MatchType = StateTypes.MatchType.NotMatch;

		GameStateManager.Instance.ResetCurrentTeamData();

		//BGM変更
		SoundManager.Instance.PlayBgm("101_mypage", true);

		FadeManager.Instance.FadeOut(
			0.5f,
			() =>
			{
				//非アクティブ状態に
				this.resultview.gameObject.SetActive(false);

				// After the fade, the special match data is fetched again and Initialize runs.
				// UserRaidBossResult and UserRaidBossNext, set by the match-end handlers, are
				// still present, so if SpecialMatchId is still set the scene can open
				// RaidResultView or RaidAppearView.
				var ms = new MessageSpecialMatchGet(
					(Message _response) =>
					{
						this.SpecialMatchGet = _response as MessageSpecialMatchGet;
						this.StartCoroutine(this.Initialize());
						return true;
					},
					null
				);
				ms.Send();
			}
		);
	}

	/// <summary>対象を元に新しい位置を算出し,セット</summary>
	public void SetViewPosition(MatchViewBase _view, float _direction)
	{
		// The x position is panel width × direction + current clip offset. With a 640-wide panel
		// and clip offset 0, direction 1 gives 640 and -1 gives -640, one screen to the right or
		// left of the visible area.
		_view.transform.localPosition = Vector3.right * this.rootPanel.width * _direction + Vector3.right * this.matchMain.clipOffset.x;
	}

	/// <summary>次の指定画面に遷移</summary>
	public void NextView<T>() where T : MatchViewBase
	{
		if (this.isMove) return;

		// The first view assignable to T is placed one screen to the right before the jump, so the
		// slide comes in from that side.
		var v = this.views.FirstOrDefault((n) => n as T != null);

		if (v != null)
		{
			this.SetViewPosition(v, 1);
		}

		this.JumpView(v);
	}

	/// <summary>前の指定画面に遷移</summary>
	public void PrevView<T>() where T : MatchViewBase
	{
		if (this.isMove) return;
		// This works like NextView, but the view is placed one screen to the left, so the slide
		// runs the other way.
		var v = this.views.FirstOrDefault((n) => n as T != null);
		if (v != null)
		{
			this.SetViewPosition(v, -1);
		}
		this.JumpView(v);
	}

	/// <summary>指定画面取得</summary>
	public T GetView<T>() where T : MatchViewBase
	{
		// Returns null during a transition, even when a view of type T exists.
		if (this.isMove) return null;
		return this.views.FirstOrDefault(
			(MatchViewBase n) =>
			{
				return n as T != null;
			}
		) as T;
	}

	/// <summary>指定された画面に移動</summary>
	public void JumpView(MatchViewBase _view)
	{
		var prev = this.currentView;
		// A jump is refused while another is in progress, or when the target is already the
		// current view.
		if (this.isMove || _view == prev) return;
		this.isMove = true;

		// The current view is taken from the views array by reference.
		this.currentView = this.views.FirstOrDefault((n) => n == _view);

		// onFinished is replaced on every jump. It hides the previous view captured above, and it
		// is the only place where isMove is set back to false.
		this.centerOnChild.onFinished = () =>
		{
			prev.gameObject.SetActive(false);
			this.isMove = false;
		};

		this.StartCoroutine(this.SetupView());
	}

	/// <summary>指定したテクスチャをバナーにセットする</summary>
	private IEnumerator SetupTexture(string _path, string _file, UITexture _target)
	{
		// A loader component is added for each call and destroyed in the load callback after the
		// texture has been taken.
		var loader = this.gameObject.AddComponent<AssetBundleLoader>();

		yield return this.StartCoroutine(loader.Load(_path,

			//loading is complete
			(AssetBundle bundle) =>
			{
				if (bundle == null)
				{
					return;
				}
				// The asset is looked up by the file name plus ".png". If nothing loads, the
				// target keeps its current texture.
				var banner = bundle.Load(_file + ".png") as Texture;

				if (banner)
				{
					_target.mainTexture = banner;
				}

				// Unload(false) releases the bundle but keeps the assets already loaded from it,
				// so the texture assigned above stays usable.
				bundle.Unload(false);

				Destroy(loader);
				loader = null;
			}
			)
		);
	}

	/// <summary>ボスバナーをセット</summary>
	public IEnumerator SetupBossBanner(UITexture _target)
	{
		// The banner file name is the selected group's poster, so SelectGroup must be set before
		// this runs.
		yield return this.StartCoroutine(
			this.SetupTexture(
				"2DAssets/SpecialMatch",
				this.SelectGroup.poster,
				_target
				)
			);
	}
	#endregion MonoBehaviour methods

	#region Private methods
	/// <summary>Viewをセットする</summary>
	private IEnumerator SetupView()
	{
		// The loading indicator stays up while the view's Setup coroutine runs, and it is removed
		// once centering has started.
		LoadingManager.Instance.ShortLoadingDraw(true);

		this.currentView.gameObject.SetActive(true);

		yield return this.StartCoroutine(this.currentView.Setup());

		// Starting the centering slide leads to onFinished, which hides the previous view and ends
		// the transition.
		this.centerOnChild.CenterOn(this.currentView.transform);

		LoadingManager.Instance.DestroyForceObj();
	}




	/// <summary>設定する結果情報を登録</summary>
	private void SetResultDraw()
	{
		//ユーザー情報
		var owner = GameStateManager.Instance.User.Value;

		//mainチームData
		var mainTeam = GameStateManager.Instance.UserTeams.Value[0];

		// These are ten ids in slot order: five starters, then five bench players, from the first
		// user team.
		var playerIds = new List<int>();
		playerIds.Add(mainTeam.user_player_id1);
		playerIds.Add(mainTeam.user_player_id2);
		playerIds.Add(mainTeam.user_player_id3);
		playerIds.Add(mainTeam.user_player_id4);
		playerIds.Add(mainTeam.user_player_id5);
		playerIds.Add(mainTeam.user_player_id_bench1);
		playerIds.Add(mainTeam.user_player_id_bench2);
		playerIds.Add(mainTeam.user_player_id_bench3);
		playerIds.Add(mainTeam.user_player_id_bench4);
		playerIds.Add(mainTeam.user_player_id_bench5);

		var playerDatas = new List<PlayerResultData>();

		// Each id is matched against every stats entry, so a player without stats is left out and
		// the list keeps the team's slot order.
		foreach (var id in playerIds)
		{
			foreach (var n in GameStateManager.Instance.Stats)
			{
				if (n.userPlayerId == id)
				{
					var player = new PlayerResultData();
					var userPlayer = PlayerDataUtility.GetUserPlayerData(id);
					player.name = DataBase.PlayerNames.ChangeFromPlayerId(userPlayer.player_id);
					player.position = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayer.player_id).position_id_main;
					player.time = n.time;
					player.point = n.pts;
					player.assist = n.ast;
					player.block = n.blk;
					player.rebound = n.reb;
					player.steel = n.stl;
					player.level = userPlayer.level;
					player.rarity_id = userPlayer.rarity_id;
					player.exp = userPlayer.exp;
					// The previous experience and level come from the earlier user player
					// snapshot, which gives the result view both values to compare.
					player.exp_prev = PlayerDataUtility.GetUserPlayerData(GameStateManager.Instance.UserPlayers.PrevValue, id).exp;
					player.level_prev = PlayerDataUtility.GetUserPlayerData(GameStateManager.Instance.UserPlayers.PrevValue, id).level;

					playerDatas.Add(player);
				}
			}
		}

		var data = new ResultData();

		data.owner_nickname = owner.nickname;
		data.owner_team_data = DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(owner.original_team_id);
		data.owner_scores = GameStateManager.Instance.UserQuarterPoint;

		data.opponent_nickname = GameStateManager.Instance.OpponentUser.nickname;
		data.opponent_team_data = DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(GameStateManager.Instance.OpponentUser.original_team_id);
		data.opponent_scores = GameStateManager.Instance.OpponentQuarterPoint;

		data.match_name = DataBase.TextDataManagerBase<DataBase.SpecialMatchNames>.Change(GameStateManager.Instance.SpecialMatchId);

		// A special match result is shown as a single game in a single phase and category.
		data.max_games = 1;
		data.phase_number = 1;
		data.game_num = 1;
		data.category_num = 1;

		data.player_item_datas = playerDatas.ToArray();

		this.resultview.Setup(data);
	}
	#endregion Private methods
}
