/*
 * Master record for a special quest group read from JSON; SpecialQuestsData rows refer to it
 * through special_quest_group_id, and QuestData holds a list of these as SpecialQuestGroups.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialQuestGroupsData
	{
		/// <summary>ID</summary>
		public int	special_quest_group_id;
		/// <summary>解放ID</summary>
		public int	unlock_id;
		/// <summary>ロゴアセット名</summary>
		public string	logo_id;
		/// <summary>難易度</summary>
		public int	difficulty;
		/// <summary>開始日時</summary>
		public int	start_at;
		/// <summary>終了日時</summary>
		public int	end_at;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
