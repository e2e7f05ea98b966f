/*
 * Manager over PlayerTypeData, passing "player_type_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class PlayerTypes : ManagerBase<PlayerTypes,PlayerTypeData>
	{
		public PlayerTypes() : base( "player_types", 1, "player_type_id" ) {}
	}
}
