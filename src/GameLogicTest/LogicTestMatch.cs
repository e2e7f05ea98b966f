/*
 * Runs batches of simulated games and writes the results to CSV files. InitTestMatch shows the
 * panel and copies the LogicTestStateManager settings into the match-count input and the toggles,
 * and each Set handler writes one value back. OnClickStart fades in a message; when the tween
 * finishes, LogicStart plays m_MatchNum full games through GameDecision. Team stats and per-player
 * stats build up across all the games, and per-game state is cleared between them. Finally two
 * Shift_JIS CSV files are written to a LogicTest/Log folder next to the project's data folder.
 */
using System;
using UnityEngine;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;

namespace GameLogicTest
{
	public class LogicTestMatch : MonoBehaviour 
	{
		//===============================================
		// プロパティ
		//===============================================
		[Header("----- SceneState -----")]
        public GameLogicTestScene m_SceneState;
		[Header("----- 中央メッセージ -----")]
	    public UILabel m_Message;
	    [Header("----- 試合回数 -----")]
	    public ParamInput m_MatchCnt;
	    [Header("----- 設定 -----")]
	    public UIToggle m_UserTiredness;
	    public UIToggle m_OppTiredness;
	    public UIToggle m_LogWindow;
	    public UIToggle m_UserSkillCheck;
	    public UIToggle m_OppSkillCheck;
	    public UIToggle m_FoulCheck;
	    public UIToggle m_UserChangePlayer;
	    public UIToggle m_OppChangePlayer;

        // Use this for initialization
        void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}

	    public void InitTestMatch()
	    {
	        this.gameObject.SetActive(true);
	        m_Message.text = " ";
	        // Alpha 0 hides the label until the tween plays.
	        m_Message.color = new Color32(255, 255, 255, 0);

			// Refreshes the inputs from the shared settings each time the panel opens.
			InitOtherSetting();
	    }

		// ロジックテスト開始
		public void OnClickStart()
		{
			// The message is reset first, so every start begins from a hidden label.
			InitTestMatch();
			m_Message.text = "シミュレート中...";
			// The final true makes this a one-shot handler, so repeated clicks do not pile up
			// extra LogicStart calls on the tween's onFinished list.
			EventDelegate.Add(m_Message.GetComponent<TweenAlpha>().onFinished,() => 
			{
                LogicStart();
			}, true);
			// Rewinding before playing makes the tween, and so LogicStart, run on every click.
			m_Message.GetComponent<TweenAlpha>().ResetToBeginning();
			m_Message.GetComponent<TweenAlpha>().PlayForward();
		}

		/// <summary>
		/// The stats objects are created once, before the loop, and build up over all games.
		/// GameDecision.InitGame runs before SetInitData.
		/// </summary>
		private void LogicStart()
		{
			LogicTestTeamStatsData userTeamStats = new LogicTestTeamStatsData();
			LogicTestTeamStatsData oppTeamStats = new LogicTestTeamStatsData();
			GameDecision.InitGame();
            userTeamStats.SetInitData(StateTypes.OwnerType.User);
            oppTeamStats.SetInitData(StateTypes.OwnerType.Opponent);
            var userPlayersStats = LogicTestPlayerStatsData.CreatePlayerStatsData(StateTypes.OwnerType.User);
			var oppPlayersStats = LogicTestPlayerStatsData.CreatePlayerStatsData(StateTypes.OwnerType.Opponent);

			// If m_MatchNum is 0 or less, no game is played, but both CSV files are still written
			// with the starting data.
			for (int i = 0; i < LogicTestStateManager.m_MatchNum; i++)
			{
				// コート上の相手選手を変えるのに必須
				GameDecision.m_isAllSkip = true;
                m_SceneState.InitOppData();
				GameDecision.InitGame();
				// 試合前に疲労値クリア
				GamePlayerUtillity.ClearPlayersTiredness();
    			GamePlayerUtillity.ClearOpponentTiredness();
				
				userTeamStats.SetStartingPow(StateTypes.OwnerType.User);
				userTeamStats.SetTeamPow(StateTypes.OwnerType.User);
				oppTeamStats.SetStartingPow(StateTypes.OwnerType.Opponent);
				oppTeamStats.SetTeamPow(StateTypes.OwnerType.Opponent);

				DebugWindowMatchLogic.Log("###############################################################第 " + (i + 1) + " 試合###############################################################");
				
            	// Game is called until EndGameCheck reports the end of the game. Its second
            	// argument is a callback that updates both sides' quarter counts.
            	while(!GameDecision.EndGameCheck())
            	{
            		GameDecision.Game(null, () => {
	            									LogicTestPlayerStatsData.UpdateQuarterNum(userPlayersStats, StateTypes.OwnerType.User);
													LogicTestPlayerStatsData.UpdateQuarterNum(oppPlayersStats, StateTypes.OwnerType.Opponent);
	            								  });

				}
				DebugWindowMatchLogic.Log("自チーム : " + GameStateManager.Instance.UserScore + " | 相手チーム : " + GameStateManager.Instance.OpponentScore);
                // Once the game is over, the team averages and per-player totals are updated. The
                // game counts are then raised and the old time values cleared, for both sides.
                userTeamStats.SetAverage(StateTypes.OwnerType.User);
                oppTeamStats.SetAverage(StateTypes.OwnerType.Opponent);
                LogicTestPlayerStatsData.UpdatePlayerStatsData(userPlayersStats, StateTypes.OwnerType.User);
                LogicTestPlayerStatsData.UpdatePlayerStatsData(oppPlayersStats, StateTypes.OwnerType.Opponent);
                LogicTestPlayerStatsData.UpdateGameNum(userPlayersStats, StateTypes.OwnerType.User);
                LogicTestPlayerStatsData.UpdateGameNum(oppPlayersStats, StateTypes.OwnerType.Opponent);
                LogicTestPlayerStatsData.ClearOldTime(userPlayersStats, StateTypes.OwnerType.User);
                LogicTestPlayerStatsData.ClearOldTime(oppPlayersStats, StateTypes.OwnerType.Opponent);

				// Game state and the test manager's per-game data are cleared before the next
				// iteration.
				GameDecision.Clear();
				LogicTestStateManager.ClearData();
			}

            var path1 = Application.dataPath;
			// Cutting at the last '/' moves up one folder; for example, "/proj/Assets" becomes
			// "/proj/LogicTest/Log/".
			path1 = path1.Substring(0, path1.LastIndexOf('/'));
			path1 += "/LogicTest/Log/";

			userTeamStats.CorrectData();
			oppTeamStats.CorrectData();
			// One file holds the user team's export log followed by the opponent's team stats log.
			LogExport(userTeamStats.GetExportLog() + oppTeamStats.GetTeamStatsLog(), path1, "TeamStatsLog.csv");

            var playerStatsLog = LogicTestPlayerStatsData.GetTitleLog();
            foreach (var userStat in userPlayersStats)
            {
				userStat.CorrectData();
                playerStatsLog += userStat.GetPlayerStatsLog();
            }
            // A blank line separates user player rows from opponent player rows.
            playerStatsLog += "\n";
			foreach (var oppStat in oppPlayersStats)
            {
				oppStat.CorrectData();
                playerStatsLog += oppStat.GetPlayerStatsLog();
            }
            LogExport(playerStatsLog, path1, "PlayerStatsLog.csv");
			m_Message.text = "完了!\n" + path1 + "\nにCSVを出力しました。";
		}

		public void OnClickBackButton()
		{
			this.gameObject.SetActive(false);
			m_SceneState.InitTop();
		}

		//==========================================
		// ログCSVエクスポート
		public void LogExport(string _message,string _path,string _fileName) {

			if (!System.IO.Directory.Exists(_path))
			{   //フォルダ作成
				Debug.Log("DebugWindowMatchLogic.LogExport# create directory path=" + _path);
				System.IO.Directory.CreateDirectory(_path);
			}

			// ログファイル名作成
			var _tgtTime = System.DateTime.Now;
			string _timeTxt =
				_tgtTime.Day.ToString() + "日"
					+ _tgtTime.Hour.ToString() + "."
					+ _tgtTime.Minute.ToString() + "."
					+ _tgtTime.Second.ToString();
			var sw = new System.IO.StreamWriter(
				_path + _timeTxt + _fileName,
				false,
				System.Text.Encoding.GetEncoding("shift_jis")
			);

			sw.WriteLine(_message);

			sw.Flush();
			sw.Close();
		}

		//================================================
		// 設定セット
		public void InitOtherSetting()
		{
			// Only the match count and toggles are filled in here; the panel's own Set handlers
			// write changes back.
			m_MatchCnt.SetInputValue(LogicTestStateManager.m_MatchNum);
			m_UserTiredness.value = LogicTestStateManager.m_isUserTiredness;
			m_OppTiredness.value = LogicTestStateManager.m_isOppTiredness;
			m_UserChangePlayer.value = LogicTestStateManager.m_isUserChangePlayer;
			m_OppChangePlayer.value = LogicTestStateManager.m_isOppChangePlayer;
			m_LogWindow.value = LogicTestStateManager.m_isLogWindow;
			m_UserSkillCheck.value = LogicTestStateManager.m_isUserSkill;
			m_OppSkillCheck.value = LogicTestStateManager.m_isOppSkill;
			m_FoulCheck.value = LogicTestStateManager.m_isFoul;
		}

		public void SetOtherSetting()
		{
			// m_ParamValue only changes when ParamInput parses a valid integer, so invalid text
			// keeps the last count.
			LogicTestStateManager.m_MatchNum = m_MatchCnt.m_ParamValue;
		}

		public void SetUserTirednessSetting()
		{
			LogicTestStateManager.m_isUserTiredness = m_UserTiredness.value;
		}

		public void SetOppTirednessSetting()
		{
			LogicTestStateManager.m_isOppTiredness = m_OppTiredness.value;
		}

		public void SetUserChangePlayerSetting()
		{
			LogicTestStateManager.m_isUserChangePlayer = m_UserChangePlayer.value;
		}

		public void SetOppChangePlayerSetting()
		{
			LogicTestStateManager.m_isOppChangePlayer = m_OppChangePlayer.value;
		}

		public void SetLogWindowSetting()
		{
			LogicTestStateManager.m_isLogWindow = m_LogWindow.value;
		}

		public void SetSkillSetting()
		{
			LogicTestStateManager.m_isUserSkill = m_UserSkillCheck.value;
		}

		public void SetOppSkillSetting()
		{
			LogicTestStateManager.m_isOppSkill = m_OppSkillCheck.value;
		}

		public void SetFoulSetting()
		{
			LogicTestStateManager.m_isFoul = m_FoulCheck.value;
		}
	}
}
