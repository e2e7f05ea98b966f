/*
 * Identifies one monthly quest period by id, with int start_at and end_at values.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestMonthlyScheduleData
	{
		public int	quest_monthly_schedule_id;
		public int	start_at;
		public int	end_at;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
