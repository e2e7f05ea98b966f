/*
 * Holds a user team id and an opponent team id together.
 */
using UnityEngine;

namespace GameLogicTest
{
	public class TeamSettingData
	{
		public int userTeamId;
		public int oppTeamId;
	}
}
