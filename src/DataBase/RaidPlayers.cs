/*
 * Manager over RaidPlayerData, passing "raid_player_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class RaidPlayers : ManagerBase<RaidPlayers,RaidPlayerData>
	{
		public RaidPlayers() : base( "raid_players", 1, "raid_player_id" ) {}
	}
}
