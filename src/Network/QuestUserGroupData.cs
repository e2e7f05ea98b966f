/*
 * Per-group completion entry for the user: a quest group id and its int completion flag.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class QuestUserGroupData
	{
		public int	quest_group_id;
		public int	complete_flg;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
