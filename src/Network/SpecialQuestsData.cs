/*
 * Master record for a single special quest read from JSON. It belongs to a group through
 * special_quest_group_id, and next_special_quest_id names another record of this same type, so
 * quests can be followed one after another. SpecialQuestUserData tracks the user's completion of
 * it by the same special_quest_id.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialQuestsData
	{
		/// <summary>クエストID</summary>
		public int	special_quest_id;
		/// <summary>クエストグループID</summary>
		public int	special_quest_group_id;
		/// <summary>解放ID</summary>
		public int	unlock_id;
		/// <summary>次のクエスト</summary>
		public int	next_special_quest_id;
		/// <summary>チームID（敵チーム、 Master.Team参照）</summary>
		public int	quest_team_id;
		/// <summary>試合ポイント消費</summary>
		public int	match_point_cost;
		/// <summary>選手の経験値</summary>
		public int	player_exp;
		/// <summary>選手持ち経験値</summary>
		public int	user_exp;
		/// <summary>チームポイント</summary>
		public int	team_point;
		/// <summary>勝利支給消費</summary>
		public int	win;
		/// <summary>敗北支給消費</summary>
		public int	lose;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
