/*
 * Text table for player type names; TextData.MakeData keys each CSV row by its player_type_id
 * column.
 */
using System.Collections;

namespace DataBase
{
	public class PlayerTypeNames : TextDataManagerBase<PlayerTypeNames>
	{
		public PlayerTypeNames() : base( "player_type_names", 1 ) {}
		
		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "player_type_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
