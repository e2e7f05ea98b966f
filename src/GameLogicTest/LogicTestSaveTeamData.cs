/*
 * Data shapes for saved teams. LogicTestTeamData holds one team's id, name, lineup record and
 * player list, and LogicTestSaveTeamData is the list serialized to team.sav. Every lookup is a
 * linear scan that returns the first team with a matching id. GetNowUserTeam and GetNowOppTeam
 * match against LogicTestStateManager.m_TeamSetting, so the settings must be loaded before they
 * are called. ChangeTeamData copies a saved lineup onto a live game team record.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameLogicTest
{
	public class LogicTestTeamData
	{
        /// <summary>
        /// Set from the list position when a team is saved and renumbered by ConvertTeamData. The
        /// team-ID settings select teams by this value.
        /// </summary>
        public int id;
        public string name;
		public Network.UserTeamData	team;
		public List<Network.UserPlayerData>	players;

        /// <summary>
        /// Walks players in order and returns the first entry whose user_player_id matches, or null
        /// when none does.
        /// </summary>
        public Network.UserPlayerData GetUserPlayer ( int _userPlayerId )
        {
            foreach ( Network.UserPlayerData _p in players )
            {
                if( _p.user_player_id == _userPlayerId )
                {
                    return _p;
                }
            }
            return null;
        }

        /// <summary>
        /// Overwrites the target's tactics, team number, team id, five starter slots and five bench
        /// slots with this team's values.
        /// </summary>
        public void ChangeTeamData( ref Network.UserTeamData _team )
        {
            _team.tactics_id = this.team.tactics_id;
            _team.team_no = this.team.team_no;
            _team.user_team_id = this.team.user_team_id;

            _team.user_player_id1 = this.team.user_player_id1;
            _team.user_player_id2 = this.team.user_player_id2;
            _team.user_player_id3 = this.team.user_player_id3;
            _team.user_player_id4 = this.team.user_player_id4;
            _team.user_player_id5 = this.team.user_player_id5;

            _team.user_player_id_bench1 = this.team.user_player_id_bench1;
            _team.user_player_id_bench2 = this.team.user_player_id_bench2;
            _team.user_player_id_bench3 = this.team.user_player_id_bench3;
            _team.user_player_id_bench4 = this.team.user_player_id_bench4;
            _team.user_player_id_bench5 = this.team.user_player_id_bench5;
        }

        /// <summary>
        /// The opponent version copies tactics and the ten player slots only, leaving team_no and
        /// user_team_id as they were on the target.
        /// </summary>
        public void ChangeTeamData( ref Network.OpponentTeamData _team )
        {
			_team.tactics_id = this.team.tactics_id;

            _team.user_player_id1 = this.team.user_player_id1;
            _team.user_player_id2 = this.team.user_player_id2;
            _team.user_player_id3 = this.team.user_player_id3;
            _team.user_player_id4 = this.team.user_player_id4;
            _team.user_player_id5 = this.team.user_player_id5;

            _team.user_player_id_bench1 = this.team.user_player_id_bench1;
            _team.user_player_id_bench2 = this.team.user_player_id_bench2;
            _team.user_player_id_bench3 = this.team.user_player_id_bench3;
            _team.user_player_id_bench4 = this.team.user_player_id_bench4;
            _team.user_player_id_bench5 = this.team.user_player_id_bench5;
        }
	}

	public class LogicTestSaveTeamData
	{
        public List<LogicTestTeamData>  m_Teams;

        /// <summary>
        /// Returns null for a null or empty list or when no id matches. Otherwise it returns the
        /// team whose id equals m_TeamSetting.userTeamId.
        /// </summary>
        public LogicTestTeamData GetNowUserTeam()
        {
            if( m_Teams == null ) return null;
            if( m_Teams.Count <= 0 ) return null;

            foreach ( LogicTestTeamData _data in m_Teams )
            {
                if( _data.id ==  LogicTestStateManager.m_TeamSetting.userTeamId )
                {
                    return _data;
                }
            }

            return null;
        }
        /// <summary>
        /// Same scan as GetNowUserTeam, keyed by m_TeamSetting.oppTeamId.
        /// </summary>
        public LogicTestTeamData GetNowOppTeam()
        {
            if( m_Teams == null ) return null;
            if( m_Teams.Count <= 0 ) return null;

            foreach ( LogicTestTeamData _data in m_Teams )
            {
                if( _data.id ==  LogicTestStateManager.m_TeamSetting.oppTeamId )
                {
                    return _data;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the two methods above, this one has no guard, so m_Teams must be non-null before
        /// it is called.
        /// </summary>
        public LogicTestTeamData GetTeam( int _id )
        {
            foreach ( LogicTestTeamData _data in m_Teams )
            {
                if( _data.id == _id )
                {
                    return _data;
                }
            }

            return null;
        }
	}
}
