/*
 * The user's own raid standing: rank and raid_point, which is a long rather than an int.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class RaidRaidMyRankData
	{
		public int	rank;
		public long	raid_point;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
