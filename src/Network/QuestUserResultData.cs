/*
 * The user's current quest standing: league, weekly and monthly scores, and rank out of total.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestUserResultData
	{
		public int		league_id;
		public int		weekly_score;
		public int		monthly_score;
		public int		rank;
		public int		total;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
