/*
 * Ranking lists for five stat categories, each made of StatsRankingDetailData rows; unlike
 * StatsAwardData and StatsMvps, it has no array helper or counts.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class StatsRankingData
	{
		public List<StatsRankingDetailData> point;
		public List<StatsRankingDetailData> rebound;
		public List<StatsRankingDetailData> assist;
		public List<StatsRankingDetailData> steal;
		public List<StatsRankingDetailData> block;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
