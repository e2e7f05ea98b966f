/*
 * Manager for raid killer player rows; GetDatasByGroupId returns every row of one raid group in
 * AllData order, and an empty list when none match.
 */
using System.Collections.Generic;

namespace DataBase
{
	public class RaidKillerPlayers : ManagerBase<RaidKillerPlayers,RaidKillerPlayersData>
	{
		public RaidKillerPlayers() : base( "raid_killer_players", 1, "raid_killer_player_id" ) {}

		public static List<RaidKillerPlayersData> GetDatasByGroupId(int groupId)
		{
			var res = new List<RaidKillerPlayersData>();
			foreach (var data in AllData)
			{
				if (data.raid_group_id == groupId)
				{
					res.Add(data);
				}
			}
			return res;
		}
	}
}
