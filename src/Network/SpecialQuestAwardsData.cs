/*
 * One possible reward of a special quest: a player or item, its count and a drop_rate value.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialQuestAwardsData
	{
		public int	special_quest_award_id;
		public int	special_quest_id;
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
