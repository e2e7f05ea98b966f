/*
 * Resolves one set-play possession of a simulated match and records it. Decision draws a set play
 * through GetSetPlayId: a weighted draw of a tactics set, tilted toward players whose type fits
 * the tactics, then a uniform pick within that set. It may then swap the set play for a selfish
 * variant. It plays the matchups in order, each comparing attacker and defender values from
 * GetDecisionParam after skill and tactics bonuses. A loss, or a foul on the last matchup, ends
 * the loop and leads to a counter, rebound or free-throw step. The outcome goes into a MatchData
 * appended to GameDecision.m_MatchData after the scores are updated.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDecisions;
using GameDecisions.StateTypes;
using DataBase;
using Network;


namespace GameDecisions
{
    /// <summary>
    /// Holds per-decision state: Decision stores both teams and the current set play in fields that
    /// GetSetPlayId and GetDecisionParam read, so those methods assume Decision has assigned them
    /// first. The two skill bonus objects are not reset by Decision and keep whatever
    /// SetSkillBonusValue writes into them across calls until ClearSkillBonus is called.
    /// </summary>
    public class SetPlay
    {

		/// <summary>
		/// Added to one tactics weight per matching player, so three matching players add 15 to
		/// that weight.
		/// </summary>
		private const int TACTICS_ADD_POINT = 5;
		UserTeamData m_OffenseTeam;
		UserTeamData m_DefenseTeam;
        private SetPlayData m_SetPlayData;
        /// <summary>
        /// Starts each Decision as MatchUpNo1 and is moved to FreeThrow, Revenge or Rebound by the
        /// matchup loop; the follow-up switch reads it, and the initial value selects no follow-up
        /// at all.
        /// </summary>
        private SetPlayType m_SetPlayState;
        public BonusParameter m_UserTeamSkillBonus = new BonusParameter();
        public BonusParameter m_OpponentTeamSkillBonus = new BonusParameter();
        /// <summary>
        /// Parameter type of the most recent offense lookup, set by GetDecisionParam and cast to
        /// ParamType when a defense win or counter is recorded.
        /// </summary>
        private int m_OffenseParamId;

        /// <summary>
        /// The team on offense is passed first; _action says whether the user side attacks
        /// (Offense) or defends (Defense), and that choice decides which owner every player and
        /// bonus lookup uses throughout. _decisionNum is only handed on to MatchData.
        /// </summary>
        public void Decision(UserTeamData _offenseTeam, UserTeamData _defenseTeam, int _decisionNum, ActionType _action)
        {
			Network.UserPlayerData offense = null;
			Network.UserPlayerData defense = null;
            List<int> offenseSkill = new List<int>();
            List<int> defenseSkill = new List<int>();
            List<SkillInvocation> offenseSkillInvocation=new List<SkillInvocation>();
            List<SkillInvocation> defenseSkillInvocation = new List<SkillInvocation>();
			BonusParameter tacticsBonus = new BonusParameter();
			int matchupnum = 0;
			int offensedecisionUserplayerID = 0;
			int defensedecisionUserplayerID = 0;
			// Offense player of the previous won matchup; it is updated only after a win is
			// recorded, so with winners A, B, C it still holds B when C's win is written to the
			// stats.
			int preOffenseUserPlayerId = 0;

			int offenseParmsum = 0;
			int defenseParmsum = 0;
			int successRate = 0;
            m_OffenseTeam = _offenseTeam;
            m_DefenseTeam = _defenseTeam;
			// The teams must be stored before this call because GetSetPlayId reads m_OffenseTeam
			// to count players whose type fits the tactics.
			m_SetPlayData = SetPlays.Get(GetSetPlayId(_offenseTeam.tactics_id, _action));
			
			DebugWindowMatchLogic.Log ("---------- セルフィッシュ判定 ----------");
			// Offense player of matchup 1 in the drawn set play; this player is the one tested for
			// a selfish play and, if selfish, takes every matchup.
			int kougekimantp=GamePlayerUtillity.GetDecisionPlayerId(_offenseTeam, m_SetPlayData.set_play_id, 1, ActionType.Offense);
			DebugWindowMatchLogic.Log("セルフィッシュ判定UserPlayerId = "+kougekimantp);

			// Owner of the attacking side: the user attacks on Offense, the opponent on Defense.
			OwnerType owner = OwnerType.User;
			if(_action==ActionType.Defense)
			{
				owner=OwnerType.Opponent;
			}


			bool isSelfish=GameDecisionUtillity.SelfishDecision(kougekimantp,owner);
			if(isSelfish){
				// The selfish set play replaces the drawn one, keyed by the position of matchup 1
				// in the original set play, so the matchup count, parameter types and points below
				// all come from the selfish data.
				m_SetPlayData=SetPlays.GetSelfishData(GamePlayerUtillity.GetPositionId(
					m_SetPlayData.set_play_id,1,ActionType.Offense));
				DebugWindowMatchLogic.Log("<color=lime>セルフィッシュ!!</color>");
			}else{
				DebugWindowMatchLogic.Log("<color=red>セルフィッシュなし</color>");
			}
			// Created after the possible selfish swap so it is built from the set play that will
			// actually be played.
			MatchData matchData = new MatchData(m_SetPlayData,_decisionNum,_action);

	//=======================戦術ボーナス==============================
            m_SetPlayState = SetPlayType.MatchUpNo1;
            DebugWindowMatchLogic.Log("---------- 戦術発動判定 ----------");

			DebugWindowMatchLogic.Log("オフェンスチーム戦術ID: " + _offenseTeam.tactics_id + " == セットプレイ戦術ID: " + m_SetPlayData.tactics_id );
					// The tactics bonus applies only when the set play belongs to the team's own
					// tactics and no selfish swap happened; otherwise tacticsBonus stays an empty
					// BonusParameter but is still stored in matchData.
					if(m_SetPlayData.tactics_id == _offenseTeam.tactics_id && isSelfish==false)
					{
						DebugWindowMatchLogic.Log("戦術発動!!");
						tacticsBonus.SetBonusParams(DataBase.Tactics.Get(_offenseTeam.tactics_id));
						DebugWindowMatchLogic.Log("******戦術発動ボーナス値*******");
						tacticsBonus.Log();
					}else{
						DebugWindowMatchLogic.Log("戦術発動なし");
					}
			
			
	//=======================マッチアップ判定==============================
					DebugWindowMatchLogic.Log ("---------- マッチアップ判定 ----------");

					// Number of matchups to play; matchupnum counts 1 up to this value and stops
					// lower when a loss or final-matchup foul breaks out early.
					int AListlength = SetPlays.GetMatchUpCnt(m_SetPlayData.set_play_id);
					
					
						for(int i = 0; i < AListlength; i++)
					{

						matchupnum++;
						matchData.MatchUpNum = matchupnum;
						DebugWindowMatchLogic.Log("<color=lime>******* MatchUpNo" + matchupnum + " *******</color>");
						
						//*************マッチアップ判定******************
						
						offensedecisionUserplayerID=GamePlayerUtillity.GetDecisionPlayerId(_offenseTeam,m_SetPlayData.set_play_id,matchupnum, ActionType.Offense);
						
						
						// In a selfish play the same attacker faces each defender in turn,
						// overriding the per-matchup offense player.
						if(isSelfish){
							offensedecisionUserplayerID=kougekimantp;
						}
						
						defensedecisionUserplayerID=GamePlayerUtillity.GetDecisionPlayerId(_defenseTeam,m_SetPlayData.set_play_id,matchupnum, ActionType.Defense);
						
						
						// On Offense the user's player attacks and the opponent's defends; on
						// Defense the roles swap, so the same ids are resolved against opposite
						// owners.
						if(_action == ActionType.Offense)
						{
							offense = GamePlayerUtillity.GetTeamUserPlayerData(offensedecisionUserplayerID, OwnerType.User);
							defense = GamePlayerUtillity.GetTeamUserPlayerData(defensedecisionUserplayerID, OwnerType.Opponent);
							DebugWindowMatchLogic.Log("<color=lime>自分 : </color>" + PlayerNames.ChangeFromPlayerId(offense.player_id)
							                          + " VS <color=red>相手 : </color>" + PlayerNames.ChangeFromPlayerId(defense.player_id));
							
						}
						else
						{
							offense = GamePlayerUtillity.GetTeamUserPlayerData(offensedecisionUserplayerID, OwnerType.Opponent);
							defense = GamePlayerUtillity.GetTeamUserPlayerData(defensedecisionUserplayerID, OwnerType.User);
							DebugWindowMatchLogic.Log("<color=red>相手 : </color>" + PlayerNames.ChangeFromPlayerId(offense.player_id)
							                          + " VS <color=lime>自分 : </color>" + PlayerNames.ChangeFromPlayerId(defense.player_id));
							
						}
						
						
						DebugWindowMatchLogic.Log("オフェンス疲労度 " + offense.tiredness + " : ディフェンス疲労度 " + defense.tiredness);
						
						//スキル発動度取得
						DebugWindowMatchLogic.Log("---------- スキル発動判定 ----------");

						// A new Skill is built per matchup from the team tactics and current set
						// play id; the offense draw passes true and the defense draw false to
						// GetDecisionData.
						Skill skill = new Skill(_offenseTeam.tactics_id, m_SetPlayData.set_play_id);

						//オフェンスのスキル抽選
						OwnerType skillow;
						if(_action == ActionType.Defense)
						{
							skillow = OwnerType.Opponent;
						}
						else
						{
							skillow = OwnerType.User;
						}
						offenseSkill = skill.Decision(
							skill.GetDecisionData(skillow, offense, matchupnum, true)
						);
						
						// Tells SetSkillInvocationData whether the drawn side is the user's; both
						// invocation lists are passed by ref and grow across all matchups and the
						// rebound.
						bool gomi = skillow == OwnerType.User;
						skill.SetSkillInvocationData(matchupnum,offense,offenseSkill
							,_action,ref offenseSkillInvocation,ref defenseSkillInvocation, gomi);

						//ディフェンスのスキル抽選
						OwnerType deff;
						if(_action == ActionType.Defense)
						{
							deff = OwnerType.User;
						}
						else
						{
							deff = OwnerType.Opponent;
						}
						defenseSkill = skill.Decision(
							skill.GetDecisionData(deff, defense, matchupnum, false)
						);
						gomi = deff == OwnerType.User;
						skill.SetSkillInvocationData(matchupnum,defense,defenseSkill
							,_action,ref offenseSkillInvocation,ref defenseSkillInvocation,
						                                 gomi);

						// Bonuses must be set before the parameter comparison below, because
						// GetDecisionParam reads these same bonus objects.
						skill.SetSkillBonusValue(m_UserTeamSkillBonus, m_OpponentTeamSkillBonus,
						                              offenseSkill, defenseSkill, _action);

						//**************決定**************
						DebugWindowMatchLogic.Log("---------- パラメーター比較 ----------");
						//数値が大きいほう！

						
						
						
						if (_action == ActionType.Offense){
							// Only the attacking side receives tacticsBonus; the defender passes
							// null, which skips the tactics step in GetDecisionParam. Offense is
							// computed first, so m_OffenseParamId ends up holding the attacker's
							// parameter type.
							offenseParmsum = GetDecisionParam(offensedecisionUserplayerID,matchupnum, OwnerType.User, m_UserTeamSkillBonus, tacticsBonus, ActionType.Offense);
							defenseParmsum = GetDecisionParam(defensedecisionUserplayerID,matchupnum, OwnerType.Opponent, m_OpponentTeamSkillBonus, null, ActionType.Defense);
						}else{
							offenseParmsum = GetDecisionParam(offensedecisionUserplayerID,matchupnum, OwnerType.Opponent, m_OpponentTeamSkillBonus, tacticsBonus,  ActionType.Offense);
							defenseParmsum = GetDecisionParam(defensedecisionUserplayerID,matchupnum, OwnerType.User, m_UserTeamSkillBonus, null, ActionType.Defense);
						}

						// Judgment weights are summed over played matchups and averaged at the
						// end; weights 60 and 80 over two played matchups give a SuccessRate of
						// 70.
						successRate += GameDecisionUtillity.GetJudgmentWeight(offenseParmsum, defenseParmsum);

						// A win moves on to the next matchup, while a loss always ends the loop in
						// the else branch.
						if(GameDecisionUtillity.PalamCompaer(offenseParmsum, defenseParmsum))
						{
							DebugWindowMatchLogic.Log("<color=lime>オフェンスの勝ち!!</color>");
							StatsUtillity.SetOffenseSetPlayWinStats(offensedecisionUserplayerID, defensedecisionUserplayerID, _action);
							//******************FOUL判定**************
							DebugWindowMatchLogic.Log("---------- FOUL判定 ----------");
							// A foul on an earlier matchup only records stats and play continues;
							// only a foul on the final matchup turns the play into free throws.
							if(GameDecisionUtillity.FoulDecision(offense, defense))
							{
								DebugWindowMatchLogic.Log("<color=lime>ディフェンスファウル!!</color>");
								StatsUtillity.SetDefenseFoulStats(defensedecisionUserplayerID, _action);
								// With three matchups, a foul at matchupnum 3 sets FreeThrow and
								// breaks before any offense win is recorded, while a foul at 1 or
								// 2 falls through to the next matchup.
								if(matchupnum == AListlength)
								{
									DebugWindowMatchLogic.Log("<color=lime>フリースロー!!</color>");
									m_SetPlayState = SetPlayType.FreeThrow;
									matchData.SetFreeThrow(_action);
									break;
								}
							}else{
							
								// Winning the final matchup without a foul is the path that scores
								// from the set play itself; the state stays MatchUpNo1, so no
								// follow-up step runs.
								if(matchupnum == AListlength)
								{
									matchData.SetOffenseWin(_action, offensedecisionUserplayerID, defensedecisionUserplayerID, m_SetPlayData);
									//**********StatsUtillity***********
									StatsUtillity.SetOffenseWinStats(offensedecisionUserplayerID, preOffenseUserPlayerId, matchData.Point, _action);
								}
								DebugWindowMatchLogic.Log("<color=lime>ファウルなし</color>");
							}
							preOffenseUserPlayerId = offensedecisionUserplayerID;
							
							// Winner gets the Action tiredness change and loser the Lose change;
							// the loss branch mirrors this with roles reversed.
							GamePlayerUtillity.ChangePlayerTiredness(offense, TirednessType.Action);
							GamePlayerUtillity.ChangePlayerTiredness(defense, TirednessType.Lose);
							
						}else{
							DebugWindowMatchLogic.Log("<color=red>オフェンスの負け</color>");
							StatsUtillity.SetDefenseSetPlayWinStats(offensedecisionUserplayerID, defensedecisionUserplayerID, _action);
							// Losing before the last matchup gives the defense a chance to
							// counter; losing the last one sends the play to the rebound step.
							if(matchupnum != AListlength)
							{
								DebugWindowMatchLogic.Log("<color=red>ディフェンスカウンター判定へ</color>");
								m_SetPlayState = SetPlayType.Revenge;
								// m_OffenseParamId was set by this matchup's offense
								// GetDecisionParam call, so it names the parameter the attacker
								// lost on.
								matchData.SetDefenseWin(_action, (ParamType)m_OffenseParamId, defensedecisionUserplayerID, offensedecisionUserplayerID);
								//**********StatsUtillity*************
								StatsUtillity.SetOffenseLoseStats(defensedecisionUserplayerID, _action);
							}
							else
							{
								DebugWindowMatchLogic.Log("<color=red>リバウンド判定へ</color>");
								m_SetPlayState = SetPlayType.Rebound;
								matchData.SetRebound(_action, defensedecisionUserplayerID, offensedecisionUserplayerID
										,m_SetPlayData.shoot_type_id);
								//**********StatsUtillity*************
								StatsUtillity.SetOffenseShotLoseStats(offensedecisionUserplayerID, defensedecisionUserplayerID, m_SetPlayData.point, _action);
							}

							GamePlayerUtillity.ChangePlayerTiredness(offense, TirednessType.Lose);
							GamePlayerUtillity.ChangePlayerTiredness(defense, TirednessType.Action);
							// Any loss ends the loop, leaving matchupnum at the losing matchup for
							// the SuccessRate average.
							break;
						}
					}
					
					// Follow-up steps use the players of the last matchup played, still held in
					// the loop variables.
					switch(m_SetPlayState)
					{
						case SetPlayType.Revenge:

						
							DebugWindowMatchLogic.Log ("---------- カウンター判定 ----------");
							// The counter succeeds only if RevengeDecision returns true; on
							// failure matchData keeps what SetDefenseWin recorded in the loop.
							if(GameDecisionUtillity.RevengeDecision())
							{
								matchData.SetDefenseCounter(_action, (ParamType)m_OffenseParamId);
								//**********StatsUtillity***********
								StatsUtillity.SetCounterStats(defensedecisionUserplayerID, offensedecisionUserplayerID, _action);
								//*********TirednessType************
								GamePlayerUtillity.ChangePlayerTiredness(defense, TirednessType.Action);
								DebugWindowMatchLogic.Log("<color=lime>カウンター成功!!</color>");
							}
							else
							{
								DebugWindowMatchLogic.Log("<color=red>カウンター失敗</color>");
							}

							break;
							
						case SetPlayType.Rebound:
							DebugWindowMatchLogic.Log("---------- リバウンド判定 ----------");
							
							DebugWindowMatchLogic.Log("---------- パラメーター比較 ----------");

							// Rebound players and parameter types are looked up as matchup 4 of
							// the set play, and the same number is used for the rebound skill
							// draws.
							int REBOUND_CAL_PARAM = 4;
							Network.UserPlayerData offenserebound, defenserebound;
							//rebounduserID
							int offensedecisionReboundUserplayerID=
									GamePlayerUtillity.GetDecisionPlayerId(_offenseTeam,m_SetPlayData.set_play_id,REBOUND_CAL_PARAM, ActionType.Offense);
									int defensedecisionReboundUserplayerID=
									GamePlayerUtillity.GetDecisionPlayerId(_defenseTeam,m_SetPlayData.set_play_id,REBOUND_CAL_PARAM, ActionType.Defense);
							
							
							
							if(_action== ActionType.Offense)
							{
								offenserebound = GamePlayerUtillity.GetTeamUserPlayerData(offensedecisionReboundUserplayerID, OwnerType.User);
								defenserebound = GamePlayerUtillity.GetTeamUserPlayerData(defensedecisionReboundUserplayerID, OwnerType.Opponent);
							}
							else
							{
								offenserebound = GamePlayerUtillity.GetTeamUserPlayerData(offensedecisionReboundUserplayerID, OwnerType.Opponent);
								defenserebound = GamePlayerUtillity.GetTeamUserPlayerData(defensedecisionReboundUserplayerID, OwnerType.User);
							}
							
							
							int offenseReboundparmsum = 0;
							int defenseReboundparmsum = 0;
							
							
							
							
							// If no rebound happens, matchData keeps the state written by
							// SetRebound in the loop.
							if(GameDecisionUtillity.IsReboundHappen())
							{
								//數値が大きいほう！
								//オフェンスのスキル抽選
								
								Skill reboundSkill = new Skill(_offenseTeam.tactics_id, m_SetPlayData.set_play_id);
								
								OwnerType skillow;
								if(_action == ActionType.Defense)
								{
									skillow = OwnerType.Opponent;
								}
								else
								{
									skillow = OwnerType.User;
								}
								List<int> reboundofsk = reboundSkill.Decision(
									reboundSkill.GetDecisionData(skillow, offenserebound, REBOUND_CAL_PARAM, true)
								);
								
								bool gomi = skillow == OwnerType.User;
								reboundSkill.SetSkillInvocationData(REBOUND_CAL_PARAM,offenserebound,reboundofsk
								                             ,_action,ref offenseSkillInvocation,ref defenseSkillInvocation, gomi);
								
								//ディフェンスのスキル抽選
								OwnerType deff;
								if(_action == ActionType.Defense)
								{
									deff = OwnerType.User;
								}
								else
								{
									deff = OwnerType.Opponent;
								}
								List<int> reboundofdf = reboundSkill.Decision(
									reboundSkill.GetDecisionData(deff, defenserebound, REBOUND_CAL_PARAM, false)
								);
								gomi = deff == OwnerType.User;
								reboundSkill.SetSkillInvocationData(REBOUND_CAL_PARAM,defenserebound,reboundofdf
								                             ,_action,ref offenseSkillInvocation,ref defenseSkillInvocation,
								                                 gomi);
								
								// Rebound skill bonuses go into the same team bonus objects used
								// in the matchups, so the values below include bonuses gathered
								// earlier in this play.
								reboundSkill.SetSkillBonusValue(m_UserTeamSkillBonus, m_OpponentTeamSkillBonus,
								                             reboundofsk, reboundofdf, _action);


								if (_action == ActionType.Offense){
									// Rebound offense also gets tacticsBonus and the defense none,
									// mirroring the matchup comparison.
									offenseReboundparmsum = GetDecisionParam(offensedecisionReboundUserplayerID,REBOUND_CAL_PARAM, OwnerType.User, m_UserTeamSkillBonus, tacticsBonus, ActionType.Offense);
									defenseReboundparmsum = GetDecisionParam(defensedecisionReboundUserplayerID,REBOUND_CAL_PARAM, OwnerType.Opponent, m_OpponentTeamSkillBonus, null, ActionType.Defense);
								}else{
									offenseReboundparmsum = GetDecisionParam(offensedecisionReboundUserplayerID,REBOUND_CAL_PARAM, OwnerType.Opponent, m_OpponentTeamSkillBonus, tacticsBonus, ActionType.Offense);
									defenseReboundparmsum = GetDecisionParam(defensedecisionReboundUserplayerID,REBOUND_CAL_PARAM, OwnerType.User, m_UserTeamSkillBonus, null, ActionType.Defense);
								}
								
								
								// ReboundDecision writes the scorer and loser ids straight into
								// matchData through the ref arguments.
								switch(GameDecisionUtillity.ReboundDecision(offensedecisionReboundUserplayerID,defensedecisionReboundUserplayerID, offenseReboundparmsum, defenseReboundparmsum, m_SetPlayData.set_play_id,_action,ref matchData.pointPlayerId,ref matchData.defeatPlayerId))
								{
									// Only these two rebound results update matchData; any other
									// result leaves it as SetRebound left it.
									case ReboundResultType.OffenseRebound:
										matchData.SetOffenseRebound(_action);
										DebugWindowMatchLogic.Log("オフェンスリバウンド");
										break;
									case ReboundResultType.DefenseRebound:
										matchData.SetDefenseRebound(_action);
										DebugWindowMatchLogic.Log("ディフェンスリバウンド");
										break;
							
								}
								
								
							}
							else
							{
								DebugWindowMatchLogic.Log("リバウンドなし");	
							}
							
							break;
							
						// Attempts equal the set play's point value; point 3 with hits on the
						// first and third shots gives FreeThrowIds success, fail, success and a
						// Point of 2.
						case SetPlayType.FreeThrow:
							DebugWindowMatchLogic.Log ("---------- フリースロー判定 ----------");
							int freethrowpoint=0;
							//**********StatsUtillity************
							StatsUtillity.SetFreeThrowStats(offensedecisionUserplayerID, _action, m_SetPlayData.point);
									
									
							// Free-throw success is checked against the attacking side's owner.
							OwnerType owft = OwnerType.User;
							if(_action == ActionType.Defense)
							{
								owft = OwnerType.Opponent;
							}
							matchData.Score = StateTypes.ScoreType.FreeThrow;
							matchData.pointPlayerId=offensedecisionUserplayerID;
							matchData.defeatPlayerId=defensedecisionUserplayerID;
							// A fresh list per free-throw play; one cut-scene id is appended per
							// attempt, in order.
							matchData.FreeThrowIds=new List<int>();

							
							for(int fttimes=0; fttimes < m_SetPlayData.point; fttimes++){
								
								if(GameDecisionUtillity.FreeThrowDecision(offensedecisionUserplayerID,owft))
								{
									DebugWindowMatchLogic.Log("フリースロー成功");
									// SceneID and SubSceneID are overwritten on each attempt, so
									// they end as those of the final shot.
									matchData.SceneID=CutSceneDefine.SCENE_ID_FREETHROW_SUCCESS;
									matchData.SubSceneID=1;
									freethrowpoint++;
									matchData.FreeThrowIds.Add(CutSceneDefine.SCENE_ID_FREETHROW_SUCCESS);
									//**********StatsUtillity*************
									StatsUtillity.SetFreeThrowSuccessStats(offensedecisionUserplayerID, _action);
								}
								else
								{
									DebugWindowMatchLogic.Log("フリースロー失敗");	
									// Only a miss on the final attempt gets the defense-rebound
									// scene; earlier misses get the plain fail scene.
									if(fttimes+1==m_SetPlayData.point)
									{
										matchData.FreeThrowIds.Add(CutSceneDefine.SCENE_ID_FREETHROW_FAIL_DFFENCE_REBOUND);
									}else{
										matchData.FreeThrowIds.Add(CutSceneDefine.SCENE_ID_FREETHROW_FAIL);
									}



									matchData.SceneID=CutSceneDefine.SCENE_ID_FREETHROW_FAIL;
									matchData.SubSceneID=1;
								}
								
							}
							// The success count is cast directly to PointType, so a count of n
							// becomes the enum value numbered n.
							matchData.Point=(StateTypes.PointType)freethrowpoint;
							break;
					}

			// Scores are updated before being copied into matchData below, so UserPoint and
			// RaivalPoint include this play.
			GameDecision.ScoreUpdate(matchData.Point,matchData.Result);
			
			// Tactics records the team tactics when the set play matched them; a selfish play then
			// overrides it with -1 even when they matched.
			if(m_SetPlayData.tactics_id == _offenseTeam.tactics_id)
			{
				matchData.Tactics = _offenseTeam.tactics_id;
			}
			if(isSelfish){
				matchData.Tactics=-1;
			}
			            
			// New lists are built because the local lists are cleared below; matchData keeps its
			// own copies.
			matchData.UserPlayerSkills = new List<SkillInvocation>(offenseSkillInvocation);
			matchData.OpponentPlayerSkills = new List<SkillInvocation>(defenseSkillInvocation);

			matchData.UserPoint = GameDecision.m_UserScore;
			matchData.RaivalPoint = GameDecision.m_OpponentScore;

			matchData.UserSkillBonus = m_UserTeamSkillBonus.Copy;
			matchData.OpponentSkillBonus = m_OpponentTeamSkillBonus.Copy;
			matchData.TacticsBonus = tacticsBonus;

			// matchupnum counts only the matchups actually played, not the set play's full matchup
			// count.
			matchData.SuccessRate = (float)successRate/(float)matchupnum;

			GameDecision.m_MatchData.Add (matchData);
			
			offenseSkillInvocation.Clear();
			defenseSkillInvocation.Clear();

			// Resets the shared offense parameter id set by GetDecisionParam, so the next decision
			// starts from 0.
			GameDecisionUtillity.m_OffenseParamId = 0;
		}

        /*
         * 属性獲得
         */
        public int GetDecisionParam(int _offDefId, int _matchupNum, OwnerType _owner, BonusParameter _bonus, BonusParameter _tactics=null, ActionType _action = ActionType.Offense)
        {
            // Computes one player's effective value for a matchup: reads the parameter type the
            // set play gives that matchup and side, gets the player's base value at the matchup
            // position, applies the team skill bonus, then the tactics bonus if one is given.
            // Offense calls also record the parameter type in m_OffenseParamId and in
            // GameDecisionUtillity's shared field.
            UserPlayerData uPlayerData = GamePlayerUtillity.GetTeamUserPlayerData(_offDefId, _owner);

            //マッチアップ番号に対して必要な特性
            int paramTypeId = SetPlays.GetMatchUpParamId(m_SetPlayData.set_play_id, _matchupNum,_action);
            	if(_action == ActionType.Offense)
            	{
            		GameDecisionUtillity.m_OffenseParamId = paramTypeId;
            	}
            
            DebugWindowMatchLogic.Log((ParamType)paramTypeId);
			if(_action == ActionType.Offense)
			{
				m_OffenseParamId = paramTypeId;
			}

			//ユーザーのパラメーター取得-------------
			int userParam = PlayerDataUtility.GetOneParam(uPlayerData, (ParamType)paramTypeId, (PositionId)GamePlayerUtillity.GetPositionId(
				m_SetPlayData.set_play_id, _matchupNum, _action),
			                                          _owner, true);





            //---------------------------------
            //ボーナス値
            int bonusParam = _bonus.GetBonusOneParam((ParamType)paramTypeId);
            DebugWindowMatchLogic.Log("スキルボーナス" + bonusParam + "%UP");
            DebugWindowMatchLogic.Log("スキルボーナス[" + (ParamType)paramTypeId + "]" + bonusParam + "%UP");


            // Only the skill bonus gain is added to the team's total power-up value; a base of 50
            // raised to 55 adds 5, and the tactics bonus applied afterwards is not counted.
            int update = PlayerDataUtility.AddingParam(userParam, bonusParam);
			if(_owner == OwnerType.User)
			{
				GameDecision.m_UserTotalPowUpValue += (update - userParam);
			}else{
				GameDecision.m_OpponentTotalPowUpValue += (update - userParam);
			}
            DebugWindowMatchLogic.Log("スキルボーナス反映後 = " + update);

            // The tactics bonus is applied to the already boosted value, not to the base.
            if (_tactics != null)
            {
                int bonusParam2 = _tactics.GetBonusOneParam((ParamType)paramTypeId);
                DebugWindowMatchLogic.Log("戦術発動ボーナス[" + (ParamType)paramTypeId + "]" + bonusParam2 + "%UP");
                update = PlayerDataUtility.AddingParam(update, bonusParam2);
                DebugWindowMatchLogic.Log("戦術発動反映後 = " + update);
            }

            return update;
        }

        /// <summary>
        /// Resets both team skill bonuses, which Decision never clears itself.
        /// </summary>
        public void ClearSkillBonus()
        {
            m_UserTeamSkillBonus.DataClear();
            m_OpponentTeamSkillBonus.DataClear();
        }


        /// <summary>
        /// Draws the set play: counts offense players fitting the tactics, boosts that tactics'
        /// weight, draws a tactics set id by weight, then picks uniformly among that set's set
        /// plays. Reads m_OffenseTeam, so Decision must assign it first. The drawn set id needs at
        /// least one set play, because the chosen index is read directly.
        /// </summary>
        public int GetSetPlayId(int _tacticsID, ActionType _action)
        {
            int tacticsSetID = 0;
            // Owner used to look up the offense team's players: the user on Offense, the opponent
            // on Defense.
            OwnerType owner = OwnerType.User;
            List<SetPlayData> setplayList = new List<SetPlayData>();

            DebugWindowMatchLogic.Log("<color=lime>チーム戦術ID = </color>" + _tacticsID);

            if (_action == ActionType.Defense)
            {
                owner = OwnerType.Opponent;
            }

            //戦術に同じ得意戦術を持っている選手人数計算
            int cnt = 0;
            // Each of the five on-court ids is checked, so cnt ends between 0 and 5.
            PlayerTypeCount(_tacticsID, m_OffenseTeam.user_player_id1, owner, ref cnt);
            PlayerTypeCount(_tacticsID, m_OffenseTeam.user_player_id2, owner, ref cnt);
            PlayerTypeCount(_tacticsID, m_OffenseTeam.user_player_id3, owner, ref cnt);
            PlayerTypeCount(_tacticsID, m_OffenseTeam.user_player_id4, owner, ref cnt);
            PlayerTypeCount(_tacticsID, m_OffenseTeam.user_player_id5, owner, ref cnt);

            DebugWindowMatchLogic.Log("<color=lime>チーム戦術と同じ得意戦術を持つプレイヤー数 = </color>" + cnt);


            //該当する戦術のWeight値取得
            TacticsWeightData tacticsWeightData = TacticsWeights.Get(_tacticsID);


            //weightlist
            int[] weightListInt=new int[]{tacticsWeightData.tactics_id1_weight,
							tacticsWeightData.tactics_id2_weight,
							tacticsWeightData.tactics_id3_weight,
							tacticsWeightData.tactics_id4_weight,
							tacticsWeightData.tactics_id5_weight};


            //戦術Weight値補正
            CorrectionWeightValue(ref weightListInt,_tacticsID, cnt);



            //戦術セットID抽選
            int DecisionSetId=GetTacticsSetID(weightListInt);

            DebugWindowMatchLogic.Log("<color=lime>戦術セットID = </color>" + DecisionSetId);

            //戦術セットIDのセットプレイ一覧
            setplayList = SetPlays.GetSetPlayList(DecisionSetId);

            //セットプレイID抽選
            int randomnum = Random.Range(0, setplayList.Count);

            // Integer Random.Range excludes its upper bound, so randomnum is an index from 0 to
            // Count-1 for a non-empty list.
            DebugWindowMatchLogic.Log("<color=lime>セットプレイID = </color>" + setplayList[randomnum].set_play_id);

            return setplayList[randomnum].set_play_id;
        }


        /// <summary>
        /// Increments _cnt when the player's type id equals the tactics id or is 6; a type of 6
        /// counts for any tactics.
        /// </summary>
        private void PlayerTypeCount(int _tacticsId, int _userPlayerId, OwnerType _owner, ref int _cnt)
        {
            int playerTacticsType = GetPlayerTypeId(_userPlayerId, _owner);
            if(playerTacticsType == 6)
            {
                _cnt++;
            }
            else if (_tacticsId == playerTacticsType){
                _cnt++;
            }
        }

        //selectionplayerstatus
        private int GetPlayerTypeId(int _userPlayerId, OwnerType _owner)
        {
            //userdata
            UserPlayerData userPlayerData = GamePlayerUtillity.GetTeamUserPlayerData(_userPlayerId, _owner);

            // The type comes from the player master data, found through the team player's
            // player_id.
            return Players.Get(userPlayerData.player_id).player_type_id;
        }


        //corrections
        private void CorrectionWeightValue(ref int[]  _weight, int _tacticsId, int _cnt)
        {
            // Adds TACTICS_ADD_POINT per counted player to the weight whose 1-based index equals
            // the tactics id; tactics 2 with cnt 3 raises _weight[1] by 15. A tactics id outside 1
            // to the array length boosts nothing.
            DebugWindowMatchLogic.Log("戦術Weight値補正");
            for (int i = 0; i < _weight.Length; i++)
            {
                if (i + 1 == _tacticsId)
                {
                    _weight[i] += TACTICS_ADD_POINT * _cnt;
                }
                DebugWindowMatchLogic.Log ("_weight["+i+"] = "+_weight[i]);
            }
        }

        /*
         * selectweightvalues
         */
        private int GetTacticsSetID(int[] _weight)
        {
            // Weighted draw returning a 1-based index: with weights 10, 20, 0, 0, 5 the total is
            // 35, and a draw of 25 passes the running sum 10, then stops at 30, giving 2.
            // Zero-weight entries are never chosen.
            int allweight = 0;
            int weightvalue = 0;
            int tacticssetid = 0;

            for (int i = 0; i < _weight.Length; i++)
            {
                allweight += _weight[i];
            }
            // With all weights zero no draw is possible, so set id 1 is returned.
            if (allweight == 0)
            {

                tacticssetid = 1;
                return tacticssetid;
            }

            // Integer Random.Range excludes allweight, so with non-negative weights the running
            // sum passes decisionvalue by the last entry at the latest.
            int decisionvalue = Random.Range(0, allweight);

            DebugWindowMatchLogic.Log("判定値 = " + decisionvalue);

            for (int i = 0; i < _weight.Length; i ++ )
            {
                weightvalue += _weight[i];
                if (decisionvalue < weightvalue)
                {
                    tacticssetid = i+1;
                    break;
                }
            }   

            return tacticssetid;
        }
    }

    /// <summary>
    /// Records the skills one player triggered in a play; lists of these are passed by ref to
    /// Skill.SetSkillInvocationData during Decision and then copied into MatchData.
    /// </summary>
    public class SkillInvocation
    {
        //発動ターン
        public int invocationTurn;
        //攻撃プレイヤー
        public int userPlayerID;
        //スキルリスト
        public List<int> skills;

        /// <summary>
        /// Returns false if _id is already in skills and true otherwise, so true means the skill is
        /// not yet recorded; an empty list gives true.
        /// </summary>
        public bool CheckInvocation(int _id)
        {
            foreach (int skill in skills)
            {
                if (skill == _id)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the player id, then each skill id in list order, to the match debug log.
        /// </summary>
        public void Log()
        {
            DebugWindowMatchLogic.Log("userPlayerID = " + userPlayerID);
            foreach (int skill in skills)
            {
                DebugWindowMatchLogic.Log("スキルID = " + skill);
            }
        }
    }
}
