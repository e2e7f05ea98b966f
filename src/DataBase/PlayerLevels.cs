/*
 * Manager for PlayerLevelData that can also find a row by level number and rarity ID, translating
 * the ID through Rarities first.
 */
namespace DataBase
{
	public class PlayerLevels : ManagerBase<PlayerLevels,PlayerLevelData>
	{
		public PlayerLevels() : base( "player_levels", 1, "player_level_id" ) {}
		
		// 引数から取得する
		public static PlayerLevelData Get( int level, int rarity_id )
		{
			RarityData _rarity_data = ManagerBase<Rarities, RarityData>.Get(rarity_id);
			if( _rarity_data == null )
			{
				return null;
			}
			// Level rows store the rarity value rather than rarity_id, so two rarity IDs sharing
			// one rarity value match the same rows.
			int _rarity = _rarity_data.rarity;

			PlayerLevels _inst = GetInstance();
			foreach( var d in _inst.Dictionary )
			{
				if( d.Value.level == level && d.Value.rarity == _rarity)
				{
					return d.Value;
				}
			}
			return null;
		}
	}
}
