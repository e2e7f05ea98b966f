/*
 * Text table for quest group names; each CSV row's identifier comes from its quest_group_id column
 * through TextData.MakeData.
 */
using System.Collections;

namespace DataBase
{
	public class QuestGroupNames : TextDataManagerBase<QuestGroupNames>
	{
		public QuestGroupNames() : base( "quest_group_names", 1 ) {}

		protected override void MakeData( string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data )
		{
			TextData.MakeData( "quest_group_id", csv, line, columnDic, out idnt, out data );
		}
	}
}
