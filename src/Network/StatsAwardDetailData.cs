/*
 * Per-category award lists, mvp and same_player; StatsAwardData treats either one as possibly null
 * or empty.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class StatsAwardDetailData
	{
		public List<AwardData> mvp;
		public List<AwardData> same_player;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
