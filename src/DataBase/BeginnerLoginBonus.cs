/*
 * Row type and manager for "beginner_login_bonuses"; each row holds a day, a special flag and four
 * reward slots, each made of player_id, item_id and cnt.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class BeginnerLoginBonusData : DataBasis
	{
		public readonly int beginner_login_bonus_id;
		public readonly int day;
		/// <summary>
		/// Slots 1 to 4 repeat the same triple; the suffix number ties player_id, item_id and cnt
		/// to one slot.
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
		public readonly int special_flg;

		private BeginnerLoginBonusData(){}

		/// <summary>
		/// Readonly fields are set only here, through SerializeHelper.Constructor.
		/// </summary>
		protected BeginnerLoginBonusData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class BeginnerLoginBonuses : ManagerBase<BeginnerLoginBonuses, BeginnerLoginBonusData>
	{
		public BeginnerLoginBonuses() : base("beginner_login_bonuses", 1, "beginner_login_bonus_id")
		{
		}
	}
}
