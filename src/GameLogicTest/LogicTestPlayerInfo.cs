/*
 * Fills the name, level and rarity labels of one roster slot from a user player and its master
 * player row, or blanks all three labels for an empty slot.
 */
using UnityEngine;

namespace GameLogicTest
{
    public class LogicTestPlayerInfo : MonoBehaviour
    {
        public UILabel m_PlayerName = null;
        public UILabel m_Lv = null;
        public UILabel m_Rarity = null;

        // Use this for initialization
        void Start()
        {
        }
        
        // Update is called once per frame
        void Update()
        {
        
        }

        /// <summary>
        /// Looks up the master row by the user player's player_id, and takes the name and the
        /// rarity (through rarity_id) from that row. The level comes from the user player itself,
        /// e.g. level 12 shows "Lv.12".
        /// </summary>
        public void InitPlayerInfo(Network.UserPlayerData _userPlayer)
        {
            DataBase.PlayerData playerData = DataBase.Players.Get(_userPlayer.player_id);
            m_PlayerName.text   = DataBase.PlayerNames.ChangeFromPlayerId(playerData.player_id);
            m_Lv.text           = "Lv." + _userPlayer.level.ToString();
            m_Rarity.text       = DataBase.Rarities.Get(playerData.rarity_id).rarity.ToString();
        }

        /// <summary>
        /// Shows the slot as empty.
        /// </summary>
        public void ClearPlayerInfo()
        {
            m_PlayerName.text   = string.Empty;
            m_Lv.text           = string.Empty;
            m_Rarity.text       = string.Empty;
        }
    }
}
