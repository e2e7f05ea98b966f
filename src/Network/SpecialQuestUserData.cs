/*
 * The user's completion flag for one special quest, keyed by special_quest_id.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialQuestUserData
	{
		public int	special_quest_id;
		public int	complete_flg;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
