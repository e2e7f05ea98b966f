/*
 * Holds award details for five stat categories and counts how many categories are set, how many
 * have MVP entries and how many have same-player entries; every count walks ToArray, so each
 * result lies between 0 and 5.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class StatsAwardData
	{
		public StatsAwardDetailData point;
		public StatsAwardDetailData rebound;
		public StatsAwardDetailData assist;
		public StatsAwardDetailData steal;
		public StatsAwardDetailData block;

		public int Count
		{
			get
			{
				int cnt = 0;
				foreach (var x in this.ToArray())
				{
					if (x != null)
					{
						cnt++;
					}
				}
				return cnt;
			}
		}

		/// <summary>
		/// Counts categories whose mvp list exists and is non-empty; for example, point with two
		/// MVPs, rebound null and assist with an empty list gives 1.
		/// </summary>
		public int MvpCount
		{
			get
			{
				int cnt = 0;
				foreach (var x in this.ToArray())
				{
					if (x != null && x.mvp != null && 0 < x.mvp.Count)
					{
						cnt++;
					}
				}
				return cnt;
			}
		}

		public int SamePlayerCount
		{
			get
			{
				int cnt = 0;
				foreach (var x in this.ToArray())
				{
					if (x != null && x.same_player != null && 0 < x.same_player.Count)
					{
						cnt++;
					}
				}
				return cnt;
			}
		}

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}

		/// <summary>
		/// Builds a new five-slot array on each call, in the order point, assist, rebound, steal,
		/// block; a null category stays a null slot, and the count properties skip those slots.
		/// </summary>
		public StatsAwardDetailData[] ToArray()
		{
			return new StatsAwardDetailData[]{
			point,
			assist,
			rebound,
			steal,
			block,
		};
		}
	}
}
