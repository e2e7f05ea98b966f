/*
 * One raid ranking row, shaped like the quest ranking row but with a long raid_point in place of
 * score.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class RaidRankingData
	{
		public int	user_id;
		public string nickname;
		public int original_team_id;
		public int	rank;
		public int	level;
		public long	raid_point;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
