/*
 * Sets up a scene for testing game logic: Awake passes InitLogicTest to
 * GameStateManager.StartGame, and that callback turns on logic-test mode and loads the user's and
 * the opponent's data. The user team and players are read from GameStateManager and processed by
 * TeamUtility. Clones of them are kept in m_OriginUserTeam and m_OriginUserPlayers so
 * OnClickHomeButton can write them back before leaving. Saved team ID settings and team data are
 * read through LogicTestSaveManager; when no team data exists, starting stats are reset from
 * master player data and a new save is made. The button handlers hide the top panel and pass
 * control to the team, match and team-setting panels, which reach back into this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network;
using GameDecisions;
using DataBase;

namespace GameLogicTest
{
	public class GameLogicTestScene : MonoBehaviour 
	{
		//===============================================
		enum TestType
		{
			Top,
			Team,
			Setting
		}

		[Header("----- トップセット -----")]
		public GameObject m_TopSet;
	    [Header("----- チームセット -----")]
	    public LogicTestTeam m_TeamSet;
	    [Header("----- マッチセット -----")]
	    public LogicTestMatch m_MatchSet;
		[Header("----- 設定セット -----")]
		public LogicTestSetting m_Setting;
	    [Header("----- チーム設定セット -----")]
	    public LogicTestTeamSetting m_TeamSetting;


		/// <summary>
		/// When true, the conversion routines in LogicTestStateManager run on team ID settings and
		/// team data right after each is read from the save.
		/// </summary>
		public bool		m_isConvert;

		//================================================
		// ゲーム開始用
	    public UserTeamData m_UserTeam;
	    public List<UserPlayerData> m_UserPlayers;
		/// <summary>
		/// This starting instance is replaced by GameStateManager's opponent team once InitOppData
		/// runs.
		/// </summary>
		public OpponentTeamData m_OppTeam = new OpponentTeamData();
		public List<UserPlayerData> m_OppPlayers;

		//================================================
		// データ保存
		public UserTeamData m_OriginUserTeam;
		/// <summary>
		/// The clones are taken in InitUserTeamData before saved team data or default stats are
		/// applied, so these hold the state to restore when leaving the scene.
		/// </summary>
		public List<UserPlayerData> m_OriginUserPlayers;

		//===============================================
		// プロパティ
		//===============================================
		void Awake()
		{			
			// Data setup is not done here; it happens in InitLogicTest, which is handed to
			// StartGame as a callback.
			GameStateManager.Instance.StartGame(InitLogicTest);
		}

		void Start () 
		{
			
		}

		void Update () 
		{
			
		}

		private void InitLogicTest()
		{
			// The shared logic-test flag stays set until OnClickHomeButton clears it on the way
			// back to the top scene.
			LogicTestStateManager.m_isLogicTest = true;
			InitUserTeamData();
			// InitOppData reads LogicTestStateManager.m_SaveData, so it runs after the save reads
			// done in InitUserTeamData.
			InitOppData();
		}

		public void InitTop()
		{
			m_TopSet.SetActive(true);
		}

		//=====================================
		// ユーザーチームデータ初期化
	    public void InitUserTeamData()
	    {
	        // ユーザーチームデータを取得
	        m_UserTeam = GameStateManager.Instance.UserTeams.Value[0];
	        // Only the first UserTeams entry is used here, and the rest of the class reads
	        // Value[0] the same way.
	        m_UserPlayers = GameStateManager.Instance.UserPlayers.Value;
	        
	        // ユーザーチーム、選手データを加工
	        TeamUtility.SetUserTeamData(m_UserTeam);
	        // The player list is passed as an array built from m_UserPlayers.
	        TeamUtility.SetAllUserPlayerData(m_UserPlayers.ToArray());

	        // --------------------------------
			// データのコピー
			m_OriginUserTeam = GameStateManager.Instance.UserTeams.Value[0].Clone() as UserTeamData;
			// The snapshot is cloned again from GameStateManager, one Clone per player, so later
			// edits to the live team and players do not touch it.
			m_OriginUserPlayers = new List<UserPlayerData>();

			foreach(var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				UserPlayerData copyPlayer = userPlayer.Clone() as UserPlayerData;
				m_OriginUserPlayers.Add(copyPlayer);
			}

			// --------------------------------
			// チーム設定データがあれば読み込み
			if(LogicTestSaveManager.TeamIdSettingRead())
			{
				Debug.Log("<color=lime>チームID設定データ読み込み完了</color>");

				// Conversion runs only on a setting that was actually read; a newly created
				// setting skips it.
				if(m_isConvert)
				{
					LogicTestStateManager.ConvertTeamIDSetting();
				}
			}
			else
			{
				Debug.Log("<color=red>チームID設定データ新規作成</color>");
				// When there is nothing to read, a new team ID setting is written so that the next
				// run finds one.
				LogicTestSaveManager.TeamIdSettingSave();
			}

			// --------------------------------
			// チームデータがあれば読み込み
			if(LogicTestSaveManager.TeamDataRead() != false)
			{
				if(m_isConvert)
				{
					LogicTestStateManager.ConvertTeamData();
				}

				// The save's current user team overwrites m_UserTeam through ref, and its player
				// list then replaces GameStateManager's user players.
				LogicTestStateManager.m_SaveData.GetNowUserTeam().ChangeTeamData(ref m_UserTeam);
				
		        GameStateManager.Instance.UserPlayers.UpdateData(LogicTestStateManager.m_SaveData.GetNowUserTeam().players);
				
				Debug.Log("<color=lime>チームデータ読み込み完了</color>");
			}
			else
			{
				// --------------------------------
				// デフォルト
				Debug.Log("<color=red>デフォルトチーム新規作成</color>");
				// All ten slots are reset: five starters and five bench players. Empty slots hold
				// 0, and SetDefaultTeamPlayers skips them.
				SetDefaultTeamPlayers(m_UserTeam.user_player_id1);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id2);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id3);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id4);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id5);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id_bench1);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id_bench2);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id_bench3);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id_bench4);
				SetDefaultTeamPlayers(m_UserTeam.user_player_id_bench5);

				// After the stats are reset, the team-setting panel builds the first team save.
				m_TeamSetting.InitTeamSave();
			}
	    }

	    /// <summary>
	    /// Resets one user player to master data. The player is looked up by user_player_id, its
	    /// PlayerData by player_id, and the shooting, block, pass, passcut, dribble, steal, rebound
	    /// and stamina values are copied over. Level is set to 1 and tiredness to 0. For example,
	    /// an id of 0 changes nothing.
	    /// </summary>
	    public void SetDefaultTeamPlayers(int _userPlayerId)
	    {
	    	// 未設定でなければ
			if(_userPlayerId != 0)
			{
				var basePlayer = PlayerDataUtility.GetUserPlayerData(_userPlayerId);
				var dataPlayer = ManagerBase<Players, PlayerData>.Get(basePlayer.player_id);
			    basePlayer.inside_shoot = dataPlayer.inside_shoot;
				basePlayer.outside_shoot = dataPlayer.outside_shoot;
				basePlayer.block = dataPlayer.block;
				basePlayer.pass = dataPlayer.pass;
				basePlayer.passcut = dataPlayer.passcut;
				basePlayer.dribble = dataPlayer.dribble;
				basePlayer.steal = dataPlayer.steal;
				basePlayer.level = 1;
				basePlayer.rebound = dataPlayer.rebound;
				basePlayer.stamina = dataPlayer.stamina;
				basePlayer.tiredness = 0;
			}
	    }

	    public void OnClickTeamButton()
	    {
	    	SetTopActive(false);
	    	m_TeamSet.InitTeamData();
	    	// Also prints every user player's name to the console.
	    	Log();
	    }

	    public void OnClickLogicButton()
	    {
	    	// The opponent is prepared before the match panel opens. InitOppData only builds new
	    	// data where GameStateManager's opponent fields are still null.
	    	InitOppData();
	    	SetTopActive(false);
	    	m_MatchSet.InitTestMatch();
	    }

	    public void OnClickSettingButton()
	    {
	    	// Unlike the other buttons, this one leaves the top panel visible.
	    	m_Setting.InitOtherSetting();
	    }

	    public void OnClickTeamSettingButton()
	    {
	    	SetTopActive(false);
	    	m_TeamSetting.InitTeamSetting();
	    }

	    public void OnClickHomeButton()
	    {
	    	LogicTestStateManager.m_isLogicTest = false;
	    	// The snapshot taken at startup replaces team slot 0 and the player list, undoing any
	    	// changes the test made, and the restored state is logged before the scene change.
	    	GameStateManager.Instance.UserTeams.Value[0] = m_OriginUserTeam;
	    	GameStateManager.Instance.UserPlayers.UpdateData(m_OriginUserPlayers);

	    	LogGameStateManagerUserTeam();
	    	LogGameStateManagerUserPlayers();
    		GameStateManager.Instance.GotoScene(GameScene.Top);
	    }

	    /// <summary>
	    /// With no argument, the top panel is shown.
	    /// </summary>
	    public void SetTopActive(bool _active = true)
	    {
	    	m_TopSet.SetActive(_active);
	    }

	    /// <summary>
	    /// Fills GameStateManager.OpponentTeam and OpponentPlayers separately, each only when it is
	    /// null. When save data exists, the source is the save's current opponent team; otherwise
	    /// it is a clone of the user team, converted to opponent form, and clones of the user
	    /// players. Either way, the fields are then read back into m_OppTeam and m_OppPlayers and
	    /// the team is processed by TeamUtility.
	    /// </summary>
	    public void InitOppData()
	    {
	    	Debug.Log("<color=lime>InitOppData</color>");
	    	if(GameStateManager.Instance.OpponentTeam == null)
			{
				GameStateManager.Instance.OpponentTeam = new OpponentTeamData();
		    	m_OppTeam = GameStateManager.Instance.OpponentTeam;

		    	if(LogicTestStateManager.m_SaveData != null)
		    	{
		    		// m_OppTeam is passed by ref here, while GameStateManager.OpponentTeam keeps
		    		// the new object assigned just above.
		    		LogicTestStateManager.m_SaveData.GetNowOppTeam().ChangeTeamData(ref m_OppTeam);
		    	}
		    	else
		    	{
			    	// This replaces the new object created above with a converted clone of user
			    	// team slot 0. The clone keeps the user's own team data from being changed.
			    	GameStateManager.Instance.OpponentTeam = GamePlayerUtillity.ChangeUserToOpponentTeamData(GameStateManager.Instance.UserTeams.Value[0].Clone() as UserTeamData);
		    	}
			}

			if(GameStateManager.Instance.OpponentPlayers == null)
			{
		    	GameStateManager.Instance.OpponentPlayers = new List<UserPlayerData>();

		    	if(LogicTestStateManager.m_SaveData != null)
		    	{
		    		foreach(var userPlayer in LogicTestStateManager.m_SaveData.GetNowOppTeam().players)
			    	{
			    		// Each saved opponent player is cloned, so the match works on copies
			    		// rather than on the save's player objects.
			    		UserPlayerData copyPlayer = userPlayer.Clone() as UserPlayerData;
			    		GameStateManager.Instance.OpponentPlayers.Add(copyPlayer);
				    } 
		    	}
		    	else
		    	{
			    	foreach(var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			    	{
			    		UserPlayerData copyPlayer = userPlayer.Clone() as UserPlayerData;
			    		GameStateManager.Instance.OpponentPlayers.Add(copyPlayer);
				    }
		    	}
		    }

	    	// These are reread even when nothing was created above, so repeated calls reuse the
	    	// existing opponent.
	    	m_OppTeam = GameStateManager.Instance.OpponentTeam;
	    	m_OppPlayers = GameStateManager.Instance.OpponentPlayers;

	    	// 相手チーム、選手データを加工
	        TeamUtility.SetPartnerTeamData(m_OppTeam);
			
			Debug.Log("<color=lime>GameStateManager.Instance.OpponentPlayers.Count = </color>" + GameStateManager.Instance.OpponentPlayers.Count);

	        LogOppPlayers();
	    }

	    //==========================================
	    // ログ系
	    public void Log()
	    {
	    	// Prints only the names of the players in m_UserPlayers, found by player_id.
	    	foreach(var userPlayer in m_UserPlayers)
	    	{
	    		Debug.Log(PlayerNames.ChangeFromPlayerId(userPlayer.player_id));
	    	}
	    }

	    /// <summary>
	    /// Prints team slot 0's tactics, team number, team id and all ten player slot ids as stored
	    /// in GameStateManager.
	    /// </summary>
	    private void LogGameStateManagerUserTeam()
		{
			Debug.Log("GameStateManagerのユーザーチームデータ");
			var team = GameStateManager.Instance.UserTeams.Value[0];
			Debug.Log("team.tactics_id = " + team.tactics_id);
			Debug.Log("team.team_no = " + team.team_no);
			Debug.Log("team.user_team_id = " + team.user_team_id);
			Debug.Log("team.user_player_id1 = " + team.user_player_id1);
			Debug.Log("team.user_player_id2 = " + team.user_player_id2);
			Debug.Log("team.user_player_id3 = " + team.user_player_id3);
			Debug.Log("team.user_player_id4 = " + team.user_player_id4);
			Debug.Log("team.user_player_id5 = " + team.user_player_id5);
			Debug.Log("team.user_player_id_bench1 = " + team.user_player_id_bench1);
			Debug.Log("team.user_player_id_bench2 = " + team.user_player_id_bench2);
			Debug.Log("team.user_player_id_bench3 = " + team.user_player_id_bench3);
			Debug.Log("team.user_player_id_bench4 = " + team.user_player_id_bench4);
			Debug.Log("team.user_player_id_bench5 = " + team.user_player_id_bench5);
		}

		/// <summary>
		/// Prints the same fields as LogGameStateManagerUserTeam, but read from m_UserTeam.
		/// </summary>
		private void LogUserTeam()
		{
			Debug.Log("m_UserTeamのユーザーチームデータ");
			var team = m_UserTeam;
			Debug.Log("team.tactics_id = " + team.tactics_id);
			Debug.Log("team.team_no = " + team.team_no);
			Debug.Log("team.user_team_id = " + team.user_team_id);
			Debug.Log("team.user_player_id1 = " + team.user_player_id1);
			Debug.Log("team.user_player_id2 = " + team.user_player_id2);
			Debug.Log("team.user_player_id3 = " + team.user_player_id3);
			Debug.Log("team.user_player_id4 = " + team.user_player_id4);
			Debug.Log("team.user_player_id5 = " + team.user_player_id5);
			Debug.Log("team.user_player_id_bench1 = " + team.user_player_id_bench1);
			Debug.Log("team.user_player_id_bench2 = " + team.user_player_id_bench2);
			Debug.Log("team.user_player_id_bench3 = " + team.user_player_id_bench3);
			Debug.Log("team.user_player_id_bench4 = " + team.user_player_id_bench4);
			Debug.Log("team.user_player_id_bench5 = " + team.user_player_id_bench5);
		}

		/// <summary>
		/// Prints tactics and the ten player slot ids of the opponent team; team_no and
		/// user_team_id are not printed.
		/// </summary>
		private void LogGameStateManagerOppTeam()
		{
			Debug.Log("GameStateManagerの相手チームデータ");
			var team = GameStateManager.Instance.OpponentTeam;
			Debug.Log("team.tactics_id = " + team.tactics_id);
			Debug.Log("team.user_player_id1 = " + team.user_player_id1);
			Debug.Log("team.user_player_id2 = " + team.user_player_id2);
			Debug.Log("team.user_player_id3 = " + team.user_player_id3);
			Debug.Log("team.user_player_id4 = " + team.user_player_id4);
			Debug.Log("team.user_player_id5 = " + team.user_player_id5);
			Debug.Log("team.user_player_id_bench1 = " + team.user_player_id_bench1);
			Debug.Log("team.user_player_id_bench2 = " + team.user_player_id_bench2);
			Debug.Log("team.user_player_id_bench3 = " + team.user_player_id_bench3);
			Debug.Log("team.user_player_id_bench4 = " + team.user_player_id_bench4);
			Debug.Log("team.user_player_id_bench5 = " + team.user_player_id_bench5);
		}

		/// <summary>
		/// Prints the count of GameStateManager's user players, then each player's ids and name,
		/// separated by dashed lines.
		/// </summary>
		private void LogGameStateManagerUserPlayers()
		{
			Debug.Log("選手数 = " + GameStateManager.Instance.UserPlayers.Value.Count);
			foreach(var userPlayer in GameStateManager.Instance.UserPlayers.Value)
			{
				Debug.Log("--------------------------------");
				Debug.Log("player_id      = " + userPlayer.player_id);
				Debug.Log("user_player_id = " + userPlayer.user_player_id);
				Debug.Log("選手名         = " + PlayerNames.ChangeFromPlayerId(userPlayer.player_id));
			}
		}

		/// <summary>
		/// Prints the same output as LogGameStateManagerUserPlayers, but for m_UserPlayers.
		/// </summary>
		private void LogUserPlayers()
		{
			Debug.Log("選手数 = " + m_UserPlayers.Count);
			foreach(var userPlayer in m_UserPlayers)
			{
				Debug.Log("--------------------------------");
				Debug.Log("player_id      = " + userPlayer.player_id);
				Debug.Log("user_player_id = " + userPlayer.user_player_id);
				Debug.Log("選手名         = " + PlayerNames.ChangeFromPlayerId(userPlayer.player_id));
			}
		}

		/// <summary>
		/// Prints the opponent player count, then each opponent's ids and name.
		/// </summary>
		private void LogOppPlayers()
		{
			Debug.Log("相手選手数 = " + GameStateManager.Instance.OpponentPlayers.Count);
			foreach(var userPlayer in GameStateManager.Instance.OpponentPlayers)
			{
				Debug.Log("--------------------------------");
				Debug.Log("player_id      = " + userPlayer.player_id);
				Debug.Log("user_player_id = " + userPlayer.user_player_id);
				Debug.Log("選手名         = " + PlayerNames.ChangeFromPlayerId(userPlayer.player_id));
			}
		}
	}
}
