/*
 * Win and loss counts for championship and friendly matches plus training counts, which Clone and
 * CopyFrom copy into a separate instance.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class UserStatsData : ICloneable
	{
		public int championship_win;
		public int championship_lose;
		public int friendly_match_win;
		public int friendly_match_lose;
		public int personal_training_cnt;
		public int auto_training_cnt;

		/// <summary>
		/// Creates a blank instance and fills it through CopyFrom, so any new field must also be
		/// added to CopyFrom.
		/// </summary>
		public object Clone()
		{
			var clone = new UserStatsData();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copies all six ints from src; src must not be null.
		/// </summary>
		public void CopyFrom(UserStatsData src)
		{
			this.championship_win = src.championship_win;
			this.championship_lose = src.championship_lose;
			this.friendly_match_win = src.friendly_match_win;
			this.friendly_match_lose = src.friendly_match_lose;
			this.personal_training_cnt = src.personal_training_cnt;
			this.auto_training_cnt = src.auto_training_cnt;
		}

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
