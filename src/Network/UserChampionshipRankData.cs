/*
 * The user's standing in one championship phase: open and phase numbers, int start and end times,
 * entry status and rank.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class UserChampionshipRankData
	{
		public int open_number;
		public int phase_number;
		public int start_at;
		public int end_at;
		public EntryStatus entry_status;
		public int rank;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
