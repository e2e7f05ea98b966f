/*
 * Manager for raid ranking reward rows; GetAwardsData returns every row of one raid group in
 * AllData order, not sorted by rank, and an empty list when none match.
 */
using System.Collections.Generic;

namespace DataBase
{
	public class RaidRankingAwards : ManagerBase<RaidRankingAwards,RaidRankingAwardsData>
	{
		public RaidRankingAwards() : base( "raid_ranking_awards", 1, "raid_ranking_award_id" ) {}


		public static List<RaidRankingAwardsData> GetAwardsData(int _groupId)
		{
			List<RaidRankingAwardsData> pointData_List = new List<RaidRankingAwardsData>();

			foreach(var _data in RaidRankingAwards.AllData)
			{
				if( _data.raid_group_id == _groupId )
				{
					pointData_List.Add( _data );
				}
			}

			return pointData_List;
		} 
	}
}
