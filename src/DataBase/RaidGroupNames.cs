/*
 * Text table for raid group names; TextData.MakeData keys each CSV row by its raid_group_id
 * column.
 */
using System.Collections;

namespace DataBase
{
	public class RaidGroupNames : TextDataManagerBase<RaidGroupNames>
	{
		public RaidGroupNames() : base( "raid_group_names", 1 ) {}

		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "raid_group_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
