/*
 * Gathers per-player statistics across simulated matches and turns them into CSV rows.
 * CreatePlayerStatsData builds one entry per player of the current user or opponent team. During
 * play, the static Update helpers read each player's live StatsData through
 * StatsUtillity.GetPlayerStats: they add box-score counts into the *Average fields and count the
 * games and quarters played. Those fields hold running sums until CorrectPlayerStatsData divides
 * them by the match count, so it runs once, after the last match. GetTitleLog and
 * GetPlayerStatsLog then give a header and one row per player, with columns in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDecisions.StateTypes;

namespace GameLogicTest
{
	public class LogicTestPlayerStatsData : MonoBehaviour
	{
		public int playerId;
		public int userPlayerId;
		public string teamName;
		public string playerName;
		public string season;
		public int totalPow;
		public int rarity;
		public int level;
		/// <summary>
		/// Last accumulated time seen for this player; SetQuarterNum counts a quarter whenever the
		/// live time differs from it.
		/// </summary>
		public int oldTime;

		/// <summary>
		/// Raised by SetTotalGameNum at most once per call, so it counts calls in which the player
		/// had any time, not distinct matches.
		/// </summary>
		public int totalGameNum;
		public int totalQuarterNum;


		// Appear
		public int[] position = new int[5];


		// Point
		public float pointAverage;

		// Reb
		public float rebAverage;


		// Ast
		public float astAverage;

		// Stl
		public float stlAverage;

		// Blk
		public float blkAverage;

		// Fgm
		public float fgmAverage;

		// Fga
		public float fgaAverage;

		// 3PM
		public float pm3Average;

		// 3PA
		public float pa3Average;

		// FTM
		public float ftmAverage;

		// FTA
		public float ftaAverage;

		// PF
		public float pfAverage;

		// TO
		public float toAverage;

		// Skill
		public int skillAverage;

		// Tactic
		public int tacticsAverage;

		//play success
		public int playWinAverage;
		//play lose
		public int playLoseAverage;



		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}

		public void SetPlayerStats(OwnerType _owner)
		{
			StatsData stats = StatsUtillity.GetPlayerStats(userPlayerId, _owner);
			// Points are rebuilt from makes rather than read from a stored total: two-point makes
			// are field-goal makes minus three-point makes. Example: 5 FGM with 2 threes and 3 FTM
			// gives (5-2)*2 + 2*3 + 3 = 15.
			this.pointAverage += ((stats.fgSuccess - stats.threePointSuccess) * 2 + stats.threePointSuccess * 3 + stats.freeThrowSuccess);
			// Each call adds the live totals as they stand, so calling it twice before the stats
			// are reinitialized counts the same events twice.
			this.rebAverage += stats.reb;
			this.astAverage += stats.ast;
			this.stlAverage += stats.stl;
			this.blkAverage += stats.blk;
			this.fgmAverage += stats.fgSuccess;
			this.fgaAverage += stats.fg;
			this.pm3Average += stats.threePointSuccess;
			this.pa3Average += stats.threePoint;
			this.ftmAverage += stats.freeThrowSuccess;
			this.ftaAverage += stats.freeThrow;
			this.pfAverage += stats.pf;
			this.toAverage += stats.to;
			this.skillAverage += stats.skillCnt;
            this.playWinAverage += stats.playWin;
            this.playLoseAverage += stats.playLose;

		}

		public void SetTotalGameNum(OwnerType _owner)
		{
			StatsData stats = StatsUtillity.GetPlayerStats(userPlayerId, _owner);

			// 時間に変化がなければ出場していない
			if (stats.time != 0)
			{
				this.totalGameNum++;
			}
		}

		public void SetQuarterNum(OwnerType _owner)
		{
			StatsData stats = StatsUtillity.GetPlayerStats(userPlayerId, _owner);

			// Time is raised per quarter by StatsUtillity's playing-time helpers, so any change
			// since the last call means the player was credited with the latest quarter; the first
			// call after ClearOldTime compares against 0.
			if (this.oldTime != stats.time)
			{
				this.oldTime = stats.time;
				this.totalQuarterNum++;

				// m_Quarter is used directly as the slot in the five-element array (slots 0-3 are
				// the Q1-Q4 columns and slot 4 the OT column in the header), so a value outside
				// 0-4 throws IndexOutOfRangeException.
				position[(int)GameDecisions.GameDecision.m_Quarter]++;
			}
		}

		public void CorrectData()
		{
			// Divides every running sum by the total match count; running it a second time divides
			// again.
			int num = LogicTestStateManager.m_MatchNum;

			this.pointAverage = CalcAverage(this.pointAverage, num);
			this.rebAverage = CalcAverage(this.rebAverage, num);
			this.astAverage = CalcAverage(this.astAverage, num);
			this.stlAverage = CalcAverage(this.stlAverage, num);
			this.blkAverage = CalcAverage(this.blkAverage, num);
			this.fgmAverage = CalcAverage(this.fgmAverage, num);
			this.fgaAverage = CalcAverage(this.fgaAverage, num);
			this.pm3Average = CalcAverage(this.pm3Average, num);
			this.pa3Average = CalcAverage(this.pa3Average, num);
			this.ftmAverage = CalcAverage(this.ftmAverage, num);
			this.ftaAverage = CalcAverage(this.ftaAverage, num);
			this.pfAverage = CalcAverage(this.pfAverage, num);
			this.toAverage = CalcAverage(this.toAverage, num);
			// Int fields resolve to the int overload and truncate: 7 skill uses over 2 matches
			// becomes 3.
			this.skillAverage = CalcAverage(this.skillAverage, num);
            this.playWinAverage = CalcAverage(this.playWinAverage, num);
            this.playLoseAverage = CalcAverage(this.playLoseAverage, num);
		}

		/// <summary>
		/// With num 0 this yields Infinity, or NaN when the sum is also 0.
		/// </summary>
		private float CalcAverage(float _origin, int num)
		{
			return _origin / num;
		}

		private int CalcAverage(int _origin, int num)
		{
			// Integer division, so num 0 throws DivideByZeroException.
			return _origin / num;
		}



		/// <summary>
		/// Builds one entry per player of the chosen team, in the team's player order, filled with
		/// identity and master data; all counters start at their default of 0.
		/// </summary>
		public static List<LogicTestPlayerStatsData> CreatePlayerStatsData(OwnerType _owner)
		{
			var ret = new List<LogicTestPlayerStatsData>();

			List<Network.UserPlayerData> playerDatas;

			LogicTestTeamData teamData;
			// Any owner other than User reads the opponent team.
			if (_owner == OwnerType.User)
			{
				teamData = LogicTestStateManager.m_SaveData.GetNowUserTeam();
			}
			else
			{
				teamData = LogicTestStateManager.m_SaveData.GetNowOppTeam();
			}

			playerDatas = teamData.players;

			foreach (Network.UserPlayerData playerData in playerDatas)
			{
				var playerStats = new LogicTestPlayerStatsData();

				DataBase.PlayerData masterData = DataBase.Players.Get(playerData.player_id);

				playerStats.playerId = playerData.player_id;
				playerStats.userPlayerId = playerData.user_player_id;
				playerStats.teamName = teamData.name;
				playerStats.playerName = DataBase.PlayerNames.ChangeFromPlayerId(playerData.player_id);

				playerStats.season = masterData.season;
				playerStats.totalPow = LogicTestStateManager.GetTotalPow(playerData);
				playerStats.rarity = DataBase.Rarities.Get(masterData.rarity_id).rarity;
				playerStats.level = playerData.level;

				ret.Add(playerStats);
			}


			return ret;
		}


		public static void UpdatePlayerStatsData(List<LogicTestPlayerStatsData> _list, OwnerType _owner)
		{
			foreach (var data in _list)
			{
				data.SetPlayerStats(_owner);
			}
		}
		public static void UpdateGameNum(List<LogicTestPlayerStatsData> _list, OwnerType _owner)
		{
			foreach (var data in _list)
			{
				data.SetTotalGameNum(_owner);
			}
		}
		public static void UpdateQuarterNum(List<LogicTestPlayerStatsData> _list, OwnerType _owner)
		{
			foreach (var data in _list)
			{
				data.SetQuarterNum(_owner);
			}
		}
		/// <summary>
		/// Resets the quarter detector, so the next time change is measured from 0 as fresh stats
		/// start.
		/// </summary>
		public static void ClearOldTime(List<LogicTestPlayerStatsData> _list, OwnerType _owner)
		{
			foreach (var data in _list)
			{
				data.oldTime = 0;
			}
		}
		public static void CorrectPlayerStatsData(List<LogicTestPlayerStatsData> _list, OwnerType _owner)
		{
			foreach (var data in _list)
			{
				data.CorrectData();
			}
		}



		public string GetPlayerStatsLog()
		{
			// Columns follow GetTitleLog's 30 headers one to one; averages are written with three
			// decimals, the remaining numbers as integers.
			var log =
				teamName + "," +
				playerName + "," +
				season + "," +
				totalPow + "," +
				rarity + "," +
				level + "," +
				totalGameNum + "," +
				totalQuarterNum + "," +
				position[0] + "," +
				position[1] + "," +
				position[2] + "," +
				position[3] + "," +
				position[4] + "," +
				pointAverage.ToString("0.000") + "," +
				rebAverage.ToString("0.000") + "," +
				astAverage.ToString("0.000") + "," +
				stlAverage.ToString("0.000") + "," +
				blkAverage.ToString("0.000") + "," +
				fgmAverage.ToString("0.000") + "," +
				fgaAverage.ToString("0.000") + "," +
				pm3Average.ToString("0.000") + "," +
				pa3Average.ToString("0.000") + "," +
				ftmAverage.ToString("0.000") + "," +
				ftaAverage.ToString("0.000") + "," +
				pfAverage.ToString("0.000") + "," +
				toAverage.ToString("0.000") + "," +
				skillAverage + "," +
				tacticsAverage + "," +
                playWinAverage + "," +
                playLoseAverage + "\n";


			return log;
		}

		public static string GetTitleLog()
		{
			var titleLineParams = new string[] {
				"チーム名,",
				"選手名,",
				"シーズン,",
				"総合力,",
				"レアリティ,",
				"レベル,",
				"総出場試合数,",
				"総出場クォーター数,",
				"Q1クォーター出場数,",
				"Q2クォーター出場数,",
				"Q3クォーター出場数,",
				"Q4クォーター出場数,",
				"OT出場数,",
				"一試合平均得点,",
				"一試合平均REB,",
				"一試合平均AST,",
				"一試合平均STL,",
				"一試合平均BLK,",
				"一試合平均FGM,",
				"一試合平均FGA,",
				"一試合平均3PM,",
				"一試合平均3PA,",
				"一試合平均FTM,",
				"一試合平均FTA,",
				"一試合平均PF,",
				"一試合平均TO,",
				"一試合平均スキル発動回数,",
				"一試合平均戦術発動回数,",
                "一試合平均プレイ成功回数,",
                "一試合平均プレイ失敗回数\n"
			};

			// Each header piece carries its own trailing comma, and the last piece its newline, so
			// plain concatenation forms the header row.
			var ret = string.Empty;
			for (int i = 0; i < titleLineParams.Length; i++)
			{
				ret += titleLineParams[i];
			}


			return ret;
		}

	}
}
