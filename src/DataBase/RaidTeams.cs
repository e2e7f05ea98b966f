/*
 * Manager over RaidTeamData, passing "raid_team_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class RaidTeams : ManagerBase<RaidTeams,RaidTeamData>
	{
		public RaidTeams() : base( "raid_teams", 1, "raid_team_id" ) {}
	}
}
