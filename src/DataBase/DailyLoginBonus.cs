/*
 * Row type and manager for "daily_login_bonuses". Each row is tied to a year, month and day, with
 * next_day, a special flag, four reward slots and a text resource name.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[System.Serializable]
	public class DailyLoginBonusData : DataBasis
	{
		public readonly int daily_login_bonus_id;
		public readonly int year;
		public readonly int month;
		public readonly int day;
		public readonly int next_day;
		public readonly int special_flg;
		/// <summary>
		/// Slots 1 to 4 each group player_id, item_id and cnt under the same suffix.
		/// </summary>
		public readonly int player_id1;
		public readonly int item_id1;
		public readonly int cnt1;
		public readonly int player_id2;
		public readonly int item_id2;
		public readonly int cnt2;
		public readonly int player_id3;
		public readonly int item_id3;
		public readonly int cnt3;
		public readonly int player_id4;
		public readonly int item_id4;
		public readonly int cnt4;
		public readonly string text_resource;

		private DailyLoginBonusData(){}

		protected DailyLoginBonusData(SerializationInfo info, StreamingContext context)
		{
			// Fills the readonly fields through SerializeHelper.Constructor during
			// deserialization.
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class DailyLoginBonuses : ManagerBase<DailyLoginBonuses, DailyLoginBonusData>
	{
		public DailyLoginBonuses() : base("daily_login_bonuses", 1, "daily_login_bonus_id")
		{
		}
	}
}
