/*
 * Text table for player names keyed by same_player_id rather than player_id, so every player row
 * with the same same_player_id shows one name; ChangeFromPlayerId reaches that key through Players
 * first.
 */
using System.Collections;

namespace DataBase
{
	public class PlayerNames : TextDataManagerBase<PlayerNames>
	{
		public PlayerNames() : base( "player_names", 1 ) {}
		
		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			// Each CSV row's identifier is taken from its same_player_id column.
			TextData.MakeData( "same_player_id", csv, line, columnDic, out idnt, out data );
		}
		
		// player_idデータから取得する
		public static string ChangeFromPlayerId( int player_id )
		{
			// The Get result is dereferenced directly, so the player_id must exist in Players.
			var data = ManagerBase<Players,PlayerData>.Get( player_id );
			return ChangeFromSamePlayerId( data.same_player_id );
		}
		
		// same_player_nameデータから取得する（全地域表示）
		public static string ChangeFromSamePlayerId( int same_player_id )
		{
			return TextDataManagerBase<PlayerNames>.Change( same_player_id );
		}
		
		// same_player_nameデータから取得する（表示地域指定可能）
		public static string ChangeFromSamePlayerId( int idnt, Region region )
		{
			return TextDataManagerBase<PlayerNames>.Change( idnt, region );
		}
	}
}
