/*
 * Shows one player slot in a list, with its name, level and rarity, and on click reports the
 * slot's number and user player id to the callback given to InitPlayerInfo.
 */
using UnityEngine;
using Network;
using DataBase;

namespace GameLogicTest
{
	public class LogicTestPlayerItem : MonoBehaviour 
	{
		//================================================
		// プロパティ
		//================================================
		public int m_Id;
		public int m_UserPlayerId;
		public UILabel m_PlayerName;
		public UILabel m_Level;
		public UILabel m_Rarity;
		public delegate void ButtonCallBack (int _id, int _userPlayerId);
		public ButtonCallBack callBack;

		// Use this for initialization
		void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}

		public void InitPlayerInfo(int _num,ButtonCallBack _callback,UserPlayerData _userPlayer = null)
		{
			if(_userPlayer != null)
			{
				var playerData = ManagerBase<Players, PlayerData>.Get(_userPlayer.player_id);

				// The slot number is 1-based, so _num 0 becomes m_Id 1.
				m_Id = _num + 1;
				m_UserPlayerId = _userPlayer.user_player_id;
				m_PlayerName.text = PlayerNames.ChangeFromPlayerId(_userPlayer.player_id);
				m_Level.text = "Lv." + _userPlayer.level.ToString();
				// Rarity is looked up from the master PlayerData for this player_id.
				m_Rarity.text = ManagerBase<Rarities, RarityData>.Get(playerData.rarity_id).rarity.ToString();
				callBack = _callback;
			}
			else
			{
				m_Id = _num + 1;
				// With no player, the slot shows "未設定" and an id of 0, but the callback is still
				// stored, so empty slots can be clicked.
				m_PlayerName.text = "未設定";
				m_UserPlayerId = 0;
				m_Level.text = " ";
				m_Rarity.text = " ";
				callBack = _callback;
			}
		}

		public void OnClickPlayer()
		{
			if(callBack != null)
			{
				callBack(m_Id, m_UserPlayerId);
			}
		}
	}
}
