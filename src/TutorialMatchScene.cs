/*
 * Shows a tutorial match screen, or its result screen once play has come back from the PlayByPlay
 * scene. Start waits for scene loading to finish, then starts the game, and its callback picks the
 * mode and raises m_isRun. Update consumes that flag once to set up the top and bottom menus and
 * fade in. In result mode, ResultViewSetup builds a ResultData from the first user team, a
 * snapshot of the players from before the match, and both sides' quarter scores. OnNext leaves for
 * the Tutorial scene.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Network;
using DataBase;

public class TutorialMatchScene : MonoBehaviour {	
	[SerializeField]
	private TutorialMatchInfo MatchInfo;
	[SerializeField]
	private ResultView _ResultView = null;

	private float m_time = 0;

	/// <summary>
	/// Polls once per frame until IsFinishSceneLoad is set; the mode setup runs only inside the
	/// StartGame callback.
	/// </summary>
	IEnumerator Start () {
		while(!Singleton<GameStateManager>.Instance.IsFinishSceneLoad) yield return true;
		Singleton<GameStateManager>.Instance.StartGame (
			delegate {
				// Returning from PlayByPlay means the match has been played, so the whole parent
				// of MatchInfo is hidden and the result view is filled instead.
				if(Singleton<GameStateManager>.Instance.PrevScene != GameScene.PlayByPlay)
				{
					MatchInfo.gameObject.transform.parent.gameObject.SetActive(true);
					_ResultView.gameObject.SetActive(false);
					m_step = 0;
					m_isRun = true;
					m_isResult = false;
					MatchInfo.Setup();
				}
				else {
					MatchInfo.gameObject.transform.parent.gameObject.SetActive(false);
					_ResultView.gameObject.SetActive(true);
					ResultViewSetup();
					m_step = 0;
					m_isResult = true;
					m_isRun = true;
				}
			}, false, false
		);
	}

	/// <summary>
	/// One-shot flag: raised by the StartGame callback and cleared at the end of the first Update
	/// that sees it, so the menu setup and fade-in run once per start.
	/// </summary>
	bool m_isRun;		//画面を更新中か？
	/// <summary>
	/// In result mode the top menu set is hidden instead of being given the tutorial match title.
	/// </summary>
	bool m_isResult;

	void Update () {
		//Run中かどうかの判定
		if (m_isRun) {
			DebugManager.GetInstance ();
			if (m_isResult) {
				Singleton<GrandMenuManager>.Instance.TopSet.SetActive (false);
			} else {
				Singleton<GrandMenuManager>.Instance.SetTopInfo ();
				Singleton<GrandMenuManager>.Instance.TopTitleText = TextResources.Change ("MUST_TUTORIAL_GAME_MATCH_NAME");
			}
			Singleton<GrandMenuManager>.Instance.BottomSet.SetActive (false);
			Singleton<FadeManager>.Instance.FadeIn (1.0f, () => {
				if(!Singleton<GameStateManager>.Instance.IsFinishTutorial)
				{
					//最終のクォーターではない場合
					if(Singleton<GameStateManager>.Instance.CurrentQuaterNumber != 3)
					{
						//チュートリアル中の場合のみ
						Singleton<TutorialManager>.Instance.Initial(Tutorial.STATE.MATCH);
						Singleton<TutorialManager>.Instance.ShowMatchTutorial();
					}
				}
			}, false, true);
			m_isRun = false;
		}
		if (m_isResult) {
			return;
		}

	}

	[SerializeField]
	private int m_step = -1;
	
	public void OnNext() {
		Singleton<GameStateManager>.Instance.GotoScene (GameScene.Tutorial, false);
	}

	static private Action att;

	/// <summary>
	/// Each player's growth comes from comparing current data with the PrevValue snapshot, e.g. now
	/// level 3 with 120 exp against a previous level 2 with 80 exp.
	/// </summary>
	void ResultViewSetup () {

		UserData owner = Singleton<GameStateManager>.Instance.User.Value;
		UserTeamData ownerTeamData = Singleton<GameStateManager>.Instance.UserTeams.Value[0];

		List<int> user_player_ids = new List<int>() {
			ownerTeamData.user_player_id1,
			ownerTeamData.user_player_id2,
			ownerTeamData.user_player_id3,
			ownerTeamData.user_player_id4,
			ownerTeamData.user_player_id5,
			ownerTeamData.user_player_id_bench1,
			ownerTeamData.user_player_id_bench2,
			ownerTeamData.user_player_id_bench3,
			ownerTeamData.user_player_id_bench4,
			ownerTeamData.user_player_id_bench5,
		};

		var ownerPlayerResults = new List<PlayerResultData> ();
		foreach (var id in user_player_ids) {
			// An id of 0 is an empty slot and is skipped, so five starters and two bench players
			// give seven entries.
			if (id == 0) 
				continue;
			PlayerResultData result = new PlayerResultData ();
			UserPlayerData data = PlayerDataUtility.GetUserPlayerData (id);
			// Values read from the snapshot become exp_prev and level_prev.
			UserPlayerData prevData = PlayerDataUtility.GetUserPlayerData (Singleton<GameStateManager>.Instance.UserPlayers.PrevValue, id);
			
			result.name = PlayerNames.ChangeFromPlayerId (data.player_id);
			result.position = PlayerDataUtility.GetPlayerData (data.player_id).position_id_main;
			result.level = data.level;
			result.rarity_id = data.rarity_id;
			result.exp = data.exp;
			result.exp_prev = prevData.exp;
			result.level_prev = prevData.level;
			ownerPlayerResults.Add (result);
		}

		ResultData resultdata = new ResultData ();
		resultdata.owner_nickname = owner.nickname;
		// Both teams' display data is looked up by original_team_id.
		resultdata.owner_team_data = OriginalTeamDataUtility.GetOriginalTeamData (owner.original_team_id);
		resultdata.owner_scores = Singleton<GameStateManager>.Instance.UserQuarterPoint;

		resultdata.opponent_nickname = Singleton<GameStateManager>.Instance.OpponentUser.nickname;
		resultdata.opponent_team_data = OriginalTeamDataUtility.GetOriginalTeamData (Singleton<GameStateManager>.Instance.OpponentUser.original_team_id);
		resultdata.opponent_scores = Singleton<GameStateManager>.Instance.OpponentQuarterPoint;
		
		resultdata.match_name = TextResources.Change ("MUST_TUTORIAL_GAME_MATCH_NAME");
		// The tutorial is presented as a single one-game phase.
		resultdata.max_games = 1;
		resultdata.phase_number = 1;

		resultdata.player_item_datas = ownerPlayerResults.ToArray();
		// The assembled data is logged under the "matchdata" tag before the view receives it.
		Elroza.Log.TagPrint ("matchdata", resultdata);
		_ResultView.Setup (resultdata);
	}
	
}
