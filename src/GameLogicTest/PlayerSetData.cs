/*
 * Flat value record of one player's id, name, level, ability ratings, stamina, tiredness and three
 * skill ids.
 */
using UnityEngine;

using GameDecisions.StateTypes;

namespace GameLogicTest
{
	public struct PlayerSetData
	{
		public int playerId;
		public string name;
		public int lv, inside_shoot, outside_shoot, dribble, pass, rebound, block, steal, passcut, stamina, tiredness,
			skill_id1, skill_id2, skill_id3;
	}
}
