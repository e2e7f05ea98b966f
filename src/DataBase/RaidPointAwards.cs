/*
 * Manager for raid point reward rows; GetAwardsData returns every row of one raid group in AllData
 * order, not sorted by raid_point, and an empty list when none match.
 */
using System.Collections.Generic;

namespace DataBase
{
	public class RaidPointAwards : ManagerBase<RaidPointAwards,RaidPointAwardsData>
	{
		public RaidPointAwards() : base( "raid_point_awards", 1, "raid_point_award_id" ) {}
		
		public static List<RaidPointAwardsData> GetAwardsData(int _groupId)
		{
			List<RaidPointAwardsData> pointData_List = new List<RaidPointAwardsData>();

			foreach(var _data in RaidPointAwards.AllData)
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
