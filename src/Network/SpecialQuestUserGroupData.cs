/*
 * The user's completion flag for one special quest group, keyed by special_quest_group_id.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialQuestUserGroupData
	{
		public int	special_quest_group_id;
		public int	complete_flg;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
