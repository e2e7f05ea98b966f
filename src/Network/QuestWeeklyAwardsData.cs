/*
 * One weekly reward row: a score band from score_and_over to score_and_less mapped to cnt of a
 * player or item.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestWeeklyAwardsData
	{
		public int	quest_weekly_schedule_id;
		public int	score_and_over;
		public int	score_and_less;
		public int	player_id;
		public int	item_id;
		public int	cnt;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
