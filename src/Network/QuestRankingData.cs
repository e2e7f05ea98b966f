/*
 * One quest ranking row: user id, nickname, team, rank position, level and score, as read from
 * JSON.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestRankingData
	{
		public int user_id;
		public string nickname;
		public int original_team_id;
		public int rank;
		public int level;
		public int score;


		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
