/*
 * Weekly counterpart of the monthly schedule record: an id plus int start_at and end_at.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestWeeklyScheduleData
	{
		public int	quest_weekly_schedule_id;
		public int	start_at;
		public int	end_at;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
