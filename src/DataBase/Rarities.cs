/*
 * Manager over RarityData, passing "rarity_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class Rarities : ManagerBase<Rarities,RarityData>
	{
		public Rarities() : base( "rarities", 1, "rarity_id" ) {}
	}
}
