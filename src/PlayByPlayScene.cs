/*
 * Shows the play-by-play timeline of one quarter of a match and decides which scene comes next.
 * Awake reads the match data and current quarter from GameStateManager, decides whether the
 * quarter still plays out automatically (isDuringGame), and picks the next-button text. Start
 * launches the Setup coroutine, which resolves team data, waits for player model checks when
 * needed, builds one TableBase row per entry through SetupTimeLine, shows scores and bonus power,
 * then fades in. During auto-play each table reports back through OnTableShowed, which advances
 * tableIdx until OnAllWatched unlocks the UI. The state value gates the skip handlers, quarter
 * arrows and FixedUpdate, and OnNextGame marks everything watched before changing scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using DataBase;
using PlayByPlay;

public class PlayByPlayScene : MonoBehaviour
{
	/// <summary>
	/// Gates the handlers: OnSkip and OnAllSkip act only in AutoScroll, the quarter arrows and
	/// FixedUpdate ignore Setup, and Setup() waits while the state is still Setup.
	/// </summary>
	public enum State
	{
		Setup = 1, // 開始時のデータ取得待機状態
		AutoScroll, // 自動でスクロールしている状態
		ScrollEnd, // スクロールが終了
		ChangeQuarter, // Quarter切り替え中のUIロック状態
		Skip, // すべてスキップ中
		Preview, // プレビュー
	}
	
	public State state { get; set; }
	
	public GameScene PrevScene { get; set; }

	// UserTeamDataは送られてくるので、どのクォーター遷移からきても変化する。
	public UserTeamData UserTeamData { get; private set; }
	/// <summary>
	/// Built by ChangeOpponentTeamData from the opponent's server data, so both teams share the
	/// UserTeamData shape used by the TeamUtility helpers.
	/// </summary>
	public UserTeamData OpponentTeamData { get; private set; }
	
	[Header("タイムラインに表示するテーブル"), SerializeField]
	private GameObject matchTable = null;
	
	[Header("UIRootのPanel"), SerializeField]
	private UIPanel rootPanel = null;
	
	[SerializeField]
	private UIScrollView scrollView = null;
	
	[SerializeField]
	private UIGrid grid = null;
	
	[SerializeField]
	private UICenterOnChild centerOnChild = null;

	[Header("チームデータ"), SerializeField]
	private TeamInfo userTeam = null;
	
	[SerializeField]
	private TeamInfo opponentTeam = null;

	[SerializeField]
	private GameObject disabledArea = null;

	[SerializeField]
	private UIPlayTween quarterTween = null;

	[SerializeField]
	private UILabel quarterTweenLabel = null;

	[SerializeField]
	private UILabel quarterStateLabel = null;

	[SerializeField]
	private UIWidget arrowLeft = null;
	
	[SerializeField]
	private UIWidget arrowRight = null;

	[SerializeField]
	private GameObject skipButton = null;

	[SerializeField]
	private GameObject allSkipButton = null;

	[SerializeField]
	private UILabel nextGameButtonLabel = null;

	[SerializeField]
	private UILabel[] acronyms = null;
	
	/// <summary>
	/// Outer index is the quarter, inner list the entries of that quarter; the isWatched and
	/// isPreview flags are written straight onto these objects taken from GameStateManager.
	/// </summary>
	private List<List<MatchData>> matchDatas;
	
	/// <summary>
	/// Index-aligned with matchDatas[quarter]; SetupTimeLine rebuilds the list but reuses existing
	/// row objects across quarter changes.
	/// </summary>
	private List<TableBase> tables;

	private int quarter;
	
	/// <summary>
	/// Index of the next table to reveal; equals tables.Count once all are shown. SetupTimeLine
	/// sets it when arriving from the Match scene.
	/// </summary>
	private int tableIdx;
	
	/// <summary>
	/// True while the quarter's last entry is unwatched, meaning the timeline auto-plays; Awake
	/// clears it for non-match visits and for the return to team edit.
	/// </summary>
	private bool isDuringGame;
	
	// ボーナス計算前のスキル総合力
	private BonusParameter baseUserTotalParam;
	/// <summary>
	/// Baseline lineup totals recomputed on every Setup; GetFixTotalParameter scales them by each
	/// table's skill bonus percentages.
	/// </summary>
	private BonusParameter baseOpponentTotalParam;
	
	/// <summary>
	/// Indexed by quarter, so the quarter index must stay below five for both text-id arrays.
	/// </summary>
	private string[] quarterTextIds = 
	{
		"COMMON_MATCH_QUARTER_FIRST",
		"COMMON_MATCH_QUARTER_SECOND",
		"COMMON_MATCH_QUARTER_THIRD",
		"COMMON_MATCH_QUARTER_FOURTH",
		"COMMON_MATCH_QUARTER_OVERTIME"
	};
	
	private string[] quarterAcronymTextIds = 
	{
		"COMMON_FIRST_QUATER",
		"COMMON_SECOND_QUATER",
		"COMMON_THIRD_QUATER",
		"COMMON_FORTH_QUATER",
		"COMMON_OVERTIME"
	};

	/// <summary>
	/// Reset by SetHomeAndAway at the start of every Setup and SetupTimeLine.
	/// </summary>
	public bool mIsOwnUniformHome { set; get; }
	public bool mIsOppUniformHome { set; get; }
	
	private void Awake()
	{
		// Outside a game the scene leaves for Top and returns before any field is set up.
		if (!Singleton<GameStateManager>.Instance.IsInGame)
		{
			Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, true);
			return;
		}
		// The fade sprite starts opaque and the panels start transparent; Setup restores both once
		// the data is placed.
		Singleton<FadeManager>.Instance.mFadeSprite.alpha = 1f;
		Singleton<GameStateManager>.Instance.NeedMasterDataUpdate = false;
		Singleton<GameStateManager>.Instance.NeedOperationDataUpdate = false;
		state = State.Setup;
		rootPanel.alpha = 0f;
		scrollView.panel.alpha = 0f;
		nextGameButtonLabel.transform.parent.gameObject.SetActive(false);
		matchDatas = Singleton<GameStateManager>.Instance.MatchDatas;
		quarter = Singleton<GameStateManager>.Instance.CurrentQuaterNumber;
		PrevScene = Singleton<GameStateManager>.Instance.PrevScene;
		tables = new List<TableBase>();
		// Example: if the last entry of this quarter is already watched, this is a revisit, so
		// isDuringGame is false and the whole timeline is shown at once.
		isDuringGame = !matchDatas[quarter][matchDatas[quarter].Count - 1].isWatched;
		
		// TeamからPlayByPlaySceneにきた場合
		if (PrevScene == GameScene.Team)
		{
			// Arriving from Team means a match is in progress; if the quarter was already fully
			// watched, every entry is marked watched and taken out of preview.
			TeamUtility._backupOpponentPlayerData = Singleton<GameStateManager>.Instance.OpponentPlayers;
			Singleton<GameStateManager>.Instance.IsInMatch = true;
			// 途中から見始め
			if (!isDuringGame)
			{
				Singleton<GameStateManager>.Instance.CallBackAndroidKey = OnNextGame;
				foreach (var _data in matchDatas[quarter])
				{
					_data.isWatched = true;
					_data.isPreview = false;
				}
			}
		}
		// Match以外からPlayByPlaySceneにきた場合
		else if (PrevScene != GameScene.Match)
		{
			// Any origin other than Team or Match is a browse-only view: not in match and nothing
			// auto-plays. A Match origin leaves IsInMatch unchanged.
			Singleton<GameStateManager>.Instance.IsInMatch = false;
			isDuringGame = false;
		}
		
		if (!Singleton<GameStateManager>.Instance.IsInMatch || GameDecision.EndGameCheck() ||
			// チュートリアルマッチの場合全部スキップさせる
		    TeamUtility._MatchType == StateTypes.MatchType.TutorialMatch)
		{
			nextGameButtonLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_OUTCOME_GAME");
		}
		else
		{
			// チーム編集に戻るとき
			if (TeamUtility.PrevQuarterType == GameDecision.GetQuarterType())
			{
				nextGameButtonLabel.text = TextDataManagerBase<TextResources>.Change("PBP_TEAM_EDIT");
				foreach (var _data in matchDatas[quarter])
				{
					_data.isWatched = true;
				}
				isDuringGame = false;
			}
			// 次へ進む。
			else
			{
				nextGameButtonLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_NEXT_GAME");
			}
		}
		
		if (isDuringGame)
		{
			arrowLeft.alpha = 0f;
			arrowRight.alpha = 0f;
		}
		else
		{
			arrowLeft.alpha = quarter == 0 ? 1f : 0f;
			arrowRight.alpha = quarter == matchDatas.Count - 1 || TeamUtility._MatchType != StateTypes.MatchType.TutorialMatch ? 1f : 0f;
		}


		// チュートリアルマッチの場合全部スキップさせる
		if(TeamUtility._MatchType == StateTypes.MatchType.TutorialMatch)
		{
			// Each back-key callback clears itself after one call, so a single press triggers it
			// at most once.
			Singleton<GameStateManager>.Instance.CallBackAndroidKey = () => { OnSkip(); Singleton<GameStateManager>.Instance.CallBackAndroidKey = null; };
		}
		else
		{
			Singleton<GameStateManager>.Instance.CallBackAndroidKey = () => { OnNextGame(); Singleton<GameStateManager>.Instance.CallBackAndroidKey = null; };
		}

		// Rows are ordered by MatchData.id, not by the order they were instantiated.
		grid.onCustomSort = (t1, t2) =>
		{
			var tb1 = t1.GetComponent<TableBase>();
			var tb2 = t2.GetComponent<TableBase>();
			return tb1.Data.id.CompareTo(tb2.Data.id);
		};

	}

	private void Start()
	{
		// Setup removes this loading overlay with DestroyForceObj after the panels are made
		// visible.
		LoadingManager.Instance.ShortLoadingDraw(true);

		// The quarter telop stays hidden until Setup plays it on the first arrival from Team.
		quarterTween.gameObject.SetActive(false);
		
		StartCoroutine(Setup());
	}
	
	/// <summary>
	/// Runs once from Start and again from ChangeQuarter for each quarter switch.
	/// </summary>
	private IEnumerator Setup()
	{
		SetHomeAndAway();

		SetQuarterTeamData(quarter);
		
		// Matchからの場合は、AsyncSceneManagerで取得済みのためスキップ
		if (PrevScene != GameScene.Match)
		{
			yield return StartCoroutine(ModelCheckAllUserPlayer());
		}

		// tables is non-empty only after an earlier run, so a true value means a quarter switch:
		// no fade or telop, OnInitialized is called directly.
		bool isChangeQuarter = tables.Count > 0;
		
		// Not awaited; the loop below waits instead for SetupTimeLine's scroll-finish callback to
		// move state out of Setup.
		StartCoroutine(SetupTimeLine());

		// Blocks input during auto-play; OnAllWatched deactivates it.
		disabledArea.SetActive(true);

		quarterTweenLabel.text = TextDataManagerBase<TextResources>.Change(quarterTextIds[quarter]);

		foreach (var _label in acronyms)
		{
			_label.text = TextDataManagerBase<TextResources>.Change(quarterAcronymTextIds[quarter]);
		}

		var user = Singleton<GameStateManager>.Instance.User.Value;
		var opponent = Singleton<GameStateManager>.Instance.OpponentUser;

		userTeam.Setup(user.nickname, user.original_team_id, TeamUtility.GetTeamTotalPower(UserTeamData, true, true));	
		opponentTeam.Setup(opponent.nickname, opponent.original_team_id, TeamUtility.GetTeamTotalPower(OpponentTeamData, false, true));

		// The lineup can differ per quarter, so the baselines are rebuilt from this quarter's team
		// data.
		baseUserTotalParam = GetTotalParameter(TeamUtility.SearchPlayerId(UserTeamData, true, true));
		baseOpponentTotalParam = GetTotalParameter(TeamUtility.SearchPlayerId(OpponentTeamData, true, false));
		
		while (state == State.Setup)
		{
			yield return 0;
		}

		// Example with 12 entries: a revisit shows entry 11's final score and bonus; while playing
		// with tableIdx 0, entry 0's score before its play and zero bonus; with tableIdx past the
		// end, the final values again.
		if (!isDuringGame)
		{
			var data = tables[tables.Count-1].Data;
			SetScore(data.UserPoint, data.RaivalPoint);
			SetFixPower(GetFixTotalParameter(baseUserTotalParam, data.UserSkillBonus), GetFixTotalParameter(baseOpponentTotalParam, data.OpponentSkillBonus));
		}
		else if (tableIdx < tables.Count)
		{
			var data = tables[tableIdx].Data;
			SetScore(data.OldUserPoint, data.OldRaivalPoint);
			SetFixPower(0, 0);
		}
		else
		{
			var data = tables[tables.Count - 1].Data;
			SetScore(data.UserPoint, data.RaivalPoint);
			SetFixPower(GetFixTotalParameter(baseUserTotalParam, data.UserSkillBonus), GetFixTotalParameter(baseOpponentTotalParam, data.OpponentSkillBonus));
		}
		if (!isDuringGame)
		{
			var data = tables[tables.Count-1].Data;
			SetScore(data.UserPoint, data.RaivalPoint);
			SetFixPower(GetFixTotalParameter(baseUserTotalParam, data.UserSkillBonus), GetFixTotalParameter(baseOpponentTotalParam, data.OpponentSkillBonus));
		}
		
		rootPanel.alpha = 1f;
		scrollView.panel.alpha = 1f;

		yield return 0;
		
		LoadingManager.Instance.DestroyForceObj();
		
		// Three entry paths: quarter switch starts at once, first arrival from Team plays the
		// quarter telop after the fade, anything else starts after the fade.
		if (isChangeQuarter)
		{
			OnInitialized();
		}
		else if (isDuringGame && PrevScene == GameScene.Team)
		{
			Singleton<FadeManager>.Instance.FadeIn(0.5f, () =>
			{
				// 3クォータの結果画面に入った時、チュートリアルの場合チュートリアルを走らす
				if (!Singleton<GameStateManager>.Instance.IsFinishTutorial &&
				    Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3)
				{
					Singleton<TutorialManager>.Instance.ShowMatchTutorial();
					Singleton<TutorialManager>.Instance.SetupOkButtonCallback(() =>
					{
						quarterTween.Play(true);
						SoundManager.Instance.PlayJingle("209_telop_wipein", true);
					});
				}
				else
				{
					quarterTween.Play(true);
					SoundManager.Instance.PlayJingle("209_telop_wipein", true);
				}
			});
		}
		else
		{
			Singleton<FadeManager>.Instance.FadeIn(0.5f, OnInitialized);
		}

		// Match types without a case keep whatever BGM is already playing.
		switch (TeamUtility._MatchType)
		{
		case StateTypes.MatchType.Championship:
		case StateTypes.MatchType.TutorialMatch:
			SoundManager.instance.PlayBgm(3, true);
			break;
		case StateTypes.MatchType.Quest:
		case StateTypes.MatchType.SpecialMatch:
		case StateTypes.MatchType.Raid:
			SoundManager.instance.PlayBgm(4, true);
			
			break;
		case StateTypes.MatchType.FriendlyMatch:
			SoundManager.instance.PlayBgm(5, true);
			break;
		}
		if(Singleton<GameStateManager>.Instance.PrevScene == GameScene.Team)
		{
			SoundManager.instance.SoundFadeIn(SoundManager.SoundVolumeType.TeamOrganization);
		}
		yield return true;
	}
	
	/// <summary>
	/// Reuses row objects by index, creates extras and destroys leftovers. Example: 10 old rows and
	/// 8 entries reuse rows 0–7 and destroy 8–9; 12 entries reuse all 10 and create 2.
	/// </summary>
	private IEnumerator SetupTimeLine()
	{
		SetHomeAndAway();
		var datas = matchDatas[quarter];
		var oldList = tables;
		tables = new List<TableBase>();
		int i = 0;
		for (i = 0; i < datas.Count; ++i)
		{
			var data = datas[i];
			// Preview時は既読のみ。
			// GameResultでそのフラグが引き継がれるので、
			// Preview中以外ならここである程度分ける
			if (!isDuringGame)
			{
				// Outside auto-play every entry is marked read before its table is set up, so rows
				// show their read state.
				data.isWatched = true;
			}
			
			TableBase table = null;
			if (oldList.Count <= i)
			{
				var obj = Instantiate(matchTable) as GameObject;
				obj.name = data.id.ToString();
				obj.transform.parent = grid.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				table = obj.GetComponent<TableBase>();
				tables.Add(table);
				// Row setup runs as its own coroutine and is not awaited here.
				StartCoroutine(table.Setup(this, data));
			}
			else
			{
				table = oldList[i];
				StartCoroutine(table.Setup(this, data));
				tables.Add(table);
			}
			
			if (!isDuringGame)
			{
				// Manual dragging is enabled only for the static, non-auto-playing view.
				table.GetComponent<UIDragScrollView>().enabled = true;
				table.Data.isWatched = true;
			}
			
			// マッチからの場合、前回の続きのテーブルを記録
			if (PrevScene == GameScene.Match && Singleton<GameStateManager>.Instance.SceneMatchData[0] == data)
			{
				tableIdx = i + 1;
			}
		}

		// データがすでに消されている場合
		while (i < oldList.Count)
		{
			Destroy(oldList[i].gameObject);
			++i;
		}
		
		bool isReposition = false;
		
		// One-shot callback: it unhooks itself, resets the scroll and raises the flag the loop
		// below waits on.
		grid.onReposition = () =>
		{
			grid.onReposition = null;
			scrollView.ResetPosition();
			isReposition = true;
		};
		grid.Reposition();
		
		while (!isReposition)
		{
			yield return 0;
		}
		
		yield return 0;

		// 自動スクロール終了時に呼ばれる
		centerOnChild.onFinished = () =>
		{
			centerOnChild.onFinished = null;
			if (datas[datas.Count-1].isWatched)
			{
				state = State.ScrollEnd;
				OnAllWatched();
			}
			else
			{
				state = State.AutoScroll;
			}
		};
		
		// Spring strength is raised to 100 only for this initial positioning and then restored.
		var spring = centerOnChild.springStrength;
		centerOnChild.springStrength = 100f;
		scrollView.verticalScrollBar.gameObject.SetActive(true);
		MoveTimelinePosition();
		centerOnChild.springStrength = spring;
		yield return true;
	}
	
	/// <summary>
	/// Example: tableIdx 3 jumps to the top and runs onFinished at once; tableIdx 8 centers on
	/// table 6; tableIdx equal to tables.Count centers on the third row from the end, which needs
	/// at least three rows.
	/// </summary>
	private void MoveTimelinePosition()
	{
		// (6, 7)の場合に早送りされてしまう。
		// その場で表示
		if (tableIdx <= 5)
		{
			scrollView.verticalScrollBar.value = 0f;
			if (centerOnChild.onFinished != null)
			{
				centerOnChild.onFinished();
			}
		}
		// 終了間際
		// 上から3つめのテーブルの番号を出すように引いておく。
		// 片足分の高さになってるはず
		else if (tableIdx >= tables.Count)
		{
			centerOnChild.CenterOn(tables[tables.Count-3].TopPosition);
		}
		// ヘッダー分の余裕を持たせるために
		// 上にあると勝手に判定して一つ上を指定する
		else 
		{
			centerOnChild.CenterOn(tables[tableIdx-2].TopPosition);
		}
	}

	// テレビを見始めた時、一つ目のテーブルを表示する
	private void OnInitialized()
	{
		MoveTimelinePosition();
		if (state == State.AutoScroll)
		{
			tables[tableIdx].Show();
		}

		// マッチ、中途スキップの場合は1クォーター開始前のテロップ表示後に
		// プレビューパートに入る
		if (!isDuringGame &&
		    Singleton<GameStateManager>.Instance.IsInMatch &&
		    PrevScene == GameScene.Match && 
		    Singleton<GameStateManager>.Instance.SceneMatchData.Count > 0 &&
		    Singleton<GameStateManager>.Instance.SceneMatchData[0].isPreview)
		{
			OnNextGame();
		}
	}
	
	// TimeLineが表示された際に呼ばれる
	public void OnTableShowed()
	{
		List<MatchData> datas = matchDatas[quarter];
		var data = datas[tableIdx];
		SetScore(data.UserPoint, data.RaivalPoint, true);
		SetFixPower(GetFixTotalParameter(baseUserTotalParam, data.UserSkillBonus), GetFixTotalParameter(baseOpponentTotalParam, data.OpponentSkillBonus), true);
		
		if (++tableIdx < tables.Count)
		{
			MoveTimelinePosition();
			tables[tableIdx].Show();
		}
		else
		{
			OnAllWatched();
		}
	}
	
	/// <summary>
	/// A finished game inside a match fades out and moves on; otherwise auto-play stops, centering
	/// is disabled, input is unlocked and the next button and arrows appear.
	/// </summary>
	private void OnAllWatched()
	{
		// オールスキップではない。かつマッチ中
		if (Singleton<GameStateManager>.Instance.IsInMatch && GameDecision.EndGameCheck())
		{
			// フェードして、NextGameの内容が呼ばれる。
			Singleton<FadeManager>.Instance.FadeOut(0.5f, OnNextGame);
		}
		else
		{
			state = State.ScrollEnd;
			centerOnChild.enabled = false;
			disabledArea.SetActive(false);
			skipButton.SetActive(false);
			nextGameButtonLabel.transform.parent.gameObject.SetActive(true);
			ShowArrows();
		}
	}

	/// <summary>
	/// After the fade-out, every row is marked watched and out of preview. Within an unfinished
	/// match, a tutorial at quarter index 3 goes to TutorialMatch, other tutorial quarters
	/// increment the quarter and go to Team, and other matches set the quarter from GetQuarterType
	/// and record PrevQuarterType for Awake. Otherwise the quarter resets to 0 and the match
	/// finishes.
	/// </summary>
	public void OnNextGame()
	{
		Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
		        	{
			for (int i = 0; i < tables.Count; ++i)
			{
				tables[i].Data.isWatched = true;
				tables[i].Data.isPreview = false;
			}
			// マッチ画面から遷移してきた場合 (チュートリアルマッチかマッチか)で挙動が異なる
			if (Singleton<GameStateManager>.Instance.IsInMatch && !GameDecision.EndGameCheck())
			{
				if (TeamUtility._MatchType == StateTypes.MatchType.TutorialMatch)
				{
					// チュートリアルマッチは4Q挟む時だけ TutorialMatch に戻り、
					// それ以外なら Team に戻す
					if (Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3)
					{
						Singleton<GameStateManager>.Instance.GotoScene(GameScene.TutorialMatch, false);
					}
					else
					{
						SoundManager.instance.SoundFadeOut(SoundManager.SoundVolumeType.TeamOrganization);
						Singleton<GameStateManager>.Instance.CurrentQuaterNumber++;
						Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
					}
				}
				else 
				{
					SoundManager.instance.SoundFadeOut(SoundManager.SoundVolumeType.TeamOrganization);
					Singleton<GameStateManager>.Instance.CurrentQuaterNumber = (int)GameDecision.GetQuarterType();
					TeamUtility.PrevQuarterType = GameDecision.GetQuarterType();
					Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
				}
			}
			// それ以外
			else
			{
				Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 0;
				MatchGame.Instance.Finish();
			}
				}, true, true);
	}
	
	private void ShowArrows()
	{
		// The left arrow is hidden on the first quarter, the right arrow on the last.
		arrowLeft.alpha = quarter > 0 ? 1f : 0f;
		arrowRight.alpha = quarter < matchDatas.Count - 1 ? 1f : 0f;
	}

	/// <summary>
	/// Example at quarter 2: quarters 2, 3 and 4 all receive quarter 2's lineups, the remaining
	/// rows are marked watched, and after the fade the whole match is started in all-skip mode.
	/// </summary>
	public void OnAllSkip()
	{
		if (state != State.AutoScroll)
		{
			return;
		}
		
		state = State.Skip;
		
		for (int i = quarter; i < 5; ++i)
		{
			var _quarter = (StateTypes.QuarterType)quarter;
			var _nextQuarter = (StateTypes.QuarterType)i;
			TeamUtility.SetAllTeamData(_nextQuarter,
				TeamUtility.GetQuarterUserTeamData(_quarter),
				TeamUtility.GetQuarterOpponentTeamData(_quarter));
		}
		
		while (tableIdx < tables.Count)
		{
			tables[tableIdx++].Data.isWatched = true;
		}
		
		Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
	        	{
		        	// 完全に隠れた後、Masterデータベース系の更新を行ってからデータを投げる
					LoadingManager.Instance.LoadingDraw();
					Singleton<GameStateManager>.Instance.CurrentQuaterNumber = 0;
					StartCoroutine(AllSkipCoroutine());
				});
	}
	
	private IEnumerator AllSkipCoroutine()
	{
		// Waits one frame so the loading overlay drawn in the fade callback appears before
		// MatchStart runs.
		yield return 0;
		
		GameDecision.m_isAllSkip = true;
		MatchGame.Instance.MatchStart(TeamUtility._MatchType);
		
		yield return true;
	}
	
	/// <summary>
	/// In the tutorial at quarter index 3 the skip jumps to the last row's preview; otherwise every
	/// row is marked watched and the scene moves on.
	/// </summary>
	public void OnSkip()
	{
		if (state != State.AutoScroll)
		{
			return;
		}
		
		state = State.Skip;

		if(TeamUtility._MatchType == StateTypes.MatchType.TutorialMatch && quarter == 3)
		{
			TutorialSkip();
		}
		else 
		{
			foreach (var _table in tables)
			{
				_table.Data.isWatched = true;
			}

			OnNextGame();
		}
	}

	// チュートリアル用
	private void TutorialSkip()
	{
		foreach (var _table in tables)
		{
			_table.Data.isWatched = true;
		}

		// During an unfinished tutorial a clutch-time last row stays unwatched, so its preview can
		// still run.
		if(!Singleton<GameStateManager>.Instance.IsFinishTutorial && tables[tables.Count-1].Data.isClutchTime)
		{
			tables[tables.Count-1].Data.isWatched = false;
		}

		// State goes back to AutoScroll after OnSkip set Skip, before the last row's match preview
		// starts.
		state = State.AutoScroll;
		tables[tables.Count-1].PreviewMatchScene();
	}
	
	/// <summary>
	/// After the quarter telop, auto-play starts if still in AutoScroll; otherwise the quarter is
	/// treated as finished.
	/// </summary>
	public void OnCompleteQuarterTween()
	{
		if (state == State.AutoScroll)
		{
			OnInitialized();
		}
		else
		{
			state = State.ScrollEnd;
			OnAllWatched();
		}
	}
	
	public void OnNextQuarter()
	{
		// Quarter switches are ignored while a Setup is still running.
		if (state == State.Setup)
		{
			return;
		}
		
		++quarter;
		
		ChangeQuarter();
	}
	
	public void OnPrevQuarter()
	{
		if (state == State.Setup)
		{
			return;
		}
		
		--quarter;
		
		ChangeQuarter();
	}
	
	private void ChangeQuarter()
	{
		// Wraps the index: with 4 quarters, -1 becomes 3 and 4 becomes 0.
		quarter = (int)Mathf.Repeat(quarter, matchDatas.Count);
		Singleton<GameStateManager>.Instance.CurrentQuaterNumber = quarter;
		LoadingManager.Instance.ShortLoadingDraw(true);
		
		scrollView.panel.alpha = 0f;
		scrollView.verticalScrollBar.gameObject.SetActive(false);
		state = State.Setup;
		// FixedUpdate may have deactivated off-screen rows, so all are reactivated before Setup
		// reuses and repositions them.
		foreach (var _table in tables)
		{
			_table.gameObject.SetActive(true);
		}

		StartCoroutine(Setup());
	}
	
	/// <summary>
	/// The last argument of SetScore tells the user team (true) from the opponent (false).
	/// </summary>
	private void SetScore(int _user, int _opponent, bool _playEffect = false)
	{
		userTeam.SetScore(_user, _playEffect, true);
		opponentTeam.SetScore(_opponent, _playEffect, false);
		
	}
	
	private void SetFixPower(int _user, int _opponent, bool _playEffect = false)
	{
		userTeam.SetFixPower(_user, _playEffect);
		opponentTeam.SetFixPower(_opponent, _playEffect);
	}

	/// <summary>
	/// Walks back from the given quarter to the nearest one with opponent data, and takes the user
	/// data from that same quarter. Example: with no opponent data for quarters 3 and 2 but some
	/// for 1, both teams come from quarter 1.
	/// </summary>
	private void SetQuarterTeamData(int _quarter)
	{
		// UserTeamDataはserverから来る値使えば問題ないけど、
		// OpponentTeamDataは使えないので
		// 初クオーターから順走査して値を取得する。
		
		Network.OpponentTeamData oppData = null;
		
		while (oppData == null && _quarter >= 0){
			UserTeamData = TeamUtility.GetQuarterUserTeamData((StateTypes.QuarterType)_quarter);
			oppData = TeamUtility.GetQuarterOpponentTeamData((StateTypes.QuarterType)(_quarter--));
		}
		
		OpponentTeamData = ChangeOpponentTeamData(oppData);
	}

	/// <summary>
	/// Copies the tactics and the ten player slots, five starters and five bench, into the
	/// user-side type.
	/// </summary>
	public Network.UserTeamData ChangeOpponentTeamData(Network.OpponentTeamData _oppTeam)
	{
		return new UserTeamData()
		{
			tactics_id = _oppTeam.tactics_id,
			user_player_id1 = _oppTeam.user_player_id1,
			user_player_id2	= _oppTeam.user_player_id2,
			user_player_id3 = _oppTeam.user_player_id3,
			user_player_id4	= _oppTeam.user_player_id4,
			user_player_id5 = _oppTeam.user_player_id5,
			user_player_id_bench1 = _oppTeam.user_player_id_bench1,
			user_player_id_bench2 = _oppTeam.user_player_id_bench2,
			user_player_id_bench3 = _oppTeam.user_player_id_bench3,
			user_player_id_bench4 = _oppTeam.user_player_id_bench4,
			user_player_id_bench5 = _oppTeam.user_player_id_bench5
		};
	}

	/// <summary>
	/// Starts one model check per non-zero member of both teams at once; count tracks outstanding
	/// checks and the loop waits until every callback has brought it back to zero. Zero entries are
	/// empty slots and are skipped.
	/// </summary>
	private IEnumerator ModelCheckAllUserPlayer()
	{
		var count = 0;

		foreach (var _userPlayer in TeamUtility.GetTeamMemberArray(UserTeamData, UserTeamCategory.All))
		{
			if (_userPlayer == 0)
			{
				continue;
			}

			var playerId = TableBase.GetPlayerId(_userPlayer, UserTeamData, true);

			StartCoroutine(ModelCheck(playerId, Singleton<GameStateManager>.Instance.User.Value.original_team_id, () =>
			{ 
				count--;
			}));

			count++;
		}

		foreach (var _userPlayer in TeamUtility.GetTeamMemberArray(OpponentTeamData, UserTeamCategory.All))
		{
			if (_userPlayer == 0)
			{
				continue;
			}
			var playerId = TableBase.GetPlayerId(_userPlayer, OpponentTeamData, false);

			StartCoroutine(ModelCheck(playerId, Singleton<GameStateManager>.Instance.OpponentUser.original_team_id, () =>
			{ 
				count--;
			}));

			count++;
		}

		while (count > 0)
		{
			yield return 0;
		}

		yield return true;
	}


	/// <summary>
	/// Runs the callback only after CheckModelData's coroutine has completed.
	/// </summary>
	private IEnumerator ModelCheck(int _playerId, int _teamId, System.Action _callback)
	{
		yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(_playerId, _teamId));
		_callback();
	}
	
	/// <summary>
	/// Rows other than the first and last stay active only within 480 units of the panel's clip
	/// offset; nothing is culled during Setup.
	/// </summary>
	private void FixedUpdate()
	{
		if (state == State.Setup) return;
		
		for (int i = 1; i < tables.Count - 1; ++i)
		{
			var pos = (Vector2)tables[i].gameObject.transform.localPosition;
			tables[i].gameObject.SetActive(Vector2.Distance(pos, scrollView.panel.clipOffset) < 480);
		}
	}

	/// <summary>
	/// Position comes from array order: index 0 uses PositionId 1, index 1 PositionId 2, and so on;
	/// stamina is summed without a position.
	/// </summary>
	private BonusParameter GetTotalParameter(UserPlayerData[] _players)
	{
		BonusParameter bonus = new BonusParameter();
		for (int i=0; i<_players.Length; ++i)
		{
			var player = _players[i];
			bonus.inside_shoot += PlayerDataUtility.GetOneParam(player, ParamType.InsideShoot, (PositionId)(i+1));
			bonus.outside_shoot += PlayerDataUtility.GetOneParam(player, ParamType.OutsideShoot, (PositionId)(i+1));
			bonus.dribble += PlayerDataUtility.GetOneParam(player, ParamType.Dribble, (PositionId)(i+1));
			bonus.pass += PlayerDataUtility.GetOneParam(player, ParamType.Pass, (PositionId)(i+1));
			bonus.rebound += PlayerDataUtility.GetOneParam(player, ParamType.Rebound, (PositionId)(i+1));
			bonus.block += PlayerDataUtility.GetOneParam(player, ParamType.Block, (PositionId)(i+1));
			bonus.steal += PlayerDataUtility.GetOneParam(player, ParamType.Steal, (PositionId)(i+1));
			bonus.passcut += PlayerDataUtility.GetOneParam(player, ParamType.Passcut, (PositionId)(i+1));
			bonus.stamina += PlayerDataUtility.GetOneParam(player, ParamType.Stamina);
		}
		return bonus;
	}
	
	/// <summary>
	/// Each stat's bonus is base times percent over 100, truncated, and the nine results are summed
	/// into one number.
	/// </summary>
	private int GetFixTotalParameter(BonusParameter _base, BonusParameter _skillBonus)
	{
		_base.Log();
		_skillBonus.Log();
		return new BonusParameter()
		{
			inside_shoot = GetFixParameter(_base.inside_shoot, _skillBonus.inside_shoot),
			outside_shoot = GetFixParameter(_base.outside_shoot, _skillBonus.outside_shoot),
			dribble = GetFixParameter(_base.dribble, _skillBonus.dribble),
			pass = GetFixParameter(_base.pass, _skillBonus.pass),
			rebound = GetFixParameter(_base.rebound, _skillBonus.rebound),
			block = GetFixParameter(_base.block, _skillBonus.block),
			steal = GetFixParameter(_base.steal, _skillBonus.steal),
			passcut = GetFixParameter(_base.passcut, _skillBonus.passcut),
			stamina = GetFixParameter(_base.stamina, _skillBonus.stamina)
		}.Sum;
	}
	
	/// <summary>
	/// Example: base 250 with 20 gives 50; base 99 with 50 gives 49.5, truncated to 49.
	/// </summary>
	private int GetFixParameter(int _base, int _value)
	{
		return (int)(_base * (_value / 100f));
	}

	/// <summary>
	/// Returns true exactly when SpecialQuestId is non-zero.
	/// </summary>
	private bool IsSpecialQuest()
	{
		bool isSpecialQuest = false;

		if(Singleton<GameStateManager>.Instance.QuestId != 0)
		{
			isSpecialQuest = false;
		}

		if(Singleton<GameStateManager>.Instance.SpecialQuestId != 0)
		{
			isSpecialQuest = true;
		}

		return isSpecialQuest;
	}

	/// <summary>
	/// Reads uniform_home_and_away_flg from the special match, special quest or quest master data.
	/// 1 makes only the opponent home, 2 only the user, 3 both, 4 neither; other values leave the
	/// flags unchanged.
	/// </summary>
	void SetupUniformHomeAndAway()
	{
		int uniformType = 2;

		// 専用マッチ
		if(TeamUtility._MatchType == StateTypes.MatchType.SpecialMatch)
		{
			uniformType = DataBase.ManagerBase<DataBase.SpecialMatches, DataBase.SpecialMatchData>.Get(Singleton<GameStateManager>.Instance.SpecialMatchId).uniform_home_and_away_flg;
		}
		// SPクエスト
		else if(IsSpecialQuest())  
		{
			uniformType = DataBase.ManagerBase<DataBase.SpecialQuests, DataBase.SpecialQuestsData>.Get(Singleton<GameStateManager>.Instance.SpecialQuestId).uniform_home_and_away_flg;
		}
		// クエスト
		else 
		{
			uniformType = DataBase.ManagerBase<DataBase.Quests, DataBase.QuestsData>.Get(Singleton<GameStateManager>.Instance.QuestId).uniform_home_and_away_flg;
		}

		switch (uniformType)
		{
			case 1:
				mIsOwnUniformHome = false;
				mIsOppUniformHome = true;
				break;
			case 2:
				mIsOwnUniformHome = true;
				mIsOppUniformHome = false;
				break;
			case 3:
				mIsOwnUniformHome = true;
				mIsOppUniformHome = true;
				break;
			case 4:
				mIsOwnUniformHome = false;
				mIsOppUniformHome = false;
				break;
		}
	}

	/// <summary>
	/// Defaults to the user at home; friendly matches swap sides, Quest and SpecialMatch use master
	/// data, and all other types keep the default.
	/// </summary>
	void SetHomeAndAway()
	{
		mIsOwnUniformHome = true;
		mIsOppUniformHome = false;
		switch (TeamUtility._MatchType)
		{
			case StateTypes.MatchType.Championship:
				break;
			case StateTypes.MatchType.FriendlyMatch:
				mIsOwnUniformHome = false;
				mIsOppUniformHome = true;
				break;
			case StateTypes.MatchType.Quest:
			case StateTypes.MatchType.SpecialMatch:
				SetupUniformHomeAndAway();
				break;
		}
	}
	
}
