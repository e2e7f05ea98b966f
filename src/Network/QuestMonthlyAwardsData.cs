/*
 * One monthly reward row: within a league, ranks from rank_start to rank_end earn cnt of a player
 * or item.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestMonthlyAwardsData
	{
		public int	quest_monthly_schedule_id;
		public int	league_id;
		public int	rank_start;
		public int	rank_end;
		public int	player_id;
		public int	item_id;
		public int	cnt;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
