/*
 * The user's outcome for one weekly schedule: the league it was played in, the score reached and
 * the awards received.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestUserWeeklyResultData
	{
		public int					quest_weekly_schedule_id;
		public int					league_id;
		public int					score;
		public QuestAwardData[]		get_awards;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
