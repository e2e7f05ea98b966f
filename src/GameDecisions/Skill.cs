/*
 * Picks which of a player's skills fire during a set play and records them. GetDecisionData packs
 * the player's nonzero skill ids into a SkillDecisionData. Decision matches those ids against the
 * set play's skill table, skips any a per-player record refuses through CheckInvocation, and rolls
 * each remaining skill's weight. Fired skills are appended to that player's record in
 * GameDecision.m_UserInvocation or m_OpponentInvocation. InitSkillInvocation seeds such a list
 * with one empty record per roster slot, and Decision can only block or record skills for players
 * that have a record. SetSkillInvocationData and SetSkillBonusValue then pass fired skills on to
 * display lists and bonus parameters.
 */
using UnityEngine;
using System.Collections.Generic;

using Network;
using DataBase;

namespace GameDecisions
{
	/// <summary>
	/// Skill class.
	/// </summary>
	public class Skill
	{
		/// <summary>
		/// The m tactics identifier.
		/// </summary>
		private int m_TacticsId;

		/// <summary>
		/// The m set play identifier.
		/// </summary>
		private int m_SetPlayId;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameDecisions.Skill"/> class.
		/// </summary>
		/// <param name="_tacticsId">_tactics identifier.</param>
		/// <param name="_setPlayId">_set play identifier.</param>
		public Skill(int _tacticsId, int _setPlayId)
		{
			m_TacticsId = _tacticsId;
			m_SetPlayId = _setPlayId;
		}


		/// <summary>
		/// 使用スキルを決める
		/// リストがあるので誰がどのスキルを使用するかも判定に渡してあげる
		/// </summary>
		/// <param name="_data">SkillDecisionData _data.</param>
		public List<int> Decision(SkillDecisionData _data)
		{
			List<int> usedSkill = new List<int>();

			DebugWindowMatchLogic.Log("スキル判定開始");

			// スキルテーブルIDを取得
			int tableId = SetPlays.GetSkilTableId(m_SetPlayId, _data.matchUpNum, _data.isAction);

			// 当てはまるスキルテーブルのリストを取得
			List<int> skillSetList = SkillSets.GetSkillSet(tableId);

			// 発動判定
			bool isInvocation = false;

			// 戦術発動チェック
			int skillAddValue = 0;
			// The tactics bonus is added only when the chosen tactics id equals the set play's
			// tactics_id. m_TacticsId is zeroed at the end of Decision, so a later call on the
			// same instance matches only a set play whose tactics_id is 0.
			if (m_TacticsId == SetPlays.Get(m_SetPlayId).tactics_id) {
				DebugWindowMatchLogic.Log("戦術発動によるウェイト値補正");
				skillAddValue = ManagerBase<GameConstants, GameConstantData>.Get("TACTICS_SKILL_ADD_LOTTERY").intValue;
			}

			// プレイヤースキルごとに判定
			foreach( var skill in _data.playerSkills )
			{
				// Only skills present in both lists are rolled. For example, player skills [12,
				// 40] against a table of [40, 7] roll only skill 40.
				foreach( var set in skillSetList)
				{
					if( skill == set )
					{
						DebugWindowMatchLogic.Log(string.Concat("スキルID : ", skill, " ", Skills.Get(skill).name));
						// スキル発動判定
						isInvocation = true;

						// 発動済みスキルに重複がないかチェック 
						if(_data.owner == StateTypes.OwnerType.User) // オーナーの設定を受け取りそのクラスの発動情報を取得
						{
							// The break leaves only this loop over records; the weight is still
							// read below, but no roll happens while isInvocation is false.
							foreach(var invocaitonData in GameDecision.m_UserInvocation )
							{
								if(invocaitonData.userPlayerID == _data.userPlayerId)
								{
									// 既に使用しているか確認
									if(invocaitonData.CheckInvocation(skill) == false)
									{
										isInvocation = false;
										DebugWindowMatchLogic.Log("発動済みだからダメ！！");
										break;
									}
								}
							}
						}
						else // 対戦相手
						{
							foreach(var invocaitonData in GameDecision.m_OpponentInvocation )
							{
								if(invocaitonData.userPlayerID == _data.userPlayerId)
								{
									// 既に使用しているか確認
									if(invocaitonData.CheckInvocation(skill) == false)
									{
										isInvocation = false;
										DebugWindowMatchLogic.Log("発動済みだからダメ！！");
										break;
									}
								}
							}
						}

						// ウェイト値を取得
						int weight = Skills.Get(skill).weight;
						// For example, a weight of 30 with a tactics bonus of 10 passes 40 to
						// WeightProbability.
						DebugWindowMatchLogic.Log(string.Concat("ウェイト値: ", weight, "戦術発動補正: ",skillAddValue, " = ", weight + skillAddValue));
						if(isInvocation == true)
						{
							// Each matching skill is rolled independently, so one call can fire
							// several skills or none.
							if(GameDecisionUtillity.WeightProbability(weight + skillAddValue))
							{
								DebugWindowMatchLogic.Log("スキル発動!!");

								// Appends the skill to the same player record that CheckInvocation
								// is queried on above, then counts the use in the stats for that
								// side.
								if(_data.owner == StateTypes.OwnerType.User) {
									foreach(var i in GameDecision.m_UserInvocation)
									{
										if(i.userPlayerID == _data.userPlayerId) {
											i.skills.Add(skill);
										}
									}
									StatsUtillity.SetSkillCnt(_data.userPlayerId, StateTypes.OwnerType.User);
								} else {
									foreach(var i in GameDecision.m_OpponentInvocation)
									{
										if(i.userPlayerID == _data.userPlayerId) {
											if(i.userPlayerID == _data.userPlayerId)
											{
												i.skills.Add(skill);
											}
										}
									}
									StatsUtillity.SetSkillCnt(_data.userPlayerId, StateTypes.OwnerType.Opponent);
								}
								usedSkill.Add(skill);
							}
							else
							{
								DebugWindowMatchLogic.Log("スキル発動せず");
							}
						}
					}
				}
			}
			m_TacticsId = 0;

			return usedSkill;
		}

		/// <summary>
		/// Gets the player skill list.
		/// </summary>
		/// <returns>The player skill list.</returns>
		/// <param name="_userPlayerData">_user player data.</param>
		public List<int> GetPlayerSkillList(UserPlayerData _userPlayerData)
		{
			// A zero id marks an empty slot and is left out, while order is kept. For example,
			// slots 5, 0, 9 give [5, 9].
			List<int> skills = new List<int>();
			if( _userPlayerData.skill_id1 != 0 )
			{
				skills.Add(_userPlayerData.skill_id1);
			}
			if( _userPlayerData.skill_id2 != 0 )
			{
				skills.Add(_userPlayerData.skill_id2);
			}
			if( _userPlayerData.skill_id3 != 0 )
			{
				skills.Add(_userPlayerData.skill_id3);
			}
			return skills;
		}


		/// <summary>
		/// Gets the decision data.
		/// </summary>
		/// <returns>The decision data.</returns>
		/// <param name="_owner">_owner.</param>
		/// <param name="_player">_player.</param>
		/// <param name="_matchUpNum">_match up number.</param>
		/// <param name="_action">If set to <c>true</c> _action.</param>
		public SkillDecisionData GetDecisionData(StateTypes.OwnerType _owner, UserPlayerData _player, int _matchUpNum, bool _action = true)
		{
			return new SkillDecisionData()
			{
				owner = _owner,
				userPlayerId = _player.user_player_id,
				matchUpNum = _matchUpNum,
				playerSkills = GetPlayerSkillList( _player ),
				isAction = _action,
			};
		}


		/// <summary>
		/// スキル発動データの作成、保存
		/// </summary>
		/// <param name="_matchUpNum">Match up number.</param>
		/// <param name="_player">Player.</param>
		/// <param name="_skillIds">Skill identifiers.</param>
		/// <param name="_action">Action.</param>
		/// <param name="_userInvocation">User invocation.</param>
		/// <param name="_oppInvocation">Opp invocation.</param>
		public void SetSkillInvocationData(
			int _matchUpNum,
			UserPlayerData _player,
			List<int> _skillIds,
			StateTypes.ActionType _action,
			ref List<SkillInvocation> _userInvocation,
			ref List<SkillInvocation> _oppInvocation,
			bool isOwnSkill
		)
		{
			// An empty skill list produces no record; the Count guard also keeps the skills[0]
			// lookup in the log line in range.
			if( _skillIds.Count > 0 )
			{
				SkillInvocation skillData = new SkillInvocation();
				skillData.invocationTurn = _matchUpNum;
				skillData.userPlayerID = _player.user_player_id;
				skillData.skills = _skillIds;

				Debug.LogWarning("isOwn = "+ isOwnSkill +" SkillName : "+ DataBase.TextDataManagerBase<DataBase.SkillNames>.Change(skillData.skills[0]));

				// 表示用スキルリストに追加
				if(isOwnSkill == true)
				{
					_userInvocation.Add(skillData);
				}
				else
				{
					_oppInvocation.Add(skillData);
				}
			}
		}
		
		/// <summary>
		/// スキルボーナスをセット
		/// </summary>
		/// <param name="_userBonus">User bonus.</param>
		/// <param name="_oppBonus">Opp bonus.</param>
		/// <param name="_offenseSkillIds">Offense skill identifiers.</param>
		/// <param name="_defenseSkillIds">Defense skill identifiers.</param>
		/// <param name="_action">Action.</param>
		public void SetSkillBonusValue(
			BonusParameter _userBonus,
			BonusParameter _oppBonus,
			List<int> _offenseSkillIds,
			List<int> _defenseSkillIds,
			StateTypes.ActionType _action
		)
		{
			// On offense the offense skills feed the user's bonus and the defense skills feed the
			// opponent's; on defense the roles swap, so the offense skill ids go to the opponent's
			// bonus.
			if( _action == StateTypes.ActionType.Offense)
			{
				foreach( var skillId in _offenseSkillIds )
				{
					
					_userBonus.SetBonusParams(Skills.Get(skillId));
				}
				foreach( var skillId in _defenseSkillIds )
				{
					_oppBonus.SetBonusParams(Skills.Get(skillId));
				}
			}
			else
			{
				foreach( var skillId in _offenseSkillIds )
				{
					_oppBonus.SetBonusParams(Skills.Get(skillId));
				}
				foreach( var skillId in _defenseSkillIds )
				{
					_userBonus.SetBonusParams(Skills.Get(skillId));
				}
			}

		}

		/// <summary>
		/// Inits the skill invocation.
		/// </summary>
		public static void InitSkillInvocation( List<SkillInvocation> _list , UserTeamData _team )
		{
			// Five starter slots followed by five bench slots, each adding one empty invocation
			// record.
			SetSkillInvocation(_list, _team.user_player_id1);
			SetSkillInvocation(_list, _team.user_player_id2);
			SetSkillInvocation(_list, _team.user_player_id3);
			SetSkillInvocation(_list, _team.user_player_id4);
			SetSkillInvocation(_list, _team.user_player_id5);
			
			SetSkillInvocation(_list, _team.user_player_id_bench1);
			SetSkillInvocation(_list, _team.user_player_id_bench2);
			SetSkillInvocation(_list, _team.user_player_id_bench3);
			SetSkillInvocation(_list, _team.user_player_id_bench4);
			SetSkillInvocation(_list, _team.user_player_id_bench5);
		}
		private static void SetSkillInvocation( List<SkillInvocation> _list , int _id )
		{
			// An id of 0 means an empty roster slot and gets no record.
			if( _id == 0 )
			{
				return;
			}
			SkillInvocation data = new SkillInvocation();
			data.userPlayerID = _id;
			data.skills = new List<int>();
			_list.Add(data);
		}
	}
}
