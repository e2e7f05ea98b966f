/*
 * One MVP entry: the user, their score, the user's player record and a count of other MVPs.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class StatsMvpData
	{
		public int user_id;
		public string nickname;
		public int original_team_id;
		public int score;
		public UserPlayerData user_player;
		public int other_mvp_cnt;
	}
}
