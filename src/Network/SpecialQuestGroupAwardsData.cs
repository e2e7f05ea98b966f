/*
 * Same shape as the special quest award row, but keyed to a whole special quest group rather than
 * one quest.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialQuestGroupAwardsData
	{
		public int	special_quest_group_award_id;
		public int	special_quest_group_id;
		public int	player_id;
		public int	item_id;
		public int	cnt;
		public int	drop_rate;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
