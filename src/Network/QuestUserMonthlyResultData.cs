/*
 * The user's outcome for one monthly schedule: the league up-or-down record and the array of
 * awards received.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestUserMonthlyResultData
	{
		public int					quest_monthly_schedule_id;
		public LeagueUpDownData		league_up_down;
		public QuestAwardData[]		get_awards;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
