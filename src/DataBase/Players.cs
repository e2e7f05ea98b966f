/*
 * Manager over PlayerData rows, passing "player_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class Players : ManagerBase<Players,PlayerData>
	{
		public Players() : base( "players", 1, "player_id" ) {}
	}
}
