/*
 * Text table for set play names; TextData.MakeData keys each CSV row by its set_play_id column.
 */
using System.Collections;

namespace DataBase
{
	public class SetPlayNames : TextDataManagerBase<SetPlayNames>
	{
		public SetPlayNames() : base( "set_play_names", 1 ) {}
		
		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "set_play_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
