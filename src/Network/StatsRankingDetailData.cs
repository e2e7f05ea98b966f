/*
 * One ranking row within a stat category: rank, the player and level, the score, and the owning
 * user's id, nickname and team.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class StatsRankingDetailData
	{
		public int rank;
		public int player_id;
		public int level;
		public int score;
		public int user_id;
		public string nickname;
		public int original_team_id;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
