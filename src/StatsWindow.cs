/*
 * Runs a match stats window. Open plays scale and alpha tweens, and once the scale tween stops it
 * builds one team's stats and lays out the player-name and stats scroll views. StatsDataSet fills
 * StatsDictionary with one list of display strings per StatsType, adding one entry per player in
 * PlayerSimpleDataList order, so every column lines up with the names. The two tabs switch teams
 * through OnStatsChange, and OnAnimReverse closes by reversing the tweens and then clearing
 * everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatsWindow : MonoBehaviour
{
	[SerializeField, Header("展開、閉じる時の拡縮アニメーション")]
	private TweenScale TwScale;

	[SerializeField, Header("展開、閉じる時の透過アニメーション")]
	private TweenAlpha TwAlpha;

	

	[SerializeField, Header("選手名用のスクロールビュー")]
	private UIScrollView PlayerNameScroll;

	[SerializeField, Header("各スタッツのスクロールビュー")]
	private UIScrollView StatsParamScroll;

	[SerializeField, Header("スタッツの名前生成用オブジェクト")]
	private StatsPlayerName StatsPlayerNameData;

	[SerializeField, Header("各スタッツのスクロールビュー")]
	private StatsParam[] StatsParamArray;

	[SerializeField, Header("自チーム、相手チームの切り替え用のタブ")]
	private UIToggle[] ToggleArray;

	[SerializeField, Header("タブ切り替え時のアニメーション用")]
	private TweenAlpha[] TwToggleAlphaArray;

	/// <summary>
	/// Keyed by StatsType values 0 to 11. Reset(true) sets it to null and StatsDataSet recreates
	/// it.
	/// </summary>
	private Dictionary<StatsParam.StatsType, List<string>> StatsDictionary = new Dictionary<StatsParam.StatsType, List<string>>();
	private List<StatsWindowData.PlayerSimpleData> PlayerSimpleDataList = new List<StatsWindowData.PlayerSimpleData>();

	private Action m_callback;

	/// <summary>
	/// Set true once the opening tween has finished and the data is laid out, and false again when
	/// the closing tween finishes; OnBack and tab rebuilds are ignored while it is false.
	/// </summary>
	private bool m_isInit;

	private int ListCnt;

	public bool Active
	{
		get { return this.gameObject.activeSelf; }
		set { this.gameObject.SetActive(value); }
	}

	void OnDestroy()
	{
		this.Reset(true);
	}

	/// <summary>
	/// Empties the per-type lists and the player list, and also trims and nulls them when
	/// in_isDestroy is true. It then passes the same flag to Kill on the name builder and on each
	/// StatsParam.
	/// </summary>
	public void Reset(bool in_isDestroy)
	{
		if (StatsDictionary != null)
		{
			foreach (List<string> statsMap in StatsDictionary.Values)
			{
				statsMap.Clear();

				if (in_isDestroy)
				{
					statsMap.TrimExcess();
				}
			}

			StatsDictionary.Clear();

			if (in_isDestroy)
			{
				StatsDictionary = null;
			}
		}

		if (PlayerSimpleDataList != null)
		{
			PlayerSimpleDataList.Clear();
			if (in_isDestroy)
			{
				PlayerSimpleDataList.TrimExcess();
				PlayerSimpleDataList = null;
			}
		}

		StatsPlayerNameData.Kill(in_isDestroy);

		foreach (StatsParam param in StatsParamArray)
		{
			param.Kill(in_isDestroy);
		}
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	public void OnBack()
	{
		// Ignored until the window is fully open, so a back press during the opening tween does
		// nothing.
		if (!m_isInit)
		{
			return;
		}
		
		if (m_callback != null)
		{
			m_callback();
		}
	}

	public void OnAnimReverse(Action in_action)
	{
		this.TwScale.PlayReverse();
		this.TwAlpha.PlayReverse();
		this.TwScale.onFinished.Clear();
		this.StartCoroutine(WaitTweenComplete(this.TwScale, () =>
			{
				this.Reset(false);

				m_isInit = false;

				if (in_action != null)
				{
					in_action();
				}
			}));
	}

	// セカンダリメニュー画面に表示されるアニメーション演出
	public void Open()
	{
		this.Open(null);
	}

	// セカンダリメニュー画面に表示されるアニメーション演出

	public void Open(Action in_closeCallback)
	{
		// Refuses to reopen while already open or while the scale tween is still enabled, which
		// means it is still running.
		if (m_isInit || this.TwScale.enabled)
		{
			return;
		}

		TeamUtility.ChangeLayersChildlen(this.gameObject, LayerMask.LayerToName(this.gameObject.transform.parent.gameObject.layer));

		m_callback = in_closeCallback;

		this.TwScale.enabled = true;
		this.TwScale.PlayForward();
		this.TwAlpha.PlayForward();
		this.TwScale.onFinished.Clear();
		// Data is built and laid out only after the scale tween finishes, and m_isInit is set last
		// so that back presses and tab changes stay ignored until then.
		this.StartCoroutine(WaitTweenComplete(this.TwScale, () =>
		{
			StatsDataSet(TeamUtility.IsUserTeam);

			this.Setup();

			m_isInit = true;
		}));
	}

	private IEnumerator WaitTweenComplete(UITweener _tween, Action _callback)
	{
		while (_tween.enabled)
		{
			// Yielding 0 waits one frame, so the check runs once per frame until the tween
			// disables itself.
			yield return 0;
		}

		_callback();
	}

	void Setup()
	{
		for (int cnt = 0; cnt < StatsParamArray.Length; ++cnt)
		{
			// Element cnt of StatsParamArray receives the list for StatsType cnt, so the array
			// must be ordered by StatsType. It can hold no more than the 12 types StatsDataSet
			// creates, or the dictionary lookup throws.
			StatsParamArray[cnt].Setup(StatsDictionary[((StatsParam.StatsType)cnt)].ToArray(), (StatsParam.StatsType)cnt);
		}

		// まず1ページ分の表示が出来るように調整する
		// 先にスタッツのスクロールビューで縦スクロールしないようにしてコンテンツの高さを表示
		// してコンテンツが収まる様に調整する
		// 次に選手名の表示ビューをスタッツの表示ビューに合わせる

		StatsParamScroll.contentPivot = UIWidget.Pivot.TopLeft;
		StatsParamScroll.movement = UIScrollView.Movement.Custom;
		// Movement of (1, 1) allows both axes while the table is laid out, and the clip height is
		// fixed at 410.
		StatsParamScroll.customMovement = new Vector2(1, 1);
		StatsParamScroll.panel.baseClipRegion = new Vector4(StatsParamScroll.panel.baseClipRegion.x, StatsParamScroll.panel.baseClipRegion.y,
			StatsParamScroll.panel.baseClipRegion.z, 410);

		StatsParamScroll.ResetPosition();

		UITable paramTable = StatsParamScroll.GetComponentInChildren<UITable>();

		paramTable.Reposition();
		paramTable.transform.localPosition = new Vector3(0, 0, 0);
		
		foreach (StatsParam param in StatsParamArray)
		{
			param.transform.localPosition = new Vector3(param.transform.localPosition.x - 50, 0, param.transform.localPosition.z);
		}

		StatsPlayerNameData.Setup(PlayerSimpleDataList.ToArray());

		PlayerNameScroll.enabled = true;
		PlayerNameScroll.contentPivot = UIWidget.Pivot.TopLeft;

		PlayerNameScroll.ResetPosition();

		// Counts the 50-unit rows that fit, truncated, so a view 410 high gives 8.
		ListCnt = (int)(PlayerNameScroll.panel.GetViewSize().y / 50.0f);

		// For example, with room for 8 rows and 8 or fewer players, the names cannot scroll and
		// the stats view is limited to horizontal movement (1, 0).
		if (ListCnt >= PlayerSimpleDataList.Count)
		{
			// ビューの高さが選手の人数を高さよりも高い場合はスクロールできないようにする
			PlayerNameScroll.enabled = false;

			// スタッツのスクロールも選手の人数分になるように調整し、スクロールビューから抜けるような動きをしないようにする
			StatsParamScroll.movement = UIScrollView.Movement.Custom;
			StatsParamScroll.customMovement = new Vector2(1, 0);

			StatsParamScroll.ResetPosition();
			paramTable.Reposition();
		}
		else
		{
			// ビューの高さが選手の人数を表示するには足りない場合はスクロールする高さを選手の名前に合わせる
			PlayerNameScroll.enabled = true;

			PlayerNameScroll.GetComponentInChildren<UITable>().Reposition();

			StatsParamScroll.ResetPosition();
			paramTable.Reposition();
		}
	}

	void Update()
	{
	}

	private void ToggleStatusChange()
	{
		// ToggleArray and TwToggleAlphaArray are indexed together, so the alpha array needs at
		// least as many entries.
		for (int cnt = 0; cnt < ToggleArray.Length; ++cnt)
		{
			if (ToggleArray[cnt].value)
			{
				ToggleArray[cnt].transform.FindChild("Icon").GetComponent<UISprite>().color = new Color(1.0f, 209.0f /255.0f, 0);
				ToggleArray[cnt].GetComponentInChildren<UILabel>().color = new Color(1.0f, 209.0f / 255.0f, 0);
				TwToggleAlphaArray[cnt].enabled = true;
				// TweenAlpha.Begin restarts a fade to 0 over 0.15 seconds and returns the tween,
				// which replaces the array slot; from is then forced to 1.
				TwToggleAlphaArray[cnt] = TweenAlpha.Begin(TwToggleAlphaArray[cnt].gameObject, 0.15f, 0);
				TwToggleAlphaArray[cnt].from = 1;
			}
			else
			{
				ToggleArray[cnt].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
				ToggleArray[cnt].GetComponentInChildren<UILabel>().color = Color.white;
				ToggleArray[cnt].transform.FindChild("Background").GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			}
		}
	}

	public void OnStatsChange()
	{
		// Events from a tab whose value is false are ignored, so only the newly selected tab
		// triggers any work.
		if (!UIToggle.current.value)
		{
			return;
		}

		ToggleStatusChange();

		if(m_isInit)
		{
			// The team comes from the tab name: the text after the first '_' is parsed, and 0
			// means own team, so "Tab_0" selects own team and "Tab_1" the opponent. A name without
			// a number there throws.
			StatsDataSet(int.Parse(UIToggle.current.name.Split('_')[1]) == 0);

			Setup();
		}
	}

	public void OnStatsHelp()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlHelpStats);
		CTWebView.Instance.Show(null);
	}

	private void StatsDataSet(bool in_isMyTeam)
	{
		if (StatsDictionary == null)
		{
			StatsDictionary = new Dictionary<StatsParam.StatsType, List<string>>();
		}

		if (PlayerSimpleDataList == null)
		{
			PlayerSimpleDataList = new List<StatsWindowData.PlayerSimpleData>();
		}

		// Clears earlier rows and calls Kill(false) on the name builder and on each StatsParam
		// before rebuilding.
		Reset(false);

		// ここで自チーム、相手チームの値を切り替えていく
		StatsParam.StatsType statsType = (StatsParam.StatsType)0;
		
		ToggleArray[0].value = in_isMyTeam;
		ToggleArray[1].value = !in_isMyTeam;

		ToggleStatusChange();

		// Creates the 12 lists for StatsType 0 to 11; the dictionary was just cleared, so Add
		// meets no duplicate keys.
		for (int cnt = 0; cnt < 12; cnt++)
		{
			statsType = (StatsParam.StatsType)cnt;
			StatsDictionary.Add(statsType, new List<string>());
		}

		List<Network.UserPlayerData> playerIdList = new List<Network.UserPlayerData>();

		List<StatsData> playerStatsList = new List<StatsData>();

		// 自チームの場合
		if (in_isMyTeam)
		{
			// 自チームの時だけ試合出場せずにベンチに入っている選手のスタッツも表示させる
			playerIdList.AddRange(TeamUtility.SearchPlayerId(Singleton<GameStateManager>.Instance.UserTeams.Value[0], false, true));
			playerStatsList.AddRange(Singleton<GameStateManager>.Instance.Stats.ToArray());
		}
		else    // 相手チームの場合
		{
			TeamUtility.SetPartnerTeamData(Singleton<GameStateManager>.Instance.OpponentTeam);
			playerIdList.AddRange(TeamUtility.SearchPlayerId(TeamUtility._PartnerTeamData, false, false));
			playerStatsList.AddRange(Singleton<GameStateManager>.Instance.OpponentStats.ToArray());
		}

		foreach (Network.UserPlayerData userPlayer in playerIdList)
		{
			bool flag = false;

			StatsWindowData.PlayerSimpleData playerSimpleData = new StatsWindowData.PlayerSimpleData();
			playerSimpleData.Setup(userPlayer.player_id, DataBase.Players.Get(userPlayer.player_id).position_id_main);
			PlayerSimpleDataList.Add(playerSimpleData);

			// The own-team Stats is checked for both teams; if it is null, players stay unmatched
			// and get zeros below.
			if (Singleton<GameStateManager>.Instance.Stats != null)
			{
				foreach (StatsData stats in playerStatsList)
				{
					// Rows are matched on user_player_id, and every matching StatsData adds one
					// entry to each list.
					if (stats.userPlayerId == userPlayer.user_player_id)
					{
						StatsDictionary[StatsParam.StatsType.MIN].Add((stats.time / 60).ToString());
						StatsDictionary[StatsParam.StatsType.PTS].Add(DataSetPts(stats).ToString());
						StatsDictionary[StatsParam.StatsType.REB].Add(stats.reb.ToString());
						StatsDictionary[StatsParam.StatsType.AST].Add(stats.ast.ToString());
						StatsDictionary[StatsParam.StatsType.STL].Add(stats.stl.ToString());
						StatsDictionary[StatsParam.StatsType.BLK].Add(stats.blk.ToString());
						StatsDictionary[StatsParam.StatsType.EFF].Add(DataSetEFF(stats));
						StatsDictionary[StatsParam.StatsType.FGM_A].Add(DataSetFGM(stats));
						StatsDictionary[StatsParam.StatsType.PM3_A].Add(DataSet3PM(stats));
						StatsDictionary[StatsParam.StatsType.FTM_A].Add(DataSetFTM(stats));
						StatsDictionary[StatsParam.StatsType.PF].Add(stats.pf.ToString());
						StatsDictionary[StatsParam.StatsType.TO].Add(stats.to.ToString());

						flag = true;
					}
				}
			}

			// すでに判定済ならば表示をスキップする
			if (!flag && StatsDictionary.Count != 0)
			{
				StatsDictionary[StatsParam.StatsType.MIN].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.PTS].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.REB].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.AST].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.STL].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.BLK].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.EFF].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.FGM_A].Add((0).ToString() + "-" + (0).ToString());
				StatsDictionary[StatsParam.StatsType.PM3_A].Add((0).ToString() + "-" + (0).ToString());
				StatsDictionary[StatsParam.StatsType.FTM_A].Add((0).ToString() + "-" + (0).ToString());
				StatsDictionary[StatsParam.StatsType.PF].Add((0).ToString());
				StatsDictionary[StatsParam.StatsType.TO].Add((0).ToString());
			}
		}
	}

	private string DataSetEFF(StatsData in_stats)
	{
		int efficiency = DataSetPts(in_stats) + in_stats.reb + in_stats.ast + in_stats.stl + in_stats.blk;
		// Simplifies to fg - fgSuccess, the missed field goals, and ft is the missed free throws.
		// For example, 5 of 10 shots with one three, 2 of 3 free throws, 4 rebounds, 3 assists, 1
		// steal and 2 turnovers give 13 points and 13+4+3+1 = 21, minus 5+1+2, for 13.
		int fg = in_stats.threePoint + ( in_stats.fg - in_stats.threePoint ) - in_stats.threePointSuccess - (in_stats.fgSuccess - in_stats.threePointSuccess);
		int ft = in_stats.freeThrow - in_stats.freeThrowSuccess;

		return (efficiency - (fg + ft + in_stats.to)).ToString();
	}

	private string DataSetFGM(StatsData in_stats)
	{
		int shootSuccess = in_stats.fgSuccess;
		int allShootCnt = in_stats.fg;

		// Builds made-attempted text, so 5 of 10 gives "5-10"; the 3-point and free-throw versions
		// below follow the same pattern.
		return shootSuccess.ToString() + "-" + allShootCnt.ToString();
	}

	private string DataSet3PM(StatsData in_stats)
	{
		int shootSuccess3P = in_stats.threePointSuccess;
		int allShootCnt3P = in_stats.threePoint;

		return shootSuccess3P.ToString() + "-" + allShootCnt3P.ToString(); 
	}

	private string DataSetFTM(StatsData in_stats)
	{
		int shootSuccessFT = in_stats.freeThrowSuccess;
		int allFTCnt = in_stats.freeThrow;
		
		return shootSuccessFT.ToString() + "-" + allFTCnt.ToString(); 
	}
	
	private int DataSetPts(StatsData in_stats)
	{
		// 普通の2点シュートは (決めたシュート数 - 3点成功数) * 2 で算出できる
		int twoPts = (in_stats.fgSuccess - in_stats.threePointSuccess) * 2;
		// fgSuccess includes three-pointers, hence the subtraction above. For example, 5 made
		// including one three, plus 2 free throws, gives 4*2 + 1*3 + 2 = 13.
		int threePts = in_stats.threePointSuccess * 3;
		int freeThrowPts = in_stats.freeThrowSuccess;

		return twoPts + threePts + freeThrowPts;
	}
}
