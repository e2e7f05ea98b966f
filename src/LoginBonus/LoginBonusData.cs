/*
 * Value record that pairs a flag, a player record, an item record and a count.
 */
using UnityEngine;

namespace LoginBonus
{
	public struct LoginBonusData
	{
		public bool isPlayer;
		public DataBase.PlayerData player;
		public DataBase.ItemData item;
		public int num;
	}
}
