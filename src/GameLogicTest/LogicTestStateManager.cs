/*
 * Shared static state for logic-test match simulations: per-side toggles for tiredness,
 * substitutions and skills, a shared foul toggle, the loaded save data and team selection, and
 * counters for one run. Match code reports play outcomes through the tiredness methods. These
 * methods adjust the win and lose counters and call GamePlayerUtillity.ChangePlayerTiredness only
 * for a side whose tiredness toggle is on. ActionType.Offense means the user is attacking, and any
 * other value means the opponent is. ClearData zeroes the counters, and
 * LogicTestTeamStatsData.SetAverage adds them into its totals.
 */
using UnityEngine;
using GameDecisions;
using GameDecisions.StateTypes;
using DataBase;

namespace GameLogicTest
{
	public class LogicTestStateManager
	{
        /// <summary>
        /// ロジックテスト中かのフラグ
        /// </summary>
        public static bool  m_isLogicTest = false;

        /// <summary>
        /// 試合シミュレーション回数
        /// </summary>
        public static int  m_MatchNum = 1;

        /// <summary>
        /// チーム疲労フラグ
        /// </summary>
        public static bool  m_isUserTiredness = true;

        /// <summary>
        /// Opponent counterpart of m_isUserTiredness, checked separately so each side can be tested
        /// with or without fatigue.
        /// </summary>
        public static bool  m_isOppTiredness = true;

        /// <summary>
        /// 選手交代するかのフラグ
        /// </summary>
        public static bool  m_isUserChangePlayer = true;
        /// <summary>
        /// Opponent counterpart of the substitution toggle.
        /// </summary>
        public static bool  m_isOppChangePlayer = true;

        /// <summary>
        /// スキル発動するかフラグ
        /// </summary>
        public static bool  m_isUserSkill = true;
        /// <summary>
        /// Opponent counterpart of the skill toggle.
        /// </summary>
        public static bool  m_isOppSkill = true;

        /// <summary>
        /// ファウルするかのフラグ
        /// </summary>
        public static bool  m_isFoul = true;


        /// <summary>
        /// 保存用データ
        /// </summary>
        public static LogicTestSaveTeamData m_SaveData = null;

        /// <summary>
        /// チーム設定セーブ用データ
        /// </summary>
        public static TeamSettingData m_TeamSetting = null;

        /// <summary>
        /// 記録用データ
        /// </summary>
        public static int m_UserTacticsNum;
        /// <summary>
        /// Counters for one run, read by LogicTestTeamStatsData.SetAverage and reset by ClearData.
        /// </summary>
        public static int m_UserSkillNum;

        /// <summary>
        /// Counts of play events won and lost, changed by the tiredness methods below.
        /// </summary>
        public static int m_UserPlayWinNum;
        public static int m_UserPlayLoseNum;

        public static int m_OppTacticsNum;
        public static int m_OppSkillNum;

        public static int m_OppPlayWinNum;
        public static int m_OppPlayLoseNum;

        public static bool m_isLogWindow = false;

        public static bool m_isPlayerChange = false;

        /// <summary>
        /// クリア
        /// </summary>
        public static void ClearData()
        {
            m_UserTacticsNum = 0;
            m_UserSkillNum = 0;

            m_UserPlayWinNum = 0;
            m_UserPlayLoseNum = 0;

            m_OppTacticsNum = 0;
            m_OppSkillNum = 0;

            m_OppPlayWinNum = 0;
            m_OppPlayLoseNum = 0;
        }

        /// <summary>
        /// Offense adds a user tactic, and every other ActionType adds an opponent tactic.
        /// </summary>
        public static void CountTacticsNum( ActionType _userAction )
        {
            if( _userAction == ActionType.Offense )
            {
                m_UserTacticsNum++;
            }
            else
            {
                m_OppTacticsNum++;
            }
        }

        /// <summary>
        /// Called when the attacking player wins the match-up. The attacker takes Action tiredness
        /// and the defender takes Lose tiredness. For example, with Offense the user attacker gets
        /// Action and the opponent defender gets Lose, each only if that side's toggle is on.
        /// </summary>
        public static void MatchUpWinTiredness( Network.UserPlayerData _offense, Network.UserPlayerData _defense, ActionType _action )
        {
            if( _action == ActionType.Offense )
            {
                m_UserPlayWinNum++;
                m_OppPlayLoseNum++;

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Action );
                
                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Lose );
            }
            else
            {
                m_OppPlayWinNum++;
                m_UserPlayLoseNum++;

                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Action );

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Lose );
            }
        }

        /// <summary>
        /// Called when the attacker loses the match-up, so the credit is reversed: the attacker
        /// takes Lose tiredness and the defender takes Action tiredness.
        /// </summary>
        public static void MatchUpLoseTiredness( Network.UserPlayerData _offense, Network.UserPlayerData _defense, ActionType _action )
        {
            if( _action == ActionType.Offense )
            {
                m_OppPlayWinNum++;
                m_UserPlayLoseNum++;

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Lose );

                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Action );
            }
            else
            {
                m_UserPlayWinNum++;
                m_OppPlayLoseNum++;

                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Lose );

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Action );
            }
        }

        /// <summary>
        /// Only the defender tires, and no counter changes. With Offense the defender belongs to
        /// the opponent, so m_isOppTiredness decides.
        /// </summary>
        public static void CounterTiredness( Network.UserPlayerData _defense, ActionType _action )
        {
            if( _action == ActionType.Offense )
            {
                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Action );
            }
            else
            {
                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Action );
            }
        }

        /// <summary>
        /// The attacker takes Action tiredness and the defender takes Lose tiredness, with each
        /// side's toggle chosen by which side is attacking.
        /// </summary>
        public static void OffenseReboundTiredness( Network.UserPlayerData _offense, Network.UserPlayerData _defense, ActionType _action )
        {
            if( _action == ActionType.Offense )
            {
                m_OppPlayWinNum++;
                m_UserPlayLoseNum++;

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Action );
                
                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Lose );
            }
            else
            {
                m_UserPlayLoseNum++;
                m_OppPlayWinNum++;

                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Action );

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Lose );
            }
        }

        /// <summary>
        /// The attacker takes Lose tiredness and the defender takes Action tiredness, the same
        /// tiredness pattern as MatchUpLoseTiredness.
        /// </summary>
        public static void DefenseReboundTiredness( Network.UserPlayerData _offense, Network.UserPlayerData _defense, ActionType _action )
        {
            if( _action == ActionType.Offense )
            {
                m_UserPlayLoseNum++;
                m_OppPlayWinNum++;

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Lose );

                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Action );
            }
            else
            {
                m_OppPlayWinNum++;
                m_UserPlayLoseNum++;

                if( m_isOppTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _offense, TirednessType.Lose );

                if( m_isUserTiredness )
                    GamePlayerUtillity.ChangePlayerTiredness( _defense, TirednessType.Action );
            }
        }

        /// <summary>
        /// Adds nine abilities, each as the player's base value plus the player type's growth rate
        /// times level. For example, inside_shoot 10 with type growth 2 at level 5 contributes 10 +
        /// 2*5 = 20. The player and type master records are found through the player's player_id
        /// and then its player_type_id.
        /// </summary>
        public static int GetTotalPow( Network.UserPlayerData _userPlayer )
        {
            int _rtn = 0;
            PlayerData _playerData = ManagerBase<Players, PlayerData>.Get( _userPlayer.player_id );
            PlayerTypeData _playerTypeData = ManagerBase<PlayerTypes, PlayerTypeData>.Get( _playerData.player_type_id );
            
            _rtn += _userPlayer.inside_shoot + _playerTypeData.inside_shoot * _userPlayer.level;
            _rtn += _userPlayer.outside_shoot + _playerTypeData.outside_shoot * _userPlayer.level;
            _rtn += _userPlayer.block + _playerTypeData.block * _userPlayer.level;
            
            _rtn += _userPlayer.pass + _playerTypeData.pass * _userPlayer.level;
            _rtn += _userPlayer.passcut + _playerTypeData.passcut * _userPlayer.level;
            _rtn += _userPlayer.dribble + _playerTypeData.dribble * _userPlayer.level;
            _rtn += _userPlayer.steal + _playerTypeData.steal * _userPlayer.level;
            
            _rtn += _userPlayer.rebound + _playerTypeData.rebound * _userPlayer.level;

            _rtn += _userPlayer.stamina + _playerTypeData.stamina * _userPlayer.level;

            return _rtn;
        }

        /// <summary>
        /// チームIDの設定データをコンバート
        /// </summary>
        public static void ConvertTeamIDSetting()
        {
            // m_TeamSetting must already be loaded, because it is written here before
            // TeamIdSettingSave's null guard runs. Both sides are reset to team 0 and the result
            // is saved.
            m_TeamSetting.userTeamId = 0;
            m_TeamSetting.oppTeamId = 0;

            LogicTestSaveManager.TeamIdSettingSave();
            Debug.Log( "チーム設定データコンバート保存完了" );
        }

        /// <summary>
        /// チームデータをコンバート
        /// </summary>
        public static void ConvertTeamData()
        {
            // Renumbers the teams to their list positions, 0 to n-1, and keeps team_no equal to id
            // so that the ids match the selection settings again. The list is then saved.
            // m_SaveData must be loaded first.
            int _idx = 0;
            foreach ( LogicTestTeamData _data in m_SaveData.m_Teams )
            {
                _data.id = _idx;
                _data.team.team_no = _data.id;

                _idx++;
            }

            LogicTestSaveManager.EasyTeamSave();
            Debug.Log( "チームデータコンバート保存完了" );
        }
	}
}
