/*
 * Builds the detail screen for a selected special-match or raid group and starts matches from it.
 * Setup runs as a coroutine: it finds the group's two gachas, shows either the special-match list
 * or the raid panel, fills the gacha header, waits for the grid to lay out, and sends the user
 * back to the quest scene when the group is over. Match buttons go through CostCheck, which either
 * runs the start callback or leads to item use or the shop. Starting a match fills the shared
 * GameStateManager opponent user, players and team in that order, because the team is built from
 * the stored players.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Network;
using DataBase;
using Popups;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using System;

/// <summary>
/// マッチ詳細 View
/// </summary>
public class MatchDetailView : MatchViewBase
{
	[SerializeField]
	private Popups.SelectItemToUse.Popup selectItemPopUp;

	[SerializeField]
	[Header("--Gacha")]
	private UILabel gachaName;
	[SerializeField]
	private UILabel gachaLimit;
	[SerializeField]
	private UILabel haveTicket;
	[SerializeField]
	private UIGrid buttonGrid;
	[SerializeField]
	private GameObject gachaButton;
	[SerializeField]
	private GameObject spGachaButton;
	[SerializeField]
	private UILabel gachaButtonName;
	[SerializeField]
	private UILabel spGachaButtonName;
	[SerializeField]
	private UILabel gachaCaution;
	[SerializeField]
	private DraftHistoryGroup histories;
	[SerializeField]
	private UIPanel historyPanel;

	[Header("--SpecialMatch")]
	[SerializeField]
	private GameObject specialMatchArea;
	[SerializeField]
	private GameObject matchItemPrefab;
	[SerializeField]
	private UILabel groupName;
	[SerializeField]
	private UILabel groupLimit;
	[SerializeField]
	private UITexture groupBanner;

	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private UIGrid grid;

	[SerializeField]
	private UISprite matchDisable;
	[SerializeField]
	private UILabel matchDisableLabel;

	[SerializeField]
	[Header("--Raid")]
	private GameObject raidArea;
	[SerializeField]
	private UISprite raidDisable;
	[SerializeField]
	private UILabel raidName;
	[SerializeField]
	private UILabel raidLimit;
	[SerializeField]
	private UILabel raidPoint;
	[SerializeField]
	private UILabel raidRank;
	[SerializeField]
	private UILabel raidHp;
	[SerializeField]
	private UILabel raidCost;
	[SerializeField]
	private UILabel raidLevel;
	[SerializeField]
	private UISprite frontBar;
	[SerializeField]
	private UILabel raidBattleButton;

	/// <summary>
	/// Pool of match rows kept across setups; rows beyond the current match count are hidden, not
	/// destroyed.
	/// </summary>
	private System.Collections.Generic.List<MatchItem> matchItems;
	/// <summary>
	/// Gachas found by the group's first and second gacha group ids in Setup; either may be null,
	/// and the gacha buttons pass them on to the scene.
	/// </summary>
	private Network.GachaData gacha1;
	private Network.GachaData gacha2;

	/// <summary>
	/// Writes the title to both the special-match and the raid label, whichever of them is
	/// assigned.
	/// </summary>
	protected string GroupName {
		set {
			if (groupName) {
				groupName.text = value;
			}
			if (raidName) {
				raidName.text = value;
			}
		}
	}
	/// <summary>
	/// Shows or hides both disable overlays and the message label together.
	/// </summary>
	protected bool MatchDisabled {
		set {
			if (matchDisable) {
				matchDisable.gameObject.SetActive (value);
			}
			if (raidDisable) {
				raidDisable.gameObject.SetActive (value);
			}
			if (matchDisableLabel) {
				matchDisableLabel.gameObject.SetActive (value);
			}
		}
	}

	/// <summary>
	/// Boss of the selected raid group, set in SetupRaid and read by CalcRaidCost and the raid
	/// start handlers; null when the user has no boss for the group.
	/// </summary>
	private UserRaidBossData UserRaidBoss { get; set; }

	public override IEnumerator Setup ()
	{
		// 見出しにガチャ開催状態を表示する
		var group = scene.SelectGroup;
		var gachas = scene.Gachas;
		gacha1 = gachas.FirstOrDefault (n => n.gacha_group_id == group.gacha_group_id1);
		gacha2 = gachas.FirstOrDefault (n => n.gacha_group_id == group.gacha_group_id2);

		var now = DateTime.Now;
		// True only when neither gacha is still running. A missing gacha counts as ended, so a
		// group with no gachas at all is treated as closed.
		var isGroupClosed = ((gacha1 == null || gacha1.end_at_time < now)
			&& (gacha2 == null || gacha2.end_at_time < now));

		// スペシャルマッチ、レイドの出し分け
		// 注意：メソッド内の計算でgroup以外にUserSpecialMatchesなどのリストを参照している場合があります
		if (group is SpecialMatchGroupData) {
			specialMatchArea.SetActive (true);
			// The list is disabled before start_at_time or after end_at_time, but it is still
			// built.
			MatchDisabled = (DateTime.Now > group.end_at_time || DateTime.Now < group.start_at_time); 
			raidArea.SetActive (false);
			SetupSpecialMatch ();
		}

		if (group is RaidGroupData) {
			// レイドの表示終了時間に達した、かつガチャ開催中でなければレイドだけを表示しなくする
			if (!isGroupClosed) {
				// Checked only while a gacha is still running. It looks at every boss in
				// scene.UserRaidBosses, not only the selected group's. An expired one with a
				// nonzero expires fades out over 0.3 seconds and goes to the quest scene, and the
				// loop keeps the coroutine alive until the fade callback fires, so nothing below
				// runs.
				if (scene.UserRaidBosses
					.Any (n => n.expires > 0 && n.expires_at <= System.DateTime.Now)) {
					var isFade = true;
					FadeManager.Instance.FadeOut (0.3f, () => {
						isFade = false;
						GameStateManager.Instance.GotoScene (GameScene.Quest, true);
					});
					while (isFade) {
						yield return 0;
					}
					yield break;
				}
			}
			raidArea.SetActive (true);
			specialMatchArea.SetActive (false);
			SetupRaid ();
		}
		// Runs for both group kinds after the area switch, when gacha1 and gacha2 are already set.
		SetupGacha ();

		// True when any raid group whose time window contains now has a user boss with the same
		// group id that has not yet expired.
		scene.ShowRaidEffect = scene.Groups.Where (n => !(null == n as RaidGroupData))
			.Where (n => n.start_at_time <= now && n.end_at_time >= now)
			.Any (n => scene.UserRaidBosses
				.Any (m => m.raid_group_id == n.group_id && m.expires_at > now));

		yield return StartCoroutine (scene.SetupBossBanner (groupBanner));

		// スクロール
		var repositioned = false;
		// The handler is set before Reposition so the scroll view is reset to the new layout, and
		// the loop waits until the grid reports that it has finished.
		grid.onReposition = ()=>{
			scrollView.ResetPosition ();
			repositioned = true;
		};
		grid.Reposition ();
		
		while (!repositioned) {
			yield return 0;
		}

		// 閉じているならメッセージを出してクエストへ戻る
		if (isGroupClosed) {
			// Reached only after the view is built, so the dialog appears over the filled screen
			// and closing it sends the user to the quest scene.
			var message = (group is RaidGroupData) ? 
				"RAID_MESSAGE_OUT_OF_SPAN".Change() :
				"SPECIAL_MATCH_ERROR_NOMATCH_MESSAGE".Change();
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, message,
				() => {SimpleDialogManager.Instance.Exit(()=>{
						GameStateManager.Instance.GotoScene(GameScene.Quest, true);
					});}, null);
		}
		yield return true;
	}

	protected void SetupSpecialMatch ()
	{
		GroupName = SpecialMatchGroupNames.Change (scene.SelectGroup.group_id);
		// Reused from earlier setups so existing rows are not created again.
		matchItems = matchItems ?? new System.Collections.Generic.List<MatchItem> ();

		/**
		 * スペシャルマッチ
		 * 0番目が表示されるのはunlock_id == 0
		 * 1以上の場合unlock_idのスペシャルマッチ.completed = 1かどうかを確認する
		 * 該当しない場合は解放条件を満たしていない
		 */
		var matches = SpecialMatches.AllData
			.Where (n => n.special_match_group_id == scene.SelectGroup.group_id)
			.Where (n => n.unlock_id == 0 || scene.UserMatches.Any (user => user.special_match_id == n.unlock_id && user.complete_flg == 1))
			.OrderByDescending (n => n.sequence)
			.ToArray ();

		// Runs to the larger of the match count and the pool size. With 3 matches and 5 pooled
		// rows, rows 0 to 2 are set up and rows 3 and 4 hidden; with 5 matches and 3 rows, two new
		// rows are created from the prefab under the grid. Even indexes get isLeft, so rows
		// alternate sides.
		for (int i=0; i<matches.Length || i<matchItems.Count; i++) {
			var isLeft = (i % 2) == 0;
			if (i >= matches.Length) {
				if (i < matchItems.Count) {
					matchItems [i].gameObject.SetActive (false);
				}
			} else {
				if (i >= matchItems.Count) {
					var obj = Instantiate (matchItemPrefab) as GameObject;
					Utility.SetParent (obj, grid);
					var item = obj.GetComponent<MatchItem> ();
					matchItems.Add (item);
				}
				matchItems [i].name = i.ToString ();
				matchItems [i].gameObject.SetActive (true);
				matchItems [i].Setup (this, matches [i], isLeft);
			}
		}
	}

	protected void SetupRaid()
	{
		GroupName = RaidGroupNames.Change (scene.SelectGroup.group_id);
		//ポイント
		var raidResult = scene.UserRaidGroupResults
			.FirstOrDefault (n => n.raid_group_id == scene.SelectGroup.group_id);
		// Shows zero when the group has no result; the format adds thousands separators, so
		// 1234567 becomes 1,234,567.
		raidPoint.text = string.Format ("{0:#,##0}",
			raidResult != null ? raidResult.total_raid_point : 0);
		// Level falls back to 1 without a result, and the rank text uses the place suffix only for
		// a positive rank.
		raidLevel.text = "COMMON_LV".Change() +
			(raidResult != null ? raidResult.raid_level : 1);
		//ランキング
		raidRank.text = raidResult != null && raidResult.rank > 0 ?
			raidResult.rank + "COMMON_PLACE".Change() :
			"CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE".Change();

		//ボスの撤退時間
		var now = DateTime.Now;
		UserRaidBoss = scene.UserRaidBosses.FirstOrDefault (n => n.raid_group_id == scene.SelectGroup.group_id);
		var isGroupClosed = scene.SelectGroup.end_at_time < now;
		// A missing boss, an expires value of 0 or a past expires_at all count as escaped.
		var isExpire = UserRaidBoss == null || UserRaidBoss.expires == 0 || UserRaidBoss.expires_at < now;
		MatchDisabled = isGroupClosed || isExpire;
		// The countdown is computed only when the group is open and the boss has not escaped, so
		// UserRaidBoss is non-null in that branch.
		raidLimit.text = (isGroupClosed || isExpire) ? "COMMON_END".Change() :
			"RAID_ENEMY_TIME_AT_ESCAPE".Change () +
			MatchUtility.GetTimeCount (UserRaidBoss.expires_at - DateTime.Now);

		//ゲージ
		raidHp.text = UserRaidBoss != null ? string.Format ("{0}/{1}", UserRaidBoss.begin_match_hp, UserRaidBoss.max_hp) : string.Empty;
		// Gauge fill is the HP at match start over max HP, for example 300 of 1200 gives 0.25; a
		// missing boss or a max HP of zero gives an empty bar instead of a division by zero.
		float value = UserRaidBoss == null || UserRaidBoss.max_hp == 0 ? 	0.0f : (float)UserRaidBoss.begin_match_hp / (float)UserRaidBoss.max_hp;
		frontBar.fillAmount = value;

		//挑戦ボタン
		var lastMessage = string.Empty;
		// The closed-group message takes priority over the escaped message when both apply.
		if (isGroupClosed) {
			lastMessage = "RAID_BATTLEBUTTON_OUT_OF_CHALLENGE_TIME".Change ();
		} else if (isExpire) {
			lastMessage = "RAID_BATTLEBUTTON_ESCAPED_MESSAGE".Change ();
		}
		// The button label is formatted with the total rarity count of the user's first team.
		raidBattleButton.text = string.Format (
			"RAID_BATTLE_BUTTON".Change (), TeamUtility.GetTeamTotalRarityCount(GameStateManager.Instance.UserTeams.Value[0]));
		matchDisableLabel.text = lastMessage;
		// The cost label shows only while the boss can be fought, but CalcRaidCost still runs so
		// RaidCost is stored.
		raidCost.gameObject.SetActive(!isGroupClosed && !isExpire);
		CalcRaidCost();
	}
	/// <summary>
	/// Stores the raid cost in GameStateManager.RaidCost, which OnClickRaidStart reads for its cost
	/// check. A boss with raid_status 1 costs 0 and shows the first-chance label; otherwise the
	/// cost comes from TeamUtility after the first user team has been loaded into it.
	/// </summary>
	private int CalcRaidCost()
	{
		TeamUtility.SetUserTeamData(GameStateManager.Instance.UserTeams.Value[0]);
		GameStateManager.Instance.RaidCost = UserRaidBoss != null && UserRaidBoss.raid_status == 1 ? 0 : TeamUtility.GetRaidSpendPoint();
		raidCost.text = UserRaidBoss != null && UserRaidBoss.raid_status == 1 ?
			"RAID_BATTLEBUTTON_FIRST_CHANCE".Change() :
			"SPECIAL_MATCH_COST".Change() + GameStateManager.Instance.RaidCost;
		return GameStateManager.Instance.RaidCost;
	}

	protected void SetupGacha()
	{
		var group = scene.SelectGroup;
		// The group countdown is written even when the group has no gacha.
		groupLimit.text = MatchUtility.GetTimeCount (group.end_at_time - DateTime.Now);
		//ガチャ
		var gacha = gacha1 ?? gacha2;
		// The header shows the first gacha when it exists, otherwise the second.
		if (gacha != null) {
			gachaName.text = GachaNames.Change (gacha.name_key);
			gachaLimit.text = MatchUtility.GetTimeCount (gacha.end_at_time - DateTime.Now);
			var stackCount = scene.ItemStack.FirstOrDefault (n => n.item_id == gacha.payment_item_id);
			// Ticket count is the stack of the gacha's payment item, or 0 when the user has none.
			haveTicket.text = (stackCount != null ? stackCount.cnt : 0) + "COMMON_TICKETS".Change ();
		} else {
			gachaName.text = string.Empty;
			gachaLimit.text = string.Empty;
		}

		// ガチャをボタンの数だけ作る
		gachaButton.SetActive(gacha1 != null);
		spGachaButton.SetActive(gacha2 != null);
		// Repositions after the buttons are toggled so the grid lays out only the visible ones.
		buttonGrid.Reposition();

		// 表記文言はマッチとレイドで切り替え
		if (scene.SelectGroup is Network.RaidGroupData)
		{
			gachaButtonName.text = "RAID_GACHA_NAME".Change();
			spGachaButtonName.text = "RAID_SP_GACHA_NAME".Change();
			gachaCaution.text = "RAID_GACHA_MESSAGE".Change();
		}
		else
		{
			gachaButtonName.text = "SPECIAL_MATCH_GACHA_NAME".Change();
			spGachaButtonName.text = "SPECIAL_MATCH_SP_GACHA_NAME".Change();
			gachaCaution.text = "SPECIAL_MATCH_GACHA_MESSAGE".Change();
		}
	}

	public void OnGachaButton()
	{
		// The chosen gacha is handed to the scene before switching to GachaView.
		scene.Gacha1 = gacha1;
		scene.NextView<GachaView> ();
	}

	public void OnSpecialGachaButton()
	{
		scene.Gacha2 = gacha2;
		scene.NextView<GachaView> ();
	}

	public override void Back ()
	{
		// Back closes the topmost layer first: the history panel, then the open item popup, and
		// only then returns to the group list.
		if (histories.gameObject.activeSelf) {
			histories.Kill(()=>{histories.gameObject.SetActive(false);});
		} else if (selectItemPopUp.IsOpened) {
			selectItemPopUp.Close();
		} else {
			scene.PrevView<MatchGroupView> ();
		}
	}

	public void OnHistories()
	{
		// Flags are set before SetupHistory, so the list is built as gacha history for the current
		// group kind.
		histories.isGacha = true;
		histories.isRaid = (null != scene.SelectGroup as RaidGroupData);
		histories.gameObject.SetActive (true);
		historyPanel.alpha = 1.0f;
		histories.SetupHistory ();
	}

	public void OnRanking ()
	{
		scene.NextView<RaidRankingView> ();
	}

	/// <summary>
	/// Runs the callback when match_point covers the cost. Otherwise, if the cost is above
	/// max_match_point, recovering points cannot help and a one-button message is shown; if not,
	/// ShortageCostItemUse offers recovery items or the shop. For example, with 3 points, a maximum
	/// of 10 and a cost of 5, the item flow opens; with a cost of 12 the message appears.
	/// </summary>
	private void CostCheck(int _cost, System.Action _successCallback)
	{
		bool isEnough = UserCostCheck(_cost);
		bool isFull = !UserMaxCostCheck(_cost);

		if (isEnough)
		{
			if (_successCallback != null)
			{
				_successCallback();
			}
		}
		else
		{
			if (isFull)
			{
				SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, "CHAMPIONSHIP_MAX_MATCHCOST_LACK_MESSAGE".Change(),
				() => { SimpleDialogManager.Instance.Exit(); }, null);
			}
			else
			{
				ShortageCostItemUse();
			}
		}
	}

	public void OnSelectMatch (DataBase.SpecialMatchData _data)
	{
		// All match setup happens inside the cost check callback, so nothing is changed when
		// points are short.
		CostCheck(_data.match_point_cost, () =>
		{
			// 初期化
			GameDecision.Clear();

			// 試合に必要な情報設定
			SetOppUserData(_data);
			// Players are stored before SetOpponentTeam, which builds the team slots from
			// GameStateManager.OpponentPlayers.
			SetOppUserPlayers(_data);
			SetOpponentTeam(DataBase.SpecialMatchTeams.Get(_data.special_match_team_id).tactics_id);
			// Special match id, match type and cleared tiredness are set before the fade to the
			// team scene.
			GameStateManager.Instance.SpecialMatchId = _data.special_match_id;
			TeamUtility._MatchType = StateTypes.MatchType.SpecialMatch;
			GamePlayerUtillity.ClearPlayersTiredness();

			FadeManager.Instance.FadeOut(0.5f, () => { GameStateManager.Instance.GotoScene(GameScene.Team); });
		});
	}

	/// <summary>
	/// Prepares a raid against the selected group's boss and opens the team scene. It relies on
	/// UserRaidBoss from SetupRaid and does not check the cost.
	/// </summary>
	public void OnRaidTeamScene()
	{
		//初期化
		GameDecision.Clear();
		//ステートと対戦相手(自分以外)を設定
		var data = RaidTeams.Get(UserRaidBoss.raid_team_id);
		Debug.LogWarning("raid_team_id = " + UserRaidBoss.raid_team_id);
		SetOppUserData(data);
		SetOppUserPlayers(data);
		SetOpponentTeam(data.tactics_id);
		// For raids SpecialMatchId holds the user raid boss id.
		GameStateManager.Instance.SpecialMatchId = UserRaidBoss.user_raid_boss_id;
		TeamUtility._MatchType = StateTypes.MatchType.Raid;
		GamePlayerUtillity.ClearPlayersTiredness();
		//グループIDを保管
		GameStateManager.Instance.RaidGroupId = scene.SelectGroup.group_id;
		//フェードしてチーム編成へ
		FadeManager.Instance.FadeOut(0.5f, () => {
			GameStateManager.Instance.GotoScene(GameScene.Team);
		});
	}

	/// <summary>
	/// Starts the raid match directly, without the team scene. The first team is loaded into
	/// TeamUtility before the cost check, and the cost compared is the RaidCost stored by
	/// CalcRaidCost.
	/// </summary>
	public void OnClickRaidStart()
	{
		//ユーザーのチームを取得
		TeamUtility.SetUserTeamData(GameStateManager.Instance.UserTeams.Value[0]);

			CostCheck(GameStateManager.Instance.RaidCost, () =>
			{
				//初期化
				GameDecision.Clear();
				//対戦相手設定
				var data = RaidTeams.Get(UserRaidBoss.raid_team_id);
				Debug.LogWarning("raid_team_id = " + UserRaidBoss.raid_team_id);
				SetOppUserData(data);
				SetOppUserPlayers(data);
				SetOpponentTeam(data.tactics_id);
				//ID設定
				GameStateManager.Instance.SpecialMatchId = UserRaidBoss.user_raid_boss_id;
				GameStateManager.Instance.RaidGroupId = scene.SelectGroup.group_id;
				TeamUtility._MatchType = StateTypes.MatchType.Raid;
				GamePlayerUtillity.ClearPlayersTiredness();
				//処理とかFlag
				GameStateManager.Instance.NeedMasterDataUpdate = false;
				GameStateManager.Instance.NeedOperationDataUpdate = false;
				GameStateManager.Instance.IsStartUpdateOrganization = true;
				GameStateManager.Instance.IsInMatch = true;
				// The opponent team built above by SetOpponentTeam becomes the partner team.
				TeamUtility.SetPartnerTeamData(GameStateManager.Instance.OpponentTeam);
				GamePlayerUtillity.ClearPlayersTiredness();
				TeamUtility.TeamDataListClear();
				TeamUtility.PrevQuarterType = (StateTypes.QuarterType)GameStateManager.Instance.CurrentQuaterNumber;
				TeamUtility.SetAllUserPlayerData(GameStateManager.Instance.UserPlayers.Value.ToArray());
				TeamUtility.SetAllOpponentPlayerData(GameStateManager.Instance.OpponentPlayers.ToArray());
				// The team data gets the first team's id and team number 1 and is then written
				// into UserTeams[0] through CopyFrom, so the stored team matches what TeamUtility
				// holds.
				TeamUtility._UserTeamData.user_team_id = GameStateManager.Instance.UserTeams.Value[0].user_team_id;
				TeamUtility._UserTeamData.team_no = 1;
				GameStateManager.Instance.UserTeams.Value[0].CopyFrom(TeamUtility._UserTeamData);

				// Builds the team data for the current quarter from the updated first team and the
				// opponent team.
				TeamUtility.SetAllTeamData((StateTypes.QuarterType)GameStateManager.Instance.CurrentQuaterNumber,
				GameStateManager.Instance.UserTeams.Value[0], GameStateManager.Instance.OpponentTeam);

				//戦闘に遷移
				FadeManager.Instance.FadeOut(0.7f, () => {
					// The match starts after a 0.7 second fade, using the raid match type set
					// above.
					MatchGame.Instance.MatchStart(
					TeamUtility._MatchType);
				});
			});
	}

	/// <summary>
	/// Stores the group id and loads the first team as a raid team before opening the team slot
	/// list.
	/// </summary>
	public void OnClickTeamSlotButton()
	{
		//ID設定
		GameStateManager.Instance.RaidGroupId = scene.SelectGroup.group_id;
		TeamUtility.SetUserTeamData(GameStateManager.Instance.UserTeams.Value[0]);
		TeamUtility._MatchType = StateTypes.MatchType.Raid;
		scene.NextView<TeamSlotListView>();
	}

	/// <summary>対戦相手のデータ設定.</summary>
	/// <param name="_data">対戦相手</param>
	private void SetOppUserData(DataBase.SpecialMatchData _data)
	{
		var specialMatchTeamsData = DataBase.SpecialMatchTeams.Get(_data.special_match_team_id);
		var oppUser = new Network.OpponentUserData();
		// The opponent is fixed at user id 1 and level 1; only the nickname and original team come
		// from the special match team.
		oppUser.user_id = 1;
		oppUser.nickname = DataBase.OriginalTeamNames.Change(specialMatchTeamsData.original_team_id);
		oppUser.level = 1;
		//勝利，敗北，得失点差，順位は、OriginalTeamが持たないため0を設定
		oppUser.win = 0;
		oppUser.lose = 0;
		oppUser.goal_diff = 0;
		oppUser.rank = 0;
		oppUser.original_team_id = specialMatchTeamsData.original_team_id;

		GameStateManager.Instance.OpponentUser = oppUser;
	}

	/// <summary>対戦相手のデータ設定.</summary>
	/// <param name="_data">対戦相手</param>
	private void SetOppUserData(DataBase.RaidTeamData _data)
	{
		// Same opponent record as the special match overload, built from the raid team's original
		// team.
		var opp = new Network.OpponentUserData();
		opp.user_id = 1;
		opp.nickname = DataBase.OriginalTeamNames.Change(_data.original_team_id);
		opp.level = 1;
		//勝利，敗北，得失点差，順位は、OriginalTeamが持たないため0を設定
		opp.win = 0;
		opp.lose = 0;
		opp.goal_diff = 0;
		opp.rank = 0;
		opp.original_team_id = _data.original_team_id;

		GameStateManager.Instance.OpponentUser = opp;
	}

	/// <summary>対戦相手チーム設定.</summary>
	/// <param name="_tacticsId">戦術ID</param>
	private void SetOpponentTeam(int _tacticsId = 1)
	{
		// Fills slots by each player's position in OpponentPlayers, not by their user_player_id.
		// The first five go to starters and positions 6 to 10 to the bench; any further players
		// are ignored. Slots with no player are left unset, and the tactics id defaults to 1.
		var OppTeam = new Network.OpponentTeamData();

		OppTeam.tactics_id = _tacticsId;

		int i = 1;
		foreach (Network.UserPlayerData data in GameStateManager.Instance.OpponentPlayers)
		{
			switch (i)
			{
				case 1:
					OppTeam.user_player_id1 = data.user_player_id;
					break;
				case 2:
					OppTeam.user_player_id2 = data.user_player_id;
					break;
				case 3:
					OppTeam.user_player_id3 = data.user_player_id;
					break;
				case 4:
					OppTeam.user_player_id4 = data.user_player_id;
					break;
				case 5:
					OppTeam.user_player_id5 = data.user_player_id;
					break;
				case 6:
					OppTeam.user_player_id_bench1 = data.user_player_id;
					break;
				case 7:
					OppTeam.user_player_id_bench2 = data.user_player_id;
					break;
				case 8:
					OppTeam.user_player_id_bench3 = data.user_player_id;
					break;
				case 9:
					OppTeam.user_player_id_bench4 = data.user_player_id;
					break;
				case 10:
					OppTeam.user_player_id_bench5 = data.user_player_id;
					break;
			}
			i++;
		}

		GameStateManager.Instance.OpponentTeam = OppTeam;
	}

	/// <summary>対戦相手チーム設定.</summary>
	/// <param name="_data">選択用データ</param>
	public void SetOppUserPlayers(DataBase.SpecialMatchData _data)
	{
		var specialMatchTeamsData = DataBase.SpecialMatchTeams.Get(_data.special_match_team_id);
		System.Collections.Generic.List<Network.UserPlayerData> OppUserPlayerdataList = new System.Collections.Generic.List<Network.UserPlayerData>();
		Network.UserPlayerData oppPlayer = new Network.UserPlayerData();
		// The five starters always get user ids 1 to 5, even when a player id is 0.
		oppPlayer.user_player_id = 1;
		oppPlayer.player_id = specialMatchTeamsData.player_id1;
		oppPlayer.level = specialMatchTeamsData.player_id1_level;
		OppUserPlayerdataList.Add(oppPlayer);

		oppPlayer = new Network.UserPlayerData();
		oppPlayer.user_player_id = 2;
		oppPlayer.player_id = specialMatchTeamsData.player_id2;
		oppPlayer.level = specialMatchTeamsData.player_id2_level;
		OppUserPlayerdataList.Add(oppPlayer);

		oppPlayer = new Network.UserPlayerData();
		oppPlayer.user_player_id = 3;
		oppPlayer.player_id = specialMatchTeamsData.player_id3;
		oppPlayer.level = specialMatchTeamsData.player_id3_level;
		OppUserPlayerdataList.Add(oppPlayer);

		oppPlayer = new Network.UserPlayerData();
		oppPlayer.user_player_id = 4;
		oppPlayer.player_id = specialMatchTeamsData.player_id4;
		oppPlayer.level = specialMatchTeamsData.player_id4_level;
		OppUserPlayerdataList.Add(oppPlayer);

		oppPlayer = new Network.UserPlayerData();
		oppPlayer.user_player_id = 5;
		oppPlayer.player_id = specialMatchTeamsData.player_id5;
		oppPlayer.level = specialMatchTeamsData.player_id5_level;
		OppUserPlayerdataList.Add(oppPlayer);

		// Bench players are added only when their id is nonzero, but they keep the fixed ids 6 to
		// 10. With bench1 empty and bench2 set, the list holds ids 1 to 5 and 7, and
		// SetOpponentTeam then places id 7 in the first bench slot by position.
		if (specialMatchTeamsData.player_id_bench1 != 0)
		{
			oppPlayer = new Network.UserPlayerData();
			oppPlayer.user_player_id = 6;
			oppPlayer.player_id = specialMatchTeamsData.player_id_bench1;
			oppPlayer.level = specialMatchTeamsData.player_id_bench1_level;
			OppUserPlayerdataList.Add(oppPlayer);
		}

		if (specialMatchTeamsData.player_id_bench2 != 0)
		{
			oppPlayer = new Network.UserPlayerData();
			oppPlayer.user_player_id = 7;
			oppPlayer.player_id = specialMatchTeamsData.player_id_bench2;
			oppPlayer.level = specialMatchTeamsData.player_id_bench2_level;
			OppUserPlayerdataList.Add(oppPlayer);
		}

		if (specialMatchTeamsData.player_id_bench3 != 0)
		{
			oppPlayer = new Network.UserPlayerData();
			oppPlayer.user_player_id = 8;
			oppPlayer.player_id = specialMatchTeamsData.player_id_bench3;
			oppPlayer.level = specialMatchTeamsData.player_id_bench3_level;
			OppUserPlayerdataList.Add(oppPlayer);
		}

		if (specialMatchTeamsData.player_id_bench4 != 0)
		{
			oppPlayer = new Network.UserPlayerData();
			oppPlayer.user_player_id = 9;
			oppPlayer.player_id = specialMatchTeamsData.player_id_bench4;
			oppPlayer.level = specialMatchTeamsData.player_id_bench4_level;
			OppUserPlayerdataList.Add(oppPlayer);
		}

		if (specialMatchTeamsData.player_id_bench5 != 0)
		{
			oppPlayer = new Network.UserPlayerData();
			oppPlayer.user_player_id = 10;
			oppPlayer.player_id = specialMatchTeamsData.player_id_bench5;
			oppPlayer.level = specialMatchTeamsData.player_id_bench5_level;
			OppUserPlayerdataList.Add(oppPlayer);
		}

		//スキル有りの場合はスキルを設定する。
		if (_data.skill_flg == 1)
		{
			// Skills are copied from the player master only when skill_flg is 1; otherwise they
			// keep their default values.
			foreach (Network.UserPlayerData OppUserPlayer in OppUserPlayerdataList)
			{
				SetOpponentSkills(OppUserPlayer);
			}
		}

		// Replaces the shared opponent list that SetOpponentTeam reads.
		GameStateManager.Instance.OpponentPlayers = OppUserPlayerdataList;
	}

	public void SetOppUserPlayers(DataBase.RaidTeamData _data)
	{
		var list = new System.Collections.Generic.List<Network.UserPlayerData>();
		// Looks up one raid player for each slot from 1 to 10; the first five are starters and the
		// rest are bench.
		for (int i = 1; i <= 10; i++)
		{
			var add = new Network.UserPlayerData();
			add.user_player_id = i;
			DataBase.RaidPlayerData raid = null;
			switch (i)
			{
				case 1:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id1);
					break;
				case 2:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id2);
					break;
				case 3:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id3);
					break;
				case 4:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id4);
					break;
				case 5:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id5);
					break;
				case 6:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id_bench1);
					break;
				case 7:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id_bench2);
					break;
				case 8:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id_bench3);
					break;
				case 9:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id_bench4);
					break;
				case 10:
					raid = DataBase.RaidPlayers.Get(_data.raid_player_id_bench5);
					break;
			}
			// A slot with no raid player entry is skipped. The list can then be shorter than ten,
			// while each added player keeps its slot number as user_player_id.
			if (raid == null) { continue; }
			add.player_id = raid.player_id;
			add.rarity_id = raid.rarity_id;
			add.level = raid.level;
			add.skill_id1 = raid.skill_id1;
			add.skill_id2 = raid.skill_id2;
			add.skill_id3 = raid.skill_id3;

			list.Add(add);
		}

		GameStateManager.Instance.OpponentPlayers = list;
	}

	private void SetOpponentSkills(Network.UserPlayerData _data)
	{
		// Overwrites all three skill ids with those of the master player record.
		var opponent = DataBase.Players.Get(_data.player_id);
		_data.skill_id1 = opponent.skill_id1;
		_data.skill_id2 = opponent.skill_id2;
		_data.skill_id3 = opponent.skill_id3;
	}

	/// <summary>コスト不足時のアイテム使用.</summary>
	public void ShortageCostItemUse()
	{
		// 持っているアイテムリストを取得
		System.Collections.Generic.List<Network.ItemData> playerItems = GameStateManager.Instance.UserItemStacks.Value;
		//回復用のアイテムだけを選びだす
		Network.ItemData[] items = ItemUtility.SortByDefault(ItemUtility.ExtractByEffectId(playerItems, ItemEffectId.IncreaseMatchPoint));
		// Only items whose effect raises match points are offered, sorted in the default order.
		if (0 < items.Length)
		{
			// 「アイテム使用」ダイアログ用マッチポイント回復アイテムをセットアップ
			selectItemPopUp.SetupItems(items);
			// アイテム選択ダイアログを開く
			selectItemPopUp.Open();

			// The OnClose handler added next removes itself when the popup closes, so repeated
			// shortages do not stack handlers.
			selectItemPopUp.MessageText = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_USE_ITEM");

			// アイテム使用or使用しないの結果リスナーを登録
			selectItemPopUp.OnClose += OnCloseSelectItemPopup;
		}
		else
		{
			//買いに行くとき
			string message = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("CHAMPIONSHIP_MATCHCOST_LACK_MESSAGE_GO_SHOP");
			// With no recovery items, Yes leads to the shop through CostDialogYesCallback and No
			// only closes the dialog.
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO, message, CostDialogYesCallback, () =>
			{
				SimpleDialogManager.Instance.Exit();
			});
		}
	}

	/// <summary>マッチポイント最大を確認</summary>
	public bool UserMaxCostCheck(int _cost)
	{
		//チームパフォーマンス値チェック
		var user = GameStateManager.Instance.User.Value;
		// True when the cost fits within the maximum points, meaning it could be paid after
		// recovering.
		return user.max_match_point >= _cost;
	}

	/// <summary>マッチポイント消費可能を確認</summary>
	public bool UserCostCheck(int _cost)
	{
		//チームパフォーマンス値チェック
		var user = GameStateManager.Instance.User.Value;
		// True when the current points cover the cost; a cost equal to the points counts as
		// enough.
		return user.match_point >= _cost;
	}

	/// <summary>アイテム使用ダイアログを閉じる</summary>
	public void CloseItemUseDialog()
	{
		selectItemPopUp.Close();
	}

	/// <summary>アイテム使用or使用しないの結果ハンドラ</summary>
	public void OnCloseSelectItemPopup(bool _isPositive)
	{
		// The item is used only on a positive close; the handler is removed in both cases.
		if (_isPositive)
		{
			// 「使用する」アイテムリストから選択した要素を取り出してサーバにアイテム使用リクエスト
			UseItem(selectItemPopUp.SelectedItem);
		}

		// 「SelectItemToUsePopup」のコールバックハンドラを解放
		selectItemPopUp.OnClose -= OnCloseSelectItemPopup;
	}

	/// <summary>アイテム使用リクエスト</summary>
	/// <param name="itemData">アイテムデータ</param>
	private void UseItem(Network.ItemData itemData)
	{
		// The request carries the item id and its expiry and reports back to the two callbacks
		// below.
		var netSend = new MessageUserItemStackRecoverPointByItem(this.SendRecoverCallBack, this.SendRecoverCallBackError);
		netSend.ItemId = itemData.item_id;
		netSend.ExpiresAt = itemData.expires_at;

		netSend.Send();
	}

	public bool SendRecoverCallBack(Network.Message _message)
	{

		var msg = _message as MessageUserItemStackRecoverPointByItem;

		var gameState = GameStateManager.Instance;
		// Points are read before the user record is updated so the popup can show the before and
		// after values.
		var current = gameState.User.Value.match_point;
		gameState.User.UpdateData(msg.User);

		// Updates a copy of the item stacks and stores it only when UpdateToList returns true.
		var list = new System.Collections.Generic.List<Network.ItemData>(gameState.UserItemStacks.Value);
		if (ItemUtility.UpdateToList(msg.UserItemStack, list))
		{
			gameState.UserItemStacks.UpdateData(list);
		}
		var message = string.Format("ITEM_USE_RESULT_MESSAGE".Change(), "COMMON_GAME_COST".Change());
		GeneralPopup.ValueBeforeAfter(message, current, gameState.User.Value.match_point);

		return true;
	}

	public bool SendRecoverCallBackError(Network.Message _message,
		Network.ErrorType _error, Network.StatusCode _status)
	{
		//期限切れのエラーコードの場合
		if (_status == StatusCode.ITEM_EXPIRED)
		{
			// 使い切ったアイテムをリストから削除
			//  << 遷移先であるクエスト画面(2DRPG)側でアイテム情報取っていないので、ここで無効アイテムを表示から削除していない場合
			//  QuestView.Update() // base.Setup()の呼び出し
			//   SceneViewBase<>.Setup(true, false) // networkManager.MakeSetupRequest() 
			//    NetworkManager.MakeSetupRequest() // 現在遷移中の2DRPGに使用済みアイテム表示が残る
			SimpleDialogManager.Instance.PopUpUseExpiredItem(() =>
			{
				// After the expired-item dialog closes, items with a nonzero expires_at in the
				// past are removed from the stored stacks. Items with expires_at 0 are never
				// removed here.
				SimpleDialogManager.Instance.Exit(() =>
				{
					Singleton<GameStateManager>.Instance.UserItemStacks.Value.RemoveAll(
						(item) => { if (item.expires_at != 0) { return System.DateTime.Now > Utility.ToDateTime(item.expires_at); } return false; });
				});
			});
			// Returns true only for ITEM_EXPIRED and false for any other status.
			return true;
		}
		return false;
	}

	/// <summary>
	/// Registers the end callback before Exit so the fade to the shop starts only after the dialog
	/// has closed.
	/// </summary>
	public void CostDialogYesCallback()
	{
		//ダイアログが終わったら遷移
		SimpleDialogManager.Instance.SetEndCallback(() => 
		{
			//ショップに遷移
			FadeManager.Instance.FadeOut(0.5f, () => {
				GameStateManager.Instance.GotoScene(GameScene.Shop);
			});
		});
		//ダイアログを閉じる
		SimpleDialogManager.Instance.Exit();
	}
}
