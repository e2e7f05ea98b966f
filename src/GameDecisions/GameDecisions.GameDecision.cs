/*
 * Runs a simulated basketball match one quarter at a time and keeps all match state in static
 * fields: the current quarter, both running scores, the plays of the current quarter and per-side
 * skill lists. Clear and then InitGame must run before the first Game call. InitGame loads
 * per-quarter attack counts and match constants. Each Game call plays every possession through
 * SetPlayDecision, marks a clutch-time play in the fourth quarter, and adds a forced winning play
 * if overtime ends tied. It then writes quarter points to GameStateManager and hands the quarter's
 * plays to SetMatchDatas, which picks replay scenes and moves them into
 * GameStateManager.MatchDatas. Last, Game advances m_Quarter unless the end flag was set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataBase;
using Network;
using GameDecisions;
using QuarterType = GameDecisions.StateTypes.QuarterType;
using ActionType = GameDecisions.StateTypes.ActionType;
using ResultType = GameDecisions.StateTypes.ResultType;
using ScoreType = GameDecisions.StateTypes.ScoreType;
using PointType = GameDecisions.StateTypes.PointType;
using OwnerType = GameDecisions.StateTypes.OwnerType;
using EndPlayType = GameDecisions.StateTypes.EndPlayType;

namespace GameDecisions
{
	/************************************************************************/
	/* クラス名 : GameDecision												*/
	/* クラス概要 : 試合結果管理											*/
	/************************************************************************/
	public class GameDecision
	{
		// 必殺技ID
		public const int LAST_ACTION_NAME_PASS 		= 500;
		public const int LAST_ACTION_NAME_PASSCUT 	= 501;
		public const int LAST_ACTION_NAME_DRIBBLE 	= 502;
		public const int LAST_ACTION_NAME_STEEL 	= 503;
		public const int LAST_ACTION_NAME_BLOCK 	= 504;
		public const int LAST_ACTION_NAME_COUNTER 	= 505;
		public const int LAST_ACTION_NAME_TO 		= 506;
		public const int LAST_ACTION_NAME_REBOUND 	= 507;
		public const int LAST_ACTION_NAME_FREETHROW 	= 508;

		public static CheatLogData.MatchType matchType;
		/// <summary>
		/// Read by index (int)m_Quarter, so the fifth key gives the overtime attack count; the
		/// order must match QuarterType and the five-slot m_QuarterAtackNum.
		/// </summary>
		private static string[] m_QuarterKeyName =
		{
			"1QUARTER_ATTACK_NUM",
			"2QUARTER_ATTACK_NUM",
			"3QUARTER_ATTACK_NUM",
			"4QUARTER_ATTACK_NUM",
			"OVER_TIME_ATTACK_NUM",
		};
		// クォーターごとの攻防の回数
		public static int[] m_QuarterAtackNum = new int[5];

		// 現在のクォーター数
		public static QuarterType m_Quarter = QuarterType.Q1;

		// ユーザースコア
		public static int m_UserScore = 0;
		// 相手のスコア
		public static int m_OpponentScore = 0;

		// 終了フラグ
		private static bool m_EndFlg = false;

		// 対戦データ
		public static List<MatchData> m_MatchData = new List<MatchData>();

		// ユーザースキル発動リスト
		public static List<SkillInvocation> m_UserInvocation = new List<SkillInvocation>();
		// 相手スキル発動リスト
		public static List<SkillInvocation> m_OpponentInvocation = new List<SkillInvocation>();

		// ユーザーの試合通して合計ボーナス値
		public static int m_UserTotalPowUpValue = 0;
		// 相手の試合通して合計ボーナス値
		public static int m_OpponentTotalPowUpValue = 0;

		/// <summary>
		/// When true, SetAllSkipCT fills in clutch-time cut scene ids and action ids for the play
		/// it is given; Clear resets it to false.
		/// </summary>
		public static bool m_isAllSkip = false;

		/// <summary>
		/// クリア
		/// </summary>
		public static void Clear()
		{
			// GameState.cs でdata.data.MatchDatas.Clear()されないのでチートのログをクリアするためには必要
			GameStateManager.Instance.UserCheat.MatchClear();

			m_UserScore = 0;
			m_OpponentScore = 0;
			m_Quarter = QuarterType.Q1;
			m_MatchData.Clear();
			m_UserInvocation.Clear();
			m_OpponentInvocation.Clear();
			m_UserTotalPowUpValue = 0;
			m_OpponentTotalPowUpValue = 0;
			m_EndFlg = false;
			m_isAllSkip = false;
			// The hash is emptied here and rebuilt by InitGame from freshly loaded constants.
			GameDecisionUtillity.Clear();
			GameStateManager.Instance.UserCheat.GameDecisionUtilityHash = string.Empty;
			GamePlayerUtillity.Clear();
			GameStateManager.Instance.UserScore = 0;
			GameStateManager.Instance.OpponentScore = 0;
			GameStateManager.Instance.CurrentQuaterNumber = 0;

			// Both arrays are cleared with the user array's length, so OpponentQuarterPoint must
			// be at least as long.
			for (int i = 0; i < GameStateManager.Instance.UserQuarterPoint.Length; i++)
			{
				GameStateManager.Instance.UserQuarterPoint[i] = 0;
				GameStateManager.Instance.OpponentQuarterPoint[i] = 0;
			}

			/** Test Log **/
			if (GameStateManager.Instance.SceneMatchData != null)
			GameStateManager.Instance.SceneMatchData.Clear();
			// Each list is null-checked on its own because any of them may not exist yet; InitGame
			// creates MatchDatas.
			if (GameStateManager.Instance.SceneIds != null)
			GameStateManager.Instance.SceneIds.Clear();
			if (GameStateManager.Instance.Stats != null)
			GameStateManager.Instance.Stats.Clear();
			if (GameStateManager.Instance.OpponentStats != null)
			GameStateManager.Instance.OpponentStats.Clear();
			if (GameStateManager.Instance.MatchDatas != null)
			GameStateManager.Instance.MatchDatas.Clear();
		}
		/// <summary>
		/// ゲームに使用するデータの初期化
		/// </summary>
		public static void InitGame()
		{
			// The outer list is created only once; later matches reuse it after Clear empties it.
			if (GameStateManager.Instance.MatchDatas == null)
			{
				GameStateManager.Instance.MatchDatas = new List<List<MatchData>>();
			}		

			// Fills all five slots, overtime included, from GameConstants.
			for(int i = 0;i < m_QuarterAtackNum.Length;i++)
			{
				m_QuarterAtackNum[i] = GameConstants.Get(m_QuarterKeyName[i]).intValue;
			}


			GameStateManager.Instance.UserCheat.MatchClear();

			// Constants must be initialised before GetStringValue so the hash below reflects the
			// values this match will use.
			GameDecisionUtillity.InitDecisionConstant();

			string gameDecessionUtilityText = GameDecisionUtillity.GetStringValue();

			// The serialized constants go through Encoders.MD5Encoder.Encrypt, and the result is
			// kept on UserCheat.
			GameStateManager.Instance.UserCheat.GameDecisionUtilityHash = Encoders.MD5Encoder.Encrypt(gameDecessionUtilityText);

			GamePlayerUtillity.InitGameData();
			GamePlayerUtillity.InitGamePlayerUtillity();
			StatsUtillity.InitStatsData ();
		}
		/// <summary>
		/// ゲーム
		/// </summary>
		public static void Game(Action _startCallback = null
			,Action _endCallback = null)
		{
			// クォーター開始前の得点の記録
			int beforeUserScore = m_UserScore;
			int beforeOpponentScore = m_OpponentScore;

			// Player utility data and both power-up totals restart every quarter, and then the
			// rosters are recorded with the quarter index.
			GamePlayerUtillity.InitGamePlayerUtillity();
			m_UserTotalPowUpValue = 0;
			m_OpponentTotalPowUpValue = 0;
			GameStateManager.Instance.UserCheat.RecordCheatPlayers(GamePlayerUtillity.m_UserTeamPlayers, GamePlayerUtillity.m_OpponentTeamPlayers, (int)m_Quarter);
			
			if (_startCallback != null)
			{
				_startCallback();
			}
			// Plays every possession of the quarter and fills m_MatchData, which the steps below
			// read.
			SetPlayDecision();

			DebugWindowMatchLogic.Log("ユーザー " + m_UserScore + "点 : 相手 " + m_OpponentScore + "点");
			
			// A decided fourth quarter ends the match; a tie leaves the flag clear, so the quarter
			// advances to OverTime.
			if (m_Quarter == QuarterType.Q4 &&
			    m_UserScore != m_OpponentScore)
			{
				m_EndFlg = true;
			}

			if (m_Quarter == QuarterType.Q4)
			{
				// The clutch-time checks below need at least one fourth-quarter play in the list.
				MatchData lastData = m_MatchData[m_MatchData.Count - 1];

				//勝ってる&通常得点&前は負け  OR  同点
				if(lastData.Result == ResultType.User &&
					lastData.Score == ScoreType.Normal &&
					lastData.OldUserPoint <= lastData.OldRaivalPoint)
				{
					// Both branches do the same thing. A user play that started tied or behind and
					// ends tied or ahead becomes the clutch play, for example 78-80 to 80-80 or
					// 79-79 to 81-79.
					if(lastData.UserPoint == lastData.RaivalPoint)
					{
				        lastData.isClutchTime = true;
				        lastData.isPreview = true;
						SetAllSkipCT(lastData);
					}
					else if(lastData.UserPoint > lastData.RaivalPoint)
					{
				        lastData.isClutchTime = true;
				        lastData.isPreview = true;
						SetAllSkipCT(lastData);
					}
				}

				// Until the tutorial is finished, or when the debug switch is on, the last
				// fourth-quarter play is always shown as clutch time.
				if(!GameStateManager.Instance.IsFinishTutorial){
					lastData.isClutchTime = true;
					lastData.isPreview = true;
				}
				else {
					if(MatchScene.IsDebugClutchTime()) {
						lastData.isClutchTime = true;
						lastData.isPreview = true;
					}
				}
			}
			
			// If the score is still tied after overtime, a user scoring play is added so that the
			// match always has a winner.
			if (m_Quarter == QuarterType.OverTime && m_UserScore == m_OpponentScore)
			{
				// 4クォーター終了時が同点の場合の無理矢理サヨナラプレイ追加
				MatchData last = new MatchData();
				// The new play's id follows the last overtime play, so the list must not be empty
				// here.
				last.id = m_MatchData[m_MatchData.Count -1].id + 1;
				last.quarterNum = 5;
				last.Tactics = 0;
				// An integer Range with an exclusive upper bound, so the set play id is drawn from
				// 1 to 149.
				last.SetPlayId = UnityEngine.Random.Range(1, 150);
				last.SetPlayPoint = SetPlays.Get(last.SetPlayId).point;
				last.MatchUpNum = SetPlays.GetMatchUpCnt(last.SetPlayId);
				last.UserAction = ActionType.Offense;
				last.Result = ResultType.User;
				last.Point = (PointType)last.SetPlayPoint;
				last.Score = ScoreType.Normal;
				last.EndPlay = EndPlayType.Normal;

				last.pointPlayerId = GamePlayerUtillity.GetDecisionUserPlayerId(last.SetPlayId, last.MatchUpNum, ActionType.Offense);
				last.defeatPlayerId = GameStateManager.Instance.OpponentTeam.user_player_id5;
				last.offenseLastActionId = SetPlays.Get(last.SetPlayId).shoot_type_id;
				last.defenseLastActionId = 0;

				// The score is added here directly rather than through ScoreUpdate. Because Point
				// is cast from SetPlayPoint, its integer value is the number of points added.
				m_UserScore += (int)last.Point;
				last.UserPoint = m_UserScore;
				last.RaivalPoint = m_OpponentScore;

				if (m_MatchData.Count > 0)
				{
					last.OldUserPoint = m_MatchData[m_MatchData.Count -1].UserPoint;
					last.OldRaivalPoint = m_MatchData[m_MatchData.Count -1].RaivalPoint;
				}
				// Moves the previous play 4 seconds earlier and places the new play 4 seconds
				// after it, at the previous play's old time. For example, 300 becomes 296, and the
				// new play gets 300.
				m_MatchData[m_MatchData.Count -1].time -= 4.0f;
				last.time = m_MatchData[m_MatchData.Count -1].time + 4.0f;

				last.isPreview = true;
				last.isWatched = false;

				last.isClutchTime = true;

				last.SceneID = SetPlays.Get(last.SetPlayId).game_scene_id;
				last.SubSceneID = SetPlays.Get(last.SetPlayId).game_scene_subId;
				last.SceneTypeID = 0;

				// Empty lists and bonus objects are set so that code iterating the play, such as
				// GameDataLog, finds no nulls.
				last.UserPlayerSkills = new List<SkillInvocation>();
				last.UserSkillBonus = new BonusParameter();
				last.OpponentPlayerSkills = new List<SkillInvocation>();
				last.OpponentSkillBonus = new BonusParameter();
				last.FreeThrowIds = new List<int>();
				last.TacticsBonus = new BonusParameter();

				// The second player id comes from the match-up slot one before the scorer's.
				StatsUtillity.SetOffenseWinStats(last.pointPlayerId,
				                                 GamePlayerUtillity.GetDecisionUserPlayerId(
					last.SetPlayId,last.MatchUpNum-1,ActionType.Offense), last.Point, ActionType.Offense);

				SetAllSkipCT(last);
				m_MatchData.Add(last);
			}

			// Overtime always ends the match, whatever the score.
			if (m_Quarter == QuarterType.OverTime)
			{
				m_EndFlg = true;
			}
			
			// Quarter points are the change in score during this call. For example, a user score
			// of 40 before and 58 after gives 18.
			GameStateManager.Instance.UserQuarterPoint[(int)m_Quarter] = m_UserScore - beforeUserScore;
			GameStateManager.Instance.OpponentQuarterPoint[(int)m_Quarter] = m_OpponentScore - beforeOpponentScore;
			GameStateManager.Instance.UserScore = m_UserScore;
			GameStateManager.Instance.OpponentScore = m_OpponentScore;
			// MatchScore sums only this quarter's plays, so it must be called before SetMatchDatas
			// clears m_MatchData.
			GameStateManager.Instance.UserCheat.UpdateMatch(m_UserScore, m_OpponentScore, MatchScore(true), MatchScore(false), (int)m_Quarter);

			StatsUtillity.SetUserPlayingTimeAndScoreDifference (GameStateManager.Instance.UserTeams.Value[0], m_UserScore - beforeUserScore, m_Quarter);
			StatsUtillity.SetOpponentPlayingTimeAndScoreDifference(GameStateManager.Instance.OpponentTeam, m_OpponentScore - beforeOpponentScore, m_Quarter);

			// After this call m_MatchData is empty, and the quarter's plays live only in
			// GameStateManager.MatchDatas.
			SetMatchDatas();

			m_UserInvocation.Clear();
			m_OpponentInvocation.Clear();

			DebugWindowMatchLogic.Log(m_Quarter+"終了疲労度回復");
			GamePlayerUtillity.RecoveryTiredness();

			DebugWindowMatchLogic.Log("GameStateManager.Instance.MatchDatas.Count = "+GameStateManager.Instance.MatchDatas.Count);

			// The end callback runs before m_Quarter advances, so it still sees the quarter that
			// just finished.
			if (_endCallback != null)
			{
				_endCallback();
			}
			if (!m_EndFlg)
			{
				// Moves to the next enum value, so a tied Q4 becomes OverTime. The team data for
				// that quarter is then recalculated.
				m_Quarter = (QuarterType)(((int)m_Quarter)+1);
				//戦術計算
				TeamUtility.SetAllTeamData (m_Quarter, TeamUtility._UserTeamData, GameStateManager.Instance.OpponentTeam);
			}
		}
		/// <summary>
		/// 攻防決定
		/// </summary>
		private static void SetPlayDecision()
		{
			// The first possession of every quarter is the user's defense, with the opponent
			// attacking.
			ActionType action = ActionType.Defense;

			UserTeamData defeatTeam    = GamePlayerUtillity.m_OppTeam;
			UserTeamData pointTeam     = GamePlayerUtillity.m_UserTeam;
			// 同じクォーター内ではpreF以外全て条件についての抽出は同じなので相手特区が全て対戦相手にかかるように
			Skill.InitSkillInvocation(m_UserInvocation,pointTeam);
			Skill.InitSkillInvocation(m_OpponentInvocation,defeatTeam);

			SetPlay setPlay = new SetPlay();


			DebugWindowMatchLogic.Log("<color=lime>================================QuarterNo"+ m_Quarter +">================================</color>");

			
			int decisionNum = 0;
			// Runs twice the quarter's attack count so that each side attacks that many times.
			// decisionNum is 1-based and becomes the play's id and time slot.
			for (int i = 0; i < (m_QuarterAtackNum[(int)m_Quarter] * 2) ; i++)
			{
				//プレイ攻防ごとの回数数え
				decisionNum++;

				DebugWindowMatchLogic.Log("<color=lime>================================SetPlayNo"+ decisionNum + ">================================</color>");
				setPlay.Decision(defeatTeam,pointTeam,decisionNum,action);

				//攻防反転
				if (action == ActionType.Defense)
				{
					// Swaps the attacking and defending teams after each possession.
					action = ActionType.Offense;
					defeatTeam = GamePlayerUtillity.m_UserTeam;
					pointTeam = GamePlayerUtillity.m_OppTeam;
				}
				else
				{
					action = ActionType.Defense;
					defeatTeam = GamePlayerUtillity.m_OppTeam;
					pointTeam = GamePlayerUtillity.m_UserTeam;
				}
			}
		}
		
		/// <summary>
		/// 保存しておくシーンの決定
		/// </summary>
		public static void SetMatchDatas()
		{
			int cnt = 0;
			// In the fourth quarter and overtime, the scan runs from the newest play back and
			// marks lead changes for replay. These are trailing to leading, either side to tied,
			// and leading to trailing. A play from a tie into a lead is not marked, because the
			// old scores are equal.
			if (m_Quarter >= QuarterType.Q4)
			{
				//再生シーン<逆転が３回 + クラッチタイム
				cnt = 0;
				for (int i = m_MatchData.Count-1;i > -1;i--)
				{
					DebugWindowMatchLogic.Log("i = " + i);

					if (m_MatchData[i].UserPoint > m_MatchData[i].RaivalPoint)
					{
						if (m_MatchData[i].OldUserPoint < m_MatchData[i].OldRaivalPoint)
						{
							m_MatchData[i].isPreview = true;
							cnt++;
						}
					}
					else if (m_MatchData[i].UserPoint == m_MatchData[i].RaivalPoint)
					{
						if (m_MatchData[i].OldUserPoint < m_MatchData[i].OldRaivalPoint ||
						    m_MatchData[i].OldUserPoint > m_MatchData[i].OldRaivalPoint)
						{
							m_MatchData[i].isPreview = true;
							cnt++;
						}
					}
					else
					{
						if (m_MatchData[i].UserPoint < m_MatchData[i].RaivalPoint &&
						    m_MatchData[i].OldUserPoint > m_MatchData[i].OldRaivalPoint)
						{
							m_MatchData[i].isPreview = true;
							cnt++;
						}
					}

					// At most three lead-change plays are marked. Because the scan runs backward,
					// these are the latest ones.
					if (cnt >= 3)
					{
						break;
					}
				}

				// With no lead change, one random play won by the current leader is marked. On a
				// tie, any play of the quarter can be chosen.
				if (cnt == 0)
				{
					DebugWindowMatchLogic.Log("<color=red> 再生シーン　cnt == 0 </color>");
					
					List<MatchData> owner;
					if (GameStateManager.Instance.UserScore > GameStateManager.Instance.OpponentScore)
					{
						owner = ChoiceOwnerMatchData(OwnerType.User);
					}
					else if(GameStateManager.Instance.UserScore < GameStateManager.Instance.OpponentScore)
					{
						owner = ChoiceOwnerMatchData(OwnerType.Opponent);
					}
					else
					{
						owner = m_MatchData;
					}

					// The integer Range excludes its upper bound, so set is a valid index. When
					// the list is empty it returns 0, and the guard below skips the marking.
					int set = UnityEngine.Random.Range(0, owner.Count);

					if (owner != null && owner.Count > 0)
					{
						owner[set].isPreview = true;
					}
				}
			}
			else
			{
			    // For quarters one to three, exactly one play is marked. If the user leads, it is
			    // the latest user play that raised the user's score. If the opponent leads, it is
			    // a random opponent-won play. Otherwise, it is a random play from the whole
			    // quarter.
			    List<MatchData> owner;
			    
			    //1Q末が同点の場合、2Qでシーン再生を必ず行うように
			    //1Q末が0-2のような場合も行うように
			    bool Already = false;
				if (GameStateManager.Instance.UserScore > GameStateManager.Instance.OpponentScore)
				{
            		owner = ChoiceOwnerMatchData(OwnerType.User);
					if (owner.Count >= 1)
					{
						for (int i = owner.Count-1; i > -1;i--)
						{
							if (owner[i].UserPoint > owner[i].OldUserPoint)
							{
								owner[i].isPreview = true;
								Already = true;
								break;
							}
						}
					}
				}
				else if (GameStateManager.Instance.UserScore < GameStateManager.Instance.OpponentScore)
                {
                    owner = ChoiceOwnerMatchData(OwnerType.Opponent);
					if (owner.Count > 0)
					{
						owner[UnityEngine.Random.Range(0, owner.Count)].isPreview = true;
						Already = true;
					}
				}

				// This covers a tied score, or a user lead with no scoring user play. It needs
				// m_MatchData to be non-empty.
				if (!Already)
				{
					m_MatchData[UnityEngine.Random.Range(0, m_MatchData.Count)].isPreview = true;
					Already = true;
				}
			}

			// The list is copied before m_MatchData is cleared, so the stored quarter keeps its
			// entries. The MatchData objects themselves are shared references.
			GameStateManager.Instance.MatchDatas.Add(new List<MatchData>(m_MatchData));
			m_MatchData.Clear();
		}

		/// <summary>
		/// 全スキップ時のクラッチタイムシーン設定
		/// </summary>
		/// <param name="_lastData">対象の対戦データ</param>
		private static void SetAllSkipCT(MatchData _lastData)
		{
			// Does nothing unless all scenes are skipped. The cut scene type is drawn from 1 to 3,
			// and overtime plays (quarterNum 5) store it in a separate field.
			if (m_isAllSkip)
			{
				_lastData.offenseLastActionId = 1;
				if (_lastData.quarterNum != 5)
				{
					GameStateManager.Instance.SelectedCutSceneTypeId = UnityEngine.Random.Range(1, 4);
					GameStateManager.Instance.SelectedControllCutSceneTypeId = GameStateManager.Instance.SelectedCutSceneTypeId;
				}
				else
				{
					GameStateManager.Instance.SelectedCutSceneTypeIdForOT = UnityEngine.Random.Range(1, 4);
					GameStateManager.Instance.SelectedControllCutSceneTypeId = GameStateManager.Instance.SelectedCutSceneTypeIdForOT;
				}
				// A two-point play whose chosen control scene is the dribble type gets a different
				// offense action id.
				if (_lastData.Point == PointType.Two && GameStateManager.Instance.SelectedControllCutSceneTypeId == CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_DRIBBLE)
				{
					_lastData.offenseLastActionId = 7;
				}
			}
		}
		
		/// <summary>
		/// 得点決定
		/// </summary>
		/// <param name="_point">_point.</param>
		/// <param name="_result">_result.</param>
		public static void ScoreUpdate(PointType _point, ResultType _result)
		{
			// PointType.No leaves both scores unchanged. Any other value adds its integer value to
			// the winner, and every result other than User counts for the opponent.
			switch (_point)
			{
			case PointType.No:
				return;
			}
			if (_result == ResultType.User)
			{
				m_UserScore += (int)_point;
			}
			else
			{
				m_OpponentScore += (int)_point;
			}
			
			DebugWindowMatchLogic.Log("ユーザー " + m_UserScore + "点 : 相手 " + m_OpponentScore + "点");
		}

		/// <summary>
		/// 終了判定取得
		/// </summary>
		/// <returns><c>true</c>, if game check was ended, <c>false</c> otherwise.</returns>
		public static bool EndGameCheck()
		{
			// Set by Game after the fourth quarter (when not tied) or after overtime.
			return m_EndFlg;
		}

		/// <summary>
		/// 終了フラグのクリア
		/// </summary>
		public static void ClearEndFlg()
		{
			// Clear also resets this flag, along with the rest of the match state.
			m_EndFlg = false;
		}

		/// <summary>
		/// 現在のクォーター数の取得
		/// </summary>
		/// <returns>クォーターの数</returns>
		public static QuarterType GetQuarterType()
		{
			return m_Quarter;
		}

		/// <summary>
		/// ユーザー・相手の選択
		/// </summary>
		/// <returns>成功データ</returns>
		/// <param name="_owner">対象の勝者</param>
		private static List<MatchData> ChoiceOwnerMatchData(OwnerType _owner)
		{
			// Returns a new list, never null. It may be empty. Any owner other than User selects
			// the plays with an Opponent result.
			List<MatchData> temp = new List<MatchData>();
			if(_owner == OwnerType.User)
			{
				foreach (MatchData _data in m_MatchData)
				{
					if (_data.Result == ResultType.User)
					{
						temp.Add(_data);
					}
				}
			}
			else
			{
				foreach (MatchData _data in m_MatchData)
				{
					if (_data.Result == ResultType.Opponent)
					{
						temp.Add(_data);
					}
				}
			}
			return temp;
		}
		


		/// <summary>
		/// 決定データのログ
		/// </summary>
		public static void GameDataLog()
		{
			// Logs only the plays in m_MatchData, so it shows a quarter's plays only before
			// SetMatchDatas empties the list.
			DebugWindowMatchLogic.Log("*********************対戦データ**********************");
			DebugWindowMatchLogic.Log("対戦データ数 : " + m_MatchData.Count);
			for (int i = 0; i < m_MatchData.Count; i++)
			{
				DebugWindowMatchLogic.Log("*********************" + m_MatchData[i].id + "**********************");
				DebugWindowMatchLogic.Log("クォーター : " + m_MatchData[i].quarterNum);
				DebugWindowMatchLogic.Log("No         : " + m_MatchData[i].id);
				DebugWindowMatchLogic.Log("戦術   　　    = " + m_MatchData[i].Tactics);
				DebugWindowMatchLogic.Log("SetPlayId      = " + m_MatchData[i].SetPlayId);
				DebugWindowMatchLogic.Log("成功率         = " + m_MatchData[i].SuccessRate.ToString("0.00"));
				DebugWindowMatchLogic.Log("-----");
				DebugWindowMatchLogic.Log("ユーザー攻守   = " + m_MatchData[i].UserAction);
				DebugWindowMatchLogic.Log("勝敗           = " + m_MatchData[i].Result);
				DebugWindowMatchLogic.Log("勝ち選手ID     = " + m_MatchData[i].pointPlayerId);
				DebugWindowMatchLogic.Log("負け選手ID     = " + m_MatchData[i].defeatPlayerId);
				DebugWindowMatchLogic.Log("点数   　　    = " + m_MatchData[i].Point);
				DebugWindowMatchLogic.Log("得点方法       = " + m_MatchData[i].Score);
				DebugWindowMatchLogic.Log("終了タイプ     = " + m_MatchData[i].EndPlay);
				DebugWindowMatchLogic.Log("二人だし？     = " + m_MatchData[i].CheckDoublePut());
				DebugWindowMatchLogic.Log("OF終了プレイ   = " + m_MatchData[i].offenseLastActionId);
				DebugWindowMatchLogic.Log("DF終了プレイ   = " + m_MatchData[i].defenseLastActionId);
				DebugWindowMatchLogic.Log("時間   　　    = " + m_MatchData[i].time);
				DebugWindowMatchLogic.Log("-----");
				DebugWindowMatchLogic.Log("再生フラグ     = " + m_MatchData[i].isPreview);
				DebugWindowMatchLogic.Log("再生シーンID   = " + m_MatchData[i].SceneID);
				DebugWindowMatchLogic.Log("サブシーンID   = " + m_MatchData[i].SubSceneID);
				DebugWindowMatchLogic.Log("シーンタイプ   = " + m_MatchData[i].SceneTypeID);
				DebugWindowMatchLogic.Log("クラッチタイム = " + m_MatchData[i].isClutchTime);
				DebugWindowMatchLogic.Log("-----");
				DebugWindowMatchLogic.Log("OldUserPoint   = " + m_MatchData[i].OldUserPoint);
				DebugWindowMatchLogic.Log("OldRaivalPoint = " + m_MatchData[i].OldRaivalPoint);
				DebugWindowMatchLogic.Log("UserPoint      = " + m_MatchData[i].UserPoint);
				DebugWindowMatchLogic.Log("RaivalPoint    = " + m_MatchData[i].RaivalPoint);
				DebugWindowMatchLogic.Log("--- ユーザー発動スキル ---");
				// The skill lists are iterated without a null check, so every logged play must
				// have them set.
				foreach (SkillInvocation data in m_MatchData[i].UserPlayerSkills)
				{
					DebugWindowMatchLogic.Log("プレイヤー = " + data.userPlayerID);
					foreach (int skill in data.skills)
					{
						DebugWindowMatchLogic.Log("発動スキル = " + skill);
					}
				}
				DebugWindowMatchLogic.Log("--- 相手発動スキル ---");
				foreach (SkillInvocation data in m_MatchData[i].OpponentPlayerSkills)
				{
					DebugWindowMatchLogic.Log("プレイヤー = " + data.userPlayerID);
					foreach (int skill in data.skills)
					{
						DebugWindowMatchLogic.Log("発動スキル = " + skill);
					}
				}
				// FreeThrowIds is the only per-play list checked for null before it is logged.
				if(m_MatchData[i].FreeThrowIds != null) {
				DebugWindowMatchLogic.Log("--- フリースロー ---");
				foreach(int id in m_MatchData[i].FreeThrowIds)
				{
					DebugWindowMatchLogic.Log(id);

				}
				}
			}
		}

		/// <summary>
		/// スキル発動データのログ
		/// </summary>
		public static void SkillInvocationLog()
		{
			// Game clears both lists at the end of each quarter, so this shows data only while a
			// quarter is in progress.
			DebugWindowMatchLogic.Log("ユーザースキル発動リスト");
			foreach (SkillInvocation item in m_UserInvocation)
			{
				item.Log();
			}
			DebugWindowMatchLogic.Log("相手スキル発動リスト");
			foreach (SkillInvocation item in m_OpponentInvocation)
			{
				item.Log();
			}
		}

		/// <summary>
		/// クラッチタイム数のカウント
		/// </summary>
		/// <returns>クラッチタイム数</returns>
		public static int GetClutchTimeCount()
		{
			// Returns at most 1. This is 1 when the last play of the fourth quarter (index 3) or
			// of overtime (index 4, present only when five quarters are stored) is clutch time.
			// The fourth quarter must already be stored and non-empty.
			bool ct = false;

			var list = GameStateManager.Instance.MatchDatas[3];
			var last = list[list.Count - 1];
			if (last.isClutchTime) ct = true;

			//延長戦
			if(GameStateManager.Instance.MatchDatas.Count == 5)
			{
				list = GameStateManager.Instance.MatchDatas[4];
				last = list[list.Count - 1];
				if (last.isClutchTime) ct = true;
			}

			if (ct) return 1;
			return 0;
		}

		/// <summary>
		/// 得点数取得
		/// </summary>
		/// <returns>得点数</returns>
		/// <param name="isOwn">If set to <c>true</c> is own.</param>
		public static int MatchScore(bool isOwn)
		{
			// Sums Point for this quarter's plays only, split by Result, with every non-User
			// result counted as the opponent's. For example, a user 2, an opponent 3 and a user 2
			// give 4 for true and 3 for false.
			int user = 0;
			int opponent = 0;
			foreach(MatchData data in m_MatchData)
			{
				if(data.Result == ResultType.User)
					user += (int)data.Point;
				else
					opponent += (int)data.Point;
			}
			if(isOwn)
				return user;
			return opponent;
		}
	}
}
