/*
 * Text table for raid team names whose rows are keyed by raid_group_id, not a team ID, the same
 * column RaidGroupNames uses.
 */
using System.Collections;

namespace DataBase
{
	public class RaidTeamNames : TextDataManagerBase<RaidTeamNames>
	{
		public RaidTeamNames() : base( "raid_team_names", 1 ) {}

		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "raid_group_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
