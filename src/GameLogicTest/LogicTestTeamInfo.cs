/*
 * Draws one team's name, tactics id and ten player slots, for the user's team or an opponent. The
 * two InitTeamData overloads run the same steps on UserTeamData and OpponentTeamData. They take
 * the name from the save data's current team when one exists, else a fixed default, then show
 * tactics_id. Last they feed five starter ids and five bench ids into slots 0 to 9. The two slot
 * helpers differ only in which player lookup resolves an id.
 */
using UnityEngine;
using Network;

namespace GameLogicTest
{
    public class LogicTestTeamInfo : MonoBehaviour
    {
        private enum OwnerType
        {
            User,   //!<使用者
            Opp,    //!<相手
        }

        [Header("----- LogicTestTeam -----")]
        public LogicTestTeam m_TeamState = null;
        
        [Header("----- チーム名 -----")]
        public UILabel m_TeamName = null;

        [Header("----- 戦術ID -----")]
        public UILabel m_TacticsNum = null;
        
        /// <summary>
        /// Needs at least ten entries: indexes 0 to 4 take the starters and 5 to 9 the bench
        /// players.
        /// </summary>
        [Header("----- 選手情報 -----")]
        public LogicTestPlayerInfo[] m_StartingMember = null;

        // Use this for initialization
        void Start()
        {
        }
	
        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// A null team returns before any label is touched, so the previously drawn team stays on
        /// screen.
        /// </summary>
        public void InitTeamData(UserTeamData _team = null)
        {
            if (_team == null)
            {
                return;
            }

            //チーム名の処理
            LogicTestTeamData teamData = null;
            // The name comes from the saved current user team rather than from _team, so while
            // save data is loaded the shown name follows the saved selection.
            if (LogicTestStateManager.m_SaveData != null)
            {
                teamData    = LogicTestStateManager.m_SaveData.GetNowUserTeam();
            }

            if (teamData != null)
            {
                m_TeamName.text = teamData.name;
            }
            else
            {
                m_TeamName.text = "デフォルトチーム";
            }

            //戦術Id
            m_TacticsNum.text   = _team.tactics_id.ToString();

            //選手一覧
            SetUserPlayerInfo(0, _team.user_player_id1);
            SetUserPlayerInfo(1, _team.user_player_id2);
            SetUserPlayerInfo(2, _team.user_player_id3);
            SetUserPlayerInfo(3, _team.user_player_id4);
            SetUserPlayerInfo(4, _team.user_player_id5);
            SetUserPlayerInfo(5, _team.user_player_id_bench1);
            SetUserPlayerInfo(6, _team.user_player_id_bench2);
            SetUserPlayerInfo(7, _team.user_player_id_bench3);
            SetUserPlayerInfo(8, _team.user_player_id_bench4);
            SetUserPlayerInfo(9, _team.user_player_id_bench5);
        }

        /// <summary>
        /// Mirrors the user overload, but takes the name from the save data's current opponent team
        /// and resolves players with the opponent lookup.
        /// </summary>
        public void InitTeamData(OpponentTeamData _team = null)
        {
            if (_team == null)
            {
                return;
            }

            //チーム名の処理
            LogicTestTeamData teamData = null;
            if (LogicTestStateManager.m_SaveData != null)
            {
                teamData    = LogicTestStateManager.m_SaveData.GetNowOppTeam();
            }

            if (teamData != null)
            {
                m_TeamName.text = teamData.name;
            }
            else
            {
                m_TeamName.text = "デフォルトチーム";
            }

            //戦術Id
            m_TacticsNum.text   = _team.tactics_id.ToString();

            //選手一覧
            SetOppPlayerInfo(0, _team.user_player_id1);
            SetOppPlayerInfo(1, _team.user_player_id2);
            SetOppPlayerInfo(2, _team.user_player_id3);
            SetOppPlayerInfo(3, _team.user_player_id4);
            SetOppPlayerInfo(4, _team.user_player_id5);
            SetOppPlayerInfo(5, _team.user_player_id_bench1);
            SetOppPlayerInfo(6, _team.user_player_id_bench2);
            SetOppPlayerInfo(7, _team.user_player_id_bench3);
            SetOppPlayerInfo(8, _team.user_player_id_bench4);
            SetOppPlayerInfo(9, _team.user_player_id_bench5);
        }

        /// <summary>
        /// When GetUserPlayerData returns null the method returns without touching the slot, so it
        /// keeps showing whatever player was drawn there before.
        /// </summary>
        private void SetUserPlayerInfo(int _num, int _id)
        {
            // An id of 0 means an empty slot, which is cleared.
            if (_id == 0)
            {
                m_StartingMember[_num].ClearPlayerInfo();
                return;
            }

            UserPlayerData userPlayerData = PlayerDataUtility.GetUserPlayerData(_id);
            if (userPlayerData == null)
            {
                return;
            }

            m_StartingMember[_num].InitPlayerInfo(userPlayerData);
        }

        /// <summary>
        /// Same flow as SetUserPlayerInfo, with ids resolved through GetOpponentPlayerData.
        /// Opponent players also come back as UserPlayerData, so one slot view draws both sides.
        /// </summary>
        private void SetOppPlayerInfo(int _num, int _id)
        {
            if (_id == 0)
            {
                m_StartingMember[_num].ClearPlayerInfo();
                return;
            }

            UserPlayerData userPlayerData = PlayerDataUtility.GetOpponentPlayerData(_id);
            if (userPlayerData == null)
            {
                return;
            }

            m_StartingMember[_num].InitPlayerInfo(userPlayerData);
        }
    }
}
