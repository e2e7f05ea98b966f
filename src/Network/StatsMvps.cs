/*
 * The MVP for each of five stat categories, any of which may be null; Count reports how many are
 * set, from 0 to 5.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class StatsMvps
	{
		public StatsMvpData point;
		public StatsMvpData rebound;
		public StatsMvpData assist;
		public StatsMvpData steal;
		public StatsMvpData block;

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
		/// Returns a new array on each call, ordered point, rebound, assist, steal, block; Count
		/// depends only on which slots are non-null, not on this order.
		/// </summary>
		public StatsMvpData[] ToArray()
		{
			return new StatsMvpData[]{
			point,
			rebound,
			assist,
			steal,
			block,
		};
		}
	}
}
